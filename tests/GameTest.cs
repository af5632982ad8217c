// テストの共通部分: プレイヤーのフォルダでゲームを起動し、ホストの命令で操作する。
using System;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	/// <summary>
	/// A new folder for each test object, since xUnit builds one per test; the game keeps its
	/// database and PlayerPrefs.txt here, and Dispose deletes it.
	/// </summary>
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "catbattleship-" + Guid.NewGuid());
	protected readonly StringWriter log = new StringWriter();
	protected Game game;

	protected GameTest()
	{
		// Captures all standard error output, where tests look for plugin calls; with parallel
		// runs disabled, only one test uses this global writer at a time.
		Console.SetError(log);
	}

	// 起動してメニューまで進む
	protected void Launch()
	{
		// A new Game starts over from the folder, so calling Launch again rereads database and
		// prefs changes.
		game = new Game(folder);
		Run("wait 1");
	}

	protected string Run(params string[] commands)
	{
		return string.Concat(commands.Select(c => game.Run(c)));
	}

	// show に出る「名前: 値」の値(出ていなければ null)
	protected string Shown(string path)
	{
		string line = Run("show").Split('\n').FirstOrDefault(l => l.StartsWith(path + ": "));
		// Cuts off the path and the colon-space: for "btSound: sound-off" it gives sound-off.
		return line?.Substring(path.Length + 2);
	}

	protected static bool Active(string name)
	{
		return GameObject.Find(name) != null;
	}

	// 有効なオブジェクトの下で有効な子
	protected static bool Active(string parent, string child)
	{
		// Throws instead of returning false if the parent itself is not found.
		return GameObject.Find(parent).GetComponentsInChildren<Transform>().Any(t => t.gameObject.name == child);
	}

	// 出撃して戦闘を始める(ステージ選択は最初の未クリアのステージで開く)
	protected void Sortie(params string[] stageSelect)
	{
		Run("send Camera ClickShutsugeki");
		Run(stageSelect);
		Run("send Camera SendGameScene", "wait 1.5", "send Camera ChangGameStartMode", "wait 1.5");
	}

	protected object Query(string sql)
	{
		using SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(folder, "CatBattleShip.db") + ";Pooling=False");
		connection.Open();
		using SqliteCommand command = new SqliteCommand(sql, connection);
		// Returns the first column of the first row, or null when there are no rows; SQLite
		// integers come back as long, hence the 1L in asserts.
		return command.ExecuteScalar();
	}

	// 次の起動のための PlayerPrefs
	protected void SavePrefs(int shikiryoku, DateTime lastRecovTime)
	{
		PlayerPrefs.SetInt("shikiryoku", shikiryoku);
		PlayerPrefs.SetString("LAST_RECOV_TIME", lastRecovTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}

	public void Dispose()
	{
		Application.Quit();
		Directory.Delete(folder, true);
	}
}
