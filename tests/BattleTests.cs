/*
 * Plays battles through GameTest's text commands and checks three things: label values that show
 * lists, which objects are active, and rows in the game's database. Tests often edit a table
 * before the sortie so the battle reads the change, then advance time with wait and assert what
 * the battle, the result screen and the menu show afterwards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
	/// <summary>
	/// Path of the first zako's HP label, which reads 30 / 30 until something hits it.
	/// </summary>
	const string Zako = "Anchor/zako/hpLabel";

	// 戦況のラベル(HP、討伐率、波動砲のタイマー)
	string Battle()
	{
		// Keeps only the HP, kill rate and wave cannon timer lines, so two snapshots are equal
		// only when none of these changed.
		return string.Join("\n", Run("show").Split('\n').Where(l => l.Contains("hpLabel") || l.Contains("toubatsuLabel") || l.Contains("lblHadouTime")));
	}

	[Fact]
	public void WalkFromLaunchThroughTheTutorialBattleToTheClear()
	{
		Launch();
		Assert.Equal("9", Shown("lblShikiryoku"));
		Run("send Camera ClickShutsugeki", "send Camera SendGameScene", "wait 1.5");
		Assert.Equal("tyu1", Shown("tutorialWindow/tutorialSprite"));

		Run("send Camera ChangGameStartMode", "wait 1.5", "touch 480 320", "wait 6");
		Assert.NotEqual("300 / 300", Shown("Player/hpLabel"));
		Assert.NotEqual("30 / 30", Shown(Zako));
		Assert.StartsWith("討伐率：", Shown("toubatsuLabel"));
		Assert.NotEqual("討伐率：0%", Shown("toubatsuLabel"));

		// After 8 more seconds every enemy is down: the rate reads 100% and the stage pays 30
		// coins.
		Run("wait 8");
		Assert.Equal("討伐率：100%", Shown("toubatsuLabel"));
		Assert.Equal("30", Shown("pnlKakutokuCoin/lblKakutokuCoin"));
		Assert.True(Active("clearSprite"));

		Run("wait 12");
		Assert.Equal("MenuScene", Application.loadedLevelName);
		// One order was spent on the sortie, 9 to 8, and the 30 coins reached the stored total.
		Assert.Equal("8", Shown("lblShikiryoku"));
		Assert.Equal("30", Shown("kichiPanel/lblShojiCoin"));
		Assert.Equal(1L, Query("select clearFlg from stage_info where stageNo = 1"));
		Assert.Equal(1L, Query("select smashFlg from enemy_info where enemyNo = 1"));
		Assert.Equal(0L, Query("select smashFlg from enemy_info where enemyNo = 2"));
	}

	[Fact]
	public void BossEntersLastOnceTheZakoAreBeaten()
	{
		Launch();
		// Marking stage 1 cleared makes Sortie open stage select on stage 2, the stage whose boss
		// this test watches.
		Query("update stage_info set clearFlg = 1 where stageNo = 1");
		Sortie();
		Run("touch 480 320", "wait 6");
		Assert.False(Active("bossObj"));

		Run("wait 8");
		Assert.True(Active("bossObj"));
		// The rate already reads 100% when the boss appears at its full 200 HP, and the boss music
		// track plays.
		Assert.Equal("討伐率：100%", Shown("toubatsuLabel"));
		Assert.Equal("200 / 200", Shown("Anchor/bossObj/hpLabel"));
		Assert.True(GameObject.Find("bgm2").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void TutorialPagesBeforeTheFirstClearAndAHowtoCardAfterIt()
	{
		Launch();
		Run("send Camera ClickShutsugeki", "send Camera SendGameScene", "wait 1.5");
		Assert.False(Active("tutorialWindow", "btLeft"));
		// Six clicks take page tyu1 to tyu7, and the seventh is ignored, so the right button hides
		// on the last page.
		Run(Enumerable.Repeat("send Camera ClickRight", 7).ToArray());
		Assert.Equal("tyu7", Shown("tutorialWindow/tutorialSprite"));
		Assert.False(Active("tutorialWindow", "btRight"));
		Run("send Camera ClickLeft");
		Assert.Equal("tyu6", Shown("tutorialWindow/tutorialSprite"));
		Assert.True(Active("tutorialWindow", "btLeft"));

		Run("send Camera ChangGameStartMode", "wait 1.5");
		Assert.False(Active("tutorialWindow"));
		Assert.Equal("30 / 30", Shown(Zako));

		Query("update stage_info set clearFlg = 1 where stageNo = 1");
		Launch();
		// With stage 1 cleared, stage select opens one stage later, so ClickLeft goes back to
		// stage 1, which now shows a howto card instead of the tutorial.
		Run("send Camera ClickShutsugeki", "send stageSelectWindow ClickLeft", "send Camera SendGameScene", "wait 1.5");
		Assert.False(Active("tutorialWindow"));
		Assert.Matches("^tyu[1-7]$", Shown("howtoWindow/howtoSprite"));
	}

	[Fact]
	public void WaveCannonFiresOnlyOnceItsTimerRanOutAndHurtsWhatItTouches()
	{
		Launch();
		Query("update owner_ship_info set hadouWaitTime = 3 where shipNo = 1");
		Sortie();
		Run("wait 1.5");
		Assert.Equal("0:01", Shown("HadouTrriger/lblHadouTime"));
		// Clicking before the timer runs out does nothing: no beam appears and the zako keeps full
		// HP.
		Run("send HadouTrriger OnClick", "wait 0.5");
		Assert.False(Active("hadou"));
		Assert.Equal("30 / 30", Shown(Zako));

		Run("wait 1");
		Assert.Equal("0:00", Shown("HadouTrriger/lblHadouTime"));
		Run("send HadouTrriger OnClick", "wait 0.5");
		Assert.True(Active("hadou"));
		Assert.Equal("0 / 30", Shown(Zako));
		// Firing restarts the 3 s timer, so half a second later it reads 0:02.
		Assert.Equal("0:02", Shown("HadouTrriger/lblHadouTime"));
	}

	[Fact]
	public void FallenAngelsFireTheirWaveCannonAtTheShip()
	{
		Launch();
		// Puts enemy 11 in the first slot of stage 1 with shotNum 0; its wave cannon then shows
		// between 0.5 s and 2 s into the battle.
		Query("update stage_detail set enemyNo = 11 where stageNo = 1 and showNo = 1; update enemy_info set shotNum = 0 where enemyNo = 11");
		Sortie();
		Run("wait 0.5");
		Assert.False(Active("enemyHadou"));
		Run("wait 1.5");
		Assert.True(Active("enemyHadou"));
		Assert.NotEqual("300 / 300", Shown("Player/hpLabel"));
	}

	[Fact]
	public void PauseFreezesPlayAndRetreatEndsTheBattle()
	{
		Launch();
		Sortie();
		Run("touch 480 320", "wait 3", "send Camera ChangePauseMode");
		Assert.True(Active("pauseWindow"));
		// Snapshot taken while paused: 5 s later the labels must be unchanged, and 2 s after
		// resuming they must differ.
		string paused = Battle();
		Run("wait 5");
		Assert.Equal(paused, Battle());

		Run("send Camera ChangePauseMode");
		Assert.False(Active("pauseWindow"));
		Run("wait 2");
		Assert.NotEqual(paused, Battle());

		Run("send Camera ChangePauseMode", "send Camera ChangeGameOverMode", "wait 3");
		Assert.True(Active("tettaiSprite"));
		Run("wait 6");
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.Equal("8", Shown("lblShikiryoku"));
		Assert.Equal(0L, Query("select point from player_info"));
	}

	[Fact]
	public void DefeatAtZeroHpRetreatsWithoutCoins()
	{
		Launch();
		// With 1 HP the ship sinks within 5 s of the touch; defeat pays 0 coins and leaves stage 1
		// uncleared.
		Query("update owner_ship_info set hp = 1 where shipNo = 1");
		Sortie();
		Run("touch 480 320", "wait 5");
		Assert.Equal("0 / 1", Shown("Player/hpLabel"));

		Run("wait 5");
		Assert.True(Active("tettaiSprite"));
		Assert.Equal("0", Shown("pnlKakutokuCoin/lblKakutokuCoin"));
		Run("wait 6");
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.Equal("8", Shown("lblShikiryoku"));
		Assert.Equal(0L, Query("select point from player_info"));
		Assert.Equal(0L, Query("select clearFlg from stage_info where stageNo = 1"));
	}
}
