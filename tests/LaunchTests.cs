/*
 * Checks what launching does to the player folder: a first launch copies the bundled database and
 * records version 3, and a launch over an older database updates that database in place.
 * QuitAndAdsTests, in the same file, checks what quitting saves and which ad plugin calls reach
 * the error log.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
	[Fact]
	public void FirstLaunchCopiesTheDatabaseAndOpensTheMenu()
	{
		Launch();

		Assert.True(File.Exists(Path.Combine(folder, "CatBattleShip.db")));
		Assert.Equal(3, PlayerPrefs.GetInt("DBVersion"));
		Assert.Equal("MenuScene", Application.loadedLevelName);
		// The bundled table has 28 enemies, the count the upgrade test expects as well.
		Assert.Equal(28L, Query("select count(*) from enemy_info"));
	}

	[Fact]
	public void UpgradeOfAVersion12DatabaseAppliesTheFixesOf13And15()
	{
		// v1.2 のデータベース: dictionarySort なし、敵は1〜22、v1.3 と v1.5 の前の値
		Directory.CreateDirectory(folder);
		// Starts from the bundled file and rolls each value checked below back.
		File.Copy(Path.Combine(System.AppContext.BaseDirectory, "StreamingAssets", "CatBattleShip.db"), Path.Combine(folder, "CatBattleShip.db"));
		Query("alter table enemy_info drop column dictionarySort; delete from enemy_info where enemyNo > 22;"
			+ " update enemy_info set shotSpeed = 9, shotKankaku = 9 where enemyNo = 7;"
			+ " update sutatus_level set status = 1 where shipNo = 1 and statusType = 4;"
			+ " update owner_ship_info set shotSpeed = 1, shotSpeedLv = 5 where shipNo = 1;"
			+ " update ship_info set baseHp = 1 where shipNo = 3;"
			+ " update stage_detail set enemyNo = 1 where stageNo = 41 and showNo = 1;");

		Launch();
		Run("wait 1");

		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.Equal(3, PlayerPrefs.GetInt("DBVersion"));
		Assert.Equal(13L, Query("select status from sutatus_level where shipNo = 1 and statusType = 4 and level = 5"));
		// The owned ship's shotSpeed is recomputed from its level, 5, giving that level's table
		// value of 13.
		Assert.Equal(13L, Query("select shotSpeed from owner_ship_info where shipNo = 1"));
		Assert.Equal(2200L, Query("select baseHp from ship_info where shipNo = 3"));
		Assert.Equal("4,70,13", Query("select shotSpeed || ',' || shotKankaku || ',' || dictionarySort from enemy_info where enemyNo = 7"));
		// Enemy 23 is added back with sort position 7, bringing the count to 28 again, and stage
		// 41 gets it in its first slot.
		Assert.Equal("neteko,zako7,7", Query("select enemyNm || ',' || imgNm || ',' || dictionarySort from enemy_info where enemyNo = 23"));
		Assert.Equal(28L, Query("select count(*) from enemy_info"));
		Assert.Equal(23L, Query("select enemyNo from stage_detail where stageNo = 41 and showNo = 1"));
	}
}

public class QuitAndAdsTests : GameTest
{
	[Fact]
	public void QuitUnbindsBillingAndSavesPlayerPrefs()
	{
		Launch();
		string prefs = Path.Combine(folder, "PlayerPrefs.txt");
		// No recovery time is saved until the game quits.
		Assert.DoesNotContain("LAST_RECOV_TIME", File.ReadAllText(prefs));

		Run("quit");

		Assert.Contains("LAST_RECOV_TIME", File.ReadAllText(prefs));
		Assert.Contains("GoogleIAB.unbindService", log.ToString());
	}

	[Fact]
	public void AdsReachThePluginsAndPopupsComeBackClosed()
	{
		// Launch is not used here: Escape is pressed at once, before any wait.
		game = new Game(folder);
		Run("key Escape");
		Assert.Contains("GameFeatUnityPlugin.loadPopupAd(com.unity3d.player.UnityPlayer.currentActivity, Panel)", log.ToString());
		Assert.Contains("BBBdidCloseGameFeatPopup", log.ToString());
		Assert.Contains("GameFeatUnityPlugin.loadExitPopupAd(com.unity3d.player.UnityPlayer.currentActivity, Panel)", log.ToString());

		Run("wait 1", "key Escape");
		Assert.Contains("AdBannerController.tryCreateBanner(", log.ToString());
		Assert.Contains("didCloseGameFeatPopup_menu", log.ToString());
		Assert.Equal("MenuScene", Application.loadedLevelName);

		Run("send ShowAds_Osusume loadGF", "send ShowAds_GameFeat OpenGameFeatAd");
		// Split yields one piece more than there are matches, so 3 pieces mean two show calls.
		Assert.Equal(2, log.ToString().Split("GameFeatAppController.show(").Length - 1);
	}
}
