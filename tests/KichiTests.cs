/*
 * Exercises the base screen, where ships are browsed, upgraded and built, by sending its button
 * messages and comparing the shown labels with owner_ship_info and player_info rows. A ship with
 * level 0 counts as not owned, and one with level 1 or above as owned.
 */
using Xunit;

public class KichiTests : GameTest
{
	const string Status = "kichiPanel/shipStatus/";

	[Fact]
	public void BrowsingShowsEachShipAndTheShownOwnedShipSorties()
	{
		Launch();
		// Setting its levels to 1 makes ship 3 owned; the second Launch lets the menu read that.
		Query("update owner_ship_info set attackLv = 1, hpLv = 1, speedLv = 1, shotSpeedLv = 1 where shipNo = 3");
		Launch();
		Assert.Equal("武蔵", Shown(Status + "lblShipName"));
		Assert.False(Active("kichiPanel", "btLeft"));

		Run("send kichiPanel ClickRight");
		Assert.Equal(2, KichiMain.selectShipNo);
		// Ship 2 is not owned, so its name is hidden, and its build price and build button show in
		// place of the sortie button.
		Assert.Equal("？？？？？", Shown(Status + "lblShipName"));
		Assert.Equal("1000", Shown(Status + "lblNeedCoin"));
		Assert.Equal("n-ship2", Shown(Status + "spShipImg"));
		Assert.Equal("15", Shown(Status + "lblKaryokuSt"));
		Assert.False(Active("shipStatus", "btShutsugeki"));
		Assert.True(Active("shipStatus", "btKenzou"));

		Run("send kichiPanel ClickRight", "send kichiPanel ClickRight", "send kichiPanel ClickRight", "send kichiPanel ClickRight");
		// Three of the four clicks reach ship 5; the last click is ignored and the right button
		// hides.
		Assert.Equal(5, KichiMain.selectShipNo);
		Assert.False(Active("kichiPanel", "btRight"));

		Run("send kichiPanel ClickLeft", "send kichiPanel ClickLeft");
		Assert.Equal("ガル", Shown(Status + "lblShipName"));
		// Stats read current→next level, here 2200 HP at level 1, which the sortie then confirms.
		Assert.Equal("2200→2400", Shown(Status + "lblTairyokuSt"));
		Sortie();
		Assert.Equal("2200 / 2200", Shown("Player/hpLabel"));
	}

	[Fact]
	public void UpgradeTakesCoinsAndRaisesTheStatOrReportsTheShortage()
	{
		Launch();
		Run("send shipStatus LevelUpKaryoku");
		Assert.True(Active("coinBusokuWindow"));
		// Without coins the shortage window opens and attackLv stays 1.
		Assert.Equal(1L, Query("select attackLv from owner_ship_info where shipNo = 1"));
		Run("send shipStatus CloseCoinBusokuWindow");
		Assert.False(Active("coinBusokuWindow"));

		Query("update player_info set point = 1000");
		Run("send shipStatus LevelUpKaryoku");
		Assert.True(Active("kyokaFinWindow"));
		Assert.Equal("LV2", Shown(Status + "lblKaryokuLv"));
		// Paying 200 of 1000 coins raises attackLv to 2; the stored attack stays 11, while the
		// label shows the next step 11→12 and the next price 300.
		Assert.Equal("11→12", Shown(Status + "lblKaryokuSt"));
		Assert.Equal("300", Shown(Status + "lblKaryokuCoin"));
		Assert.Equal("800", Shown("kichiPanel/lblShojiCoin"));
		Assert.Equal("2,11", Query("select attackLv || ',' || attack from owner_ship_info where shipNo = 1"));
		Assert.Equal(800L, Query("select point from player_info"));

		// レベル10で最大
		Query("update owner_ship_info set hpLv = 9 where shipNo = 1; update player_info set point = 5000");
		Launch();
		Run("send shipStatus LevelUpTairyoku");
		// From level 9 one step costs 1000 of 5000 coins and reaches level 10, the maximum, so the
		// label has no arrow and the button hides.
		Assert.Equal("LV 最大", Shown(Status + "lblTairyokuLv"));
		Assert.Equal("570", Shown(Status + "lblTairyokuSt"));
		Assert.False(Active("shipStatus", "btTairyokuKyoka"));
		Assert.Equal(4000L, Query("select point from player_info"));
	}

	[Fact]
	public void BuildingAShipTakesItsPriceAndOwnsItAtLevelOne()
	{
		Launch();
		Run("send kichiPanel ClickRight", "send shipStatus Kenzou");
		Assert.True(Active("coinBusokuWindow"));
		Assert.Equal(0L, Query("select attackLv from owner_ship_info where shipNo = 2"));
		Run("send shipStatus CloseCoinBusokuWindow");

		Query("update player_info set point = 1500");
		Run("send shipStatus Kenzou");
		Assert.True(Active("kyokaFinWindow"));
		Assert.Equal("インディ", Shown(Status + "lblShipName"));
		// Building takes 1000 of the 1500 coins, reveals the name and swaps the n- image for the
		// m- one.
		Assert.Equal("m-ship2", Shown(Status + "spShipImg"));
		Assert.Equal("LV1", Shown(Status + "lblSokuryokuLv"));
		Assert.Equal("15→16", Shown(Status + "lblSokuryokuSt"));
		Assert.True(Active("shipStatus", "btShutsugeki"));
		Assert.Equal("500", Shown("kichiPanel/lblShojiCoin"));
		// Every stat level starts at 1, and the stored values are the level 1 stats.
		Assert.Equal("1,15,1,400,1,15,1,21", Query("select attackLv || ',' || attack || ',' || hpLv || ',' || hp || ',' || speedLv || ',' || speed || ',' || shotSpeedLv || ',' || shotSpeed from owner_ship_info where shipNo = 2"));
	}
}
