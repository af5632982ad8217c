/*
 * Checks the menu screen through its button messages: the sound setting, orders and their
 * half-hour recovery, stage select, the tabs, the enemy dictionary, the in-app store and the
 * browser link. Orders live in PlayerPrefs as shikiryoku along with a last recovery time;
 * SavePrefs rewrites both before a Launch, so the next start recomputes them. Store tests set the
 * GoogleIAB.paying flag to choose whether a purchase is paid.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void SoundSettingIsKeptAcrossLaunchesAndEveryClickObeysIt()
	{
		Launch();
		Assert.True(GameObject.Find("bgm").GetComponent<AudioSource>().isPlaying);
		Run("send Camera ChangeSoundState");
		Assert.Equal("sound-off", Shown("btSound"));
		Assert.False(GameObject.Find("bgm").GetComponent<AudioSource>().isPlaying);

		Run("quit");
		Launch();
		Assert.Equal("sound-off", Shown("btSound"));
		Assert.False(GameObject.Find("bgm").GetComponent<AudioSource>().isPlaying);
		AudioSource click = GameObject.Find("clickSE").GetComponent<AudioSource>();
		Run("send Camera ClickShutsugeki", "send stageSelectWindow ClickLeft", "send Camera CloseSelectStageWindow",
			"send Camera ClickDictionary", "send DicPanel ClickRight", "send Camera ClickKichi", "send kichiPanel ClickRight");
		// With sound off, none of these clicks plays the click effect.
		Assert.False(click.isPlaying);

		// Turning sound on plays the click itself and restarts the menu music.
		Run("send Camera ChangeSoundState");
		Assert.Equal("sound-on", Shown("btSound"));
		Assert.True(click.isPlaying);
		Assert.True(GameObject.Find("bgm").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void OrdersComeBackOneEachHalfHourUpToNine()
	{
		// 端末の言語が起動の間に変わっても最終回復日時を読める
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			// The time is saved under one culture and read under another, and it must parse either
			// way.
			CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
			Launch();
			PlayerPrefs.SetInt("shikiryoku", 5);
			Run("quit");
			CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
			Launch();
			Assert.Equal("5", Shown("lblShikiryoku"));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}

		SavePrefs(5, DateTime.Now.AddMinutes(-65));
		Launch();
		// 65 minutes hold two half hours, so 5 orders become 7; the next order is 25 minutes away,
		// shown as 24:57 to 25:00 depending on the seconds the test takes.
		Assert.Equal("7", Shown("lblShikiryoku"));
		Assert.Matches("^(24:5[7-9]|25:00)$", Shown("lblRecovTime"));
		Assert.Equal(7, PlayerPrefs.GetInt("shikiryoku"));

		SavePrefs(8, DateTime.Now.AddHours(-5));
		Launch();
		// Five hours would give ten more, but orders stop at nine and the timer reads 00:00.
		Assert.Equal("9", Shown("lblShikiryoku"));
		Assert.Equal("00:00", Shown("lblRecovTime"));
		Assert.Equal(9, PlayerPrefs.GetInt("shikiryoku"));
	}

	[Fact]
	public void SortieOpensStageSelectOrTheStoreWhenNoOrdersAreLeft()
	{
		Launch();
		Run("send Camera ClickShutsugeki");
		Assert.True(Active("stageSelectWindow"));
		Assert.False(Active("storeWindow"));

		SavePrefs(0, DateTime.Now.AddMinutes(-10));
		Launch();
		Run("send Camera ClickShutsugeki");
		Assert.False(Active("stageSelectWindow"));
		// With no orders the store opens instead; 10 minutes after the last recovery, 20 remain,
		// shown as 19 and some seconds.
		Assert.StartsWith("回復まであと19:", Shown("storeWindow/lblStoreRecovTime"));
	}

	[Fact]
	public void StageSelectGoesUpToTheFirstUnclearedStageAndShowsClearedBosses()
	{
		Launch();
		Query("update stage_info set clearFlg = 1 where stageNo <= 3");
		Run("send Camera ClickShutsugeki");
		// Stages 1 to 3 are cleared, so the window opens on stage 4, 第3海域, and cannot go right
		// past it.
		Assert.Equal("第3海域", Shown("stageSelectWindow/lblStageNm"));
		Assert.Null(Shown("stageSelectWindow/spBoss"));
		Assert.False(Active("stageSelectWindow", "btRight"));
		Run("send stageSelectWindow ClickRight");
		Assert.Equal("第3海域", Shown("stageSelectWindow/lblStageNm"));

		Run("send stageSelectWindow ClickLeft");
		Assert.Equal("第2海域", Shown("stageSelectWindow/lblStageNm"));
		Assert.Equal("m-boss2", Shown("stageSelectWindow/spBoss"));
		Assert.True(Active("stageSelectWindow", "btRight"));

		Run("send stageSelectWindow ClickLeft", "send stageSelectWindow ClickLeft", "send stageSelectWindow ClickLeft");
		// Stage 1 is named 演習 and shows no boss sprite, even though it is cleared.
		Assert.Equal("演習", Shown("stageSelectWindow/lblStageNm"));
		Assert.Null(Shown("stageSelectWindow/spBoss"));
		Assert.False(Active("stageSelectWindow", "btLeft"));

		Run("send stageSelectWindow ClickRight", "send Camera SendGameScene");
		Assert.Equal("GameScene", Application.loadedLevelName);
		// One click right from stage 1 sends stage 2 with the default ship 1 to the game scene.
		Assert.Equal(2, SaveData.stageNo);
		Assert.Equal(1, SaveData.shipNo);
	}

	[Fact]
	public void TabsShowOnePanelAndSwitchTheirSprites()
	{
		Launch();
		Run("send Camera ClickDictionary");
		Assert.False(Active("kichiPanel"));
		Assert.Equal("1 / 4", Shown("DicPanel/lblPage"));
		Assert.Equal("kiti1", Shown("btKichi"));
		Assert.Equal("zukan2", Shown("btDic"));

		Run("send Camera ClickKichi");
		Assert.True(Active("kichiPanel"));
		Assert.False(Active("DicPanel"));
		Assert.Equal("kiti2", Shown("btKichi"));
		Assert.Equal("zukan1", Shown("btDic"));
	}

	[Fact]
	public void DictionaryPagesAndDetailOnlyForBeatenEnemies()
	{
		Launch();
		Query("update enemy_info set smashFlg = 1 where enemyNo in (1, 23)");
		Run("send Camera ClickDictionary");
		// Two of the 28 enemies are beaten: 2 / 28 ≈ 7.1%, shown as 7%.
		Assert.Equal("7%", Shown("DicPanel/lblCompRate"));
		Assert.Equal("i-zako1", Shown("DicPanel/sprite01"));
		// Unbeaten enemies show the unknown icon; enemy 23 sits at icon 7 because of its sort
		// position.
		Assert.Equal("i-nazo-150", Shown("DicPanel/sprite02"));
		Assert.Equal("i-zako7", Shown("DicPanel/sprite07"));

		Run("send DicPanel ClickIcon02");
		// An unbeaten enemy opens no detail window.
		Assert.False(Active("detailWindow"));
		Run("send DicPanel ClickIcon01");
		Assert.Equal("ネギョコ", Shown("DicPanel/detailWindow/lblEnemyNm"));
		Assert.Equal("腕をあげて威嚇してくるぞ！", Shown("DicPanel/detailWindow/lblCaption"));
		Assert.Equal("10", Shown("DicPanel/detailWindow/lblCoin"));
		Run("send DicPanel ClickTweet");
		Assert.Contains("大砲撃ちまくりだニャ～「出撃！ネコ戦艦」ネギョコ撃破！！", log.ToString());
		Run("send DicPanel CloseEnemyDetailWindow");
		Assert.False(Active("detailWindow"));

		Run("send DicPanel ClickRight", "send DicPanel ClickRight", "send DicPanel ClickRight", "send DicPanel ClickRight");
		Assert.Equal("4 / 4", Shown("DicPanel/lblPage"));
		// Eight icons fit on a page: three full pages hold 24 and page 4 holds the last 4 of the
		// 28; the fourth click is ignored.
		Assert.Equal("i-nazo-150", Shown("DicPanel/sprite04"));
		Assert.Null(Shown("DicPanel/sprite05"));
		Assert.False(Active("DicPanel", "btRight"));
		Run("send DicPanel ClickLeft");
		Assert.Equal("3 / 4", Shown("DicPanel/lblPage"));
		Assert.True(Active("DicPanel", "btRight"));
	}

	[Fact]
	public void StoreRefusesAnUnpaidPurchase()
	{
		Launch();
		SavePrefs(0, DateTime.Now);
		Launch();
		// With zero orders, each ClickShutsugeki opens the store, and inApp then tries the
		// purchase.
		Run("send Camera ClickShutsugeki", "send Camera inApp", "send Camera ClickShutsugeki", "send Camera inApp");
		Assert.False(Active("storeWindow"));
		Assert.StartsWith("購入できませんでした", Shown("errMsgWindow/errTextLabel"));
		Assert.True(Active("pnlWindowCollider"));
		Run("wait 2");
		Assert.Equal("0", Shown("lblShikiryoku"));

		Run("send Camera cancelErrMsgWindow");
		Assert.False(Active("errMsgWindow"));
		Assert.Equal(0, PlayerPrefs.GetInt("shikiryoku"));
	}

	[Fact]
	public void PaidPurchaseIsConsumedAndGivesNineOrders()
	{
		Launch();
		SavePrefs(0, DateTime.Now);
		Launch();
		// The flag is static, so the finally block resets it and later tests see unpaid purchases
		// again.
		GoogleIAB.paying = true;
		try
		{
			Run("send Camera ClickShutsugeki", "send Camera inApp", "send Camera ClickShutsugeki", "send Camera inApp", "wait 2");
		}
		finally
		{
			GoogleIAB.paying = false;
		}
		Assert.False(Active("errMsgWindow"));
		// A paid purchase refills the orders to 9, and the value survives a quit and relaunch.
		Assert.Equal("9", Shown("lblShikiryoku"));

		Run("quit");
		Launch();
		Assert.Equal(9, PlayerPrefs.GetInt("shikiryoku"));
	}

	[Fact]
	public void DevelopersSiteOpensInTheBrowser()
	{
		Launch();
		Run("send Camera OpenBrowser_Inline");
		// The browser opening shows up only as a logged OpenURL line.
		Assert.Contains("OpenURL http://www.app-studio.example/android/index.html", log.ToString());
	}
}
