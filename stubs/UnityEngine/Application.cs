// Unity エンジンの代役: Application、PlayerPrefs(保存先のファイルに書く)、Time、Input、Screen、Debug、WWW(file:// のみ)。
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { Android }

	public enum KeyCode { Escape }

	public static class Application
	{
		/// <summary>
		/// Always Android in this stub, unlike Unity, which reports the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName { get; internal set; }
		public static string persistentDataPath { get; internal set; }
		public static string streamingAssetsPath { get; internal set; }
		public static int targetFrameRate;

		// フレームの終わりに読み込む
		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}

		public static void OpenURL(string url)
		{
			// Only logs, unlike Unity, which opens the URL.
			Debug.Log("OpenURL " + url);
		}

		public static void Quit()
		{
			Engine.Quit();
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		// 前回 Save した値を読む(1行に「キー\t型\t値」)
		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] v = line.Split('\t');
				values[v[0]] = v[1] == "i" ? int.Parse(v[2]) : v[2];
			}
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> v in values)
				lines.Add(v.Key + "\t" + (v.Value is int ? "i" : "s") + "\t" + v.Value);
			File.WriteAllLines(FilePath, lines);
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Input
	{
		// ホストが押したキーは次の1フレームだけ true
		public static bool GetKeyUp(KeyCode key)
		{
			return Engine.keyUp == key;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// file:// のURLだけを読む。読み込みはすぐ終わる
	public class WWW
	{
		public readonly byte[] bytes;

		public WWW(string url)
		{
			// Reads a local file at once, unlike Unity's WWW, which also fetches http URLs and
			// loads asynchronously.
			bytes = File.ReadAllBytes(new Uri(url).LocalPath);
		}

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}
}
