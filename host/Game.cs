// ホスト: Unity の代わりにシーンを読み込み、フレームを進め、入力された命令(タップの代わり)を渡す。
// ゲームの処理はすべてゲームのスクリプトが行う。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Each Game restores game statics and engine state, then loads the splash scene. After that, Run
/// takes one command line at a time and advances one frame after send, touch and key. Wait runs its
/// own frames, while show, quit and errors run none.
/// </summary>
public class Game
{
	// 起動: folder はプレイヤーの保存先(コピーされたDBとPlayerPrefs)
	public Game(string folder)
	{
		Directory.CreateDirectory(folder);
		ResetStatics();
		Engine.Reset(Path.GetFullPath(folder), new Uri(Path.Combine(AppContext.BaseDirectory, "StreamingAssets")).AbsoluteUri);
		// Must be set before Load, which calls sceneBuilder to build the scene.
		Engine.sceneBuilder = Scenes.Build;
		Engine.Load(Scenes.Splash);
	}

	// 新しいプロセスと同じく、ゲームの static は初期値から始まる
	static readonly Dictionary<FieldInfo, object> initialStatics = new Dictionary<FieldInfo, object>();

	static void ResetStatics()
	{
		// The snapshot is taken once, at the first Game in the process, and later Games restore
		// from it. Const and readonly fields are left out because they cannot be set.
		if (initialStatics.Count == 0)
		{
			foreach (Type t in typeof(MenuMain).Assembly.GetTypes())
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = Copy(f.GetValue(null));
		}
		foreach (KeyValuePair<FieldInfo, object> field in initialStatics) field.Key.SetValue(null, Copy(field.Value));
	}

	static object Copy(object value)
	{
		// Arrays and other ICloneable values get a fresh Clone on capture and on every restore, so
		// game code cannot change the snapshot. Strings are excluded, and other objects are shared
		// as they are.
		return value is ICloneable c && !(value is string) ? c.Clone() : value;
	}

	// 1行の命令を実行し、表示する内容を返す
	public string Run(string line)
	{
		// Words are separated by spaces, e.g. "wait 0.5", "send <object> <message> [arg]", "touch
		// 100 200" or "key Escape".
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		switch (w[0])
		{
			case "wait":
				Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
				return "";
			case "send":
				GameObject go = GameObject.Find(w[1]);
				if (go == null) return "no active object " + w[1] + "\n";
				go.SendMessage(w[2], w.Length > 3 ? w[3] : null);
				break;
			case "touch":
				UICamera.currentTouch.pos = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0f);
				foreach (InputMove input in UnityEngine.Object.FindObjectsOfType<InputMove>()) input.gameObject.SendMessage("OnPress", false);
				break;
			case "key":
				Engine.PressKey(Enum.Parse<KeyCode>(w[1]));
				break;
			case "show":
				return Show();
			case "quit":
				Application.Quit();
				return "";
			default:
				return "unknown command " + w[0] + "\n";
		}
		Engine.Frame();
		return "";
	}

	public void Wait(float seconds)
	{
		// Frames = round(seconds × 60): 1 second gives 60 and 0.02 gives 1. Math.Round rounds
		// halves to even, so 1/120 second gives none. The loop stops early once the game has
		// ended.
		for (int i = 0; i < Math.Round(seconds / Engine.FrameTime) && !Engine.ended; i++) Engine.Frame();
	}

	// シーン名と、有効なラベルの文字・スプライトの画像名、開いている窓
	static string Show()
	{
		StringBuilder sb = new StringBuilder(Application.loadedLevelName + "\n");
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>()) sb.Append(PathOf(label.transform) + ": " + label.text + "\n");
		foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType<UISprite>()) sb.Append(PathOf(sprite.transform) + ": " + sprite.spriteName + "\n");
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (Scenes.closed.Contains(t.gameObject)) sb.Append(PathOf(t) + ": open\n");
		return sb.ToString();
	}

	static string PathOf(Transform t)
	{
		// Builds the hierarchy path from the root, e.g. Camera/storeWindow/btBuy.
		return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		Game game = new Game(args.Length > 0 ? args[0] : "player");
		string line;
		while (!Engine.ended && (line = Console.ReadLine()) != null) Console.Write(game.Run(line));
		Application.Quit();
	}
}
