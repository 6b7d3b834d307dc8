/*
 * Checks purchases made through the menus, starting from MenuTests.Garage or MenuTests.Map with
 * set money. After each one it checks the coins on screen, the saved PlayerPrefs string or int,
 * and after Harness.Restart what was persisted. Purchases the money can't cover open the coin
 * store instead, and coins are added only when Platform reports a paid product.
 */
using UnityEngine;
using Xunit;

// Buying through the host: cars, upgrades, paint, wheels, stages, hearts and coins.
public class PurchaseTests
{
	static string Upgrades(int money)
	{
		MenuTests.Garage(money);
		// From bt_Go, two lefts reach the upgrade button, which opens the upgrade panel focused on
		// bt_choosedUpGrade.
		return Harness.Run("left", "left", "a", "wait 1");
	}

	[Fact]
	public void EnoughMoneyBuysTheCar()
	{
		MenuTests.Garage(5000);
		string s = Harness.Run("rb", "wait 1", "a");
		Assert.Contains("buy: car", s);
		Assert.Contains("price: 2000", s);
		s = Harness.Run("a");
		Assert.Contains("focus: bt_Go", s);
		Assert.Contains("money: 3000", s);
		Harness.Restart();
		Assert.True(StoreDate.IsCarUnlock(1));
	}

	[Fact]
	public void TooLittleMoneyOpensCoinStore()
	{
		MenuTests.Garage(100);
		// The first a opens the purchase and the second confirms it, but 100 coins can't cover
		// 2000, so the coin store opens and no coins are taken.
		Assert.Contains("focus: bt_Money0", Harness.Run("rb", "wait 1", "a", "a"));
		Assert.Equal(100, GlobalInf.money);
		// a locked stage's +Coins on the level map: closing the store gives the focus back to it
		MenuTests.Map(100);
		Assert.Contains("focus: bt_Money0", Harness.Run("right", "a", "wait 1", "up", "a"));
		Assert.Contains("focus: bt_addMoney", Harness.Run("b"));
		Assert.Contains("focus: bt_chooseLevel1", Harness.Run("b", "wait 1"));
		Assert.Equal(100, GlobalInf.money);
	}

	[Fact]
	public void UpgradeBuysALevel()
	{
		Assert.Contains("focus: bt_choosedUpGrade", Upgrades(1000));
		// One level costs 500 (1000 down to 500), and after the restart the saved car string shows
		// it.
		Assert.Contains("money: 500", Harness.Run("down", "a", "a"));
		Harness.Restart();
		Assert.Equal("0|0|1|0|0|1", PlayerPrefs.GetString("playerCarInfo_0"));
	}

	[Fact]
	public void BoughtPaintIsApplied()
	{
		Upgrades(1000);
		string s = Harness.Run("right", "a", "wait 1", "down");
		Assert.Contains("focus: color1", s);
		Assert.Contains("color1 price: 300", s);
		s = Harness.Run("a", "a");
		Assert.Contains("money: 700", s);
		Assert.DoesNotContain("color1 price", s);
		// The first field of the car string is the paint index, and paint 1 costs 300 (1000 down
		// to 700).
		Assert.Equal(148 / 255f, GlobalInf.mainColor.g, 3);
		Assert.StartsWith("1|", PlayerPrefs.GetString("playerCarInfo_0"));
	}

	[Fact]
	public void ChosenWheelIsTheOneTheRaceLoads()
	{
		Upgrades(1000);
		Assert.Contains("focus: wheel2", Harness.Run("right", "right", "a", "wait 1", "down"));
		Assert.Contains("money: 500", Harness.Run("a", "a"));
		Assert.Contains("focus: bt_Go", Harness.Run("down", "down", "down"));
		Harness.Run("a");
		// Wheel 2 costs 500. Three downs reach bt_Go, and a starts a race that loads the wheel
		// just bought.
		Assert.Equal(2, GlobalInf.wheelIndex);
	}

	[Fact]
	public void StageBoughtWithCoinsUnlocks()
	{
		MenuTests.Map(5000);
		Assert.Contains("buy: stage", Harness.Run("right", "a", "wait 1", "a"));
		Assert.Contains("focus: bt_OneWay", Harness.Run("a"));
		// The stage costs 3000 (5000 down to 2000), and index 1 of the saved list is now marked
		// unlocked.
		Assert.Equal("1|1|0|0|0", PlayerPrefs.GetString("unLockedLevel"));
		Assert.Equal(2000, PlayerPrefs.GetInt("money"));
		Assert.Contains("focus: bt_chooseLevel1", Harness.Run("b", "wait 1"));
	}

	[Fact]
	public void NoHeartShowsRefillAndBuysOneWithCoins()
	{
		MenuTests.Title();
		PlayerPrefs.SetInt("hart", 0);
		PlayerPrefs.SetInt("money", 1000);
		Harness.Run("a", "wait 1", "a", "a", "wait 1");
		string s = Harness.Run("a");
		// With no heart, pressing the mode button shows the refill dialog, its timer at 010,
		// instead of starting the race.
		Assert.Contains("hartMin: 010", s);
		Assert.Contains("focus: bt_Hart0", s);
		Harness.Run("a");
		Assert.Equal(1, PlayerPrefs.GetInt("hart"));
		// A heart bought with coins costs 250 here (1000 down to 750).
		Assert.Equal(750, PlayerPrefs.GetInt("money"));
		Assert.Contains("focus: bt_OneWay", Harness.Run("wait 0.1"));
	}

	[Fact]
	public void CoinStoreAddsCoinsOnlyWhenTheStorePays()
	{
		MenuTests.Garage(100);
		Assert.Contains("focus: bt_Money0", Harness.Run("up", "left", "a"));
		// Pressing the coin pack alone adds nothing; only the success call from Platform below
		// pays, and product_1 gives 5000 (100 up to 5100).
		Assert.Contains("money: 100", Harness.Run("a"));
		((Platform)Object.FindObjectOfType(typeof(Platform))).onPurcaseSuccess("product_1");
		Assert.Contains("money: 5100", Harness.Run("wait 0.1"));
		Assert.Contains("focus: bt_AddMoney", Harness.Run("b"));
	}

	[Fact]
	public void AHeartComesBackAfterItsPeriod()
	{
		MenuTests.Title();
		PlayerPrefs.SetInt("hart", 0);
		Assert.Contains("hartMin: 010", Harness.Run("a", "wait 1"));
		System.DateTime now = System.DateTime.UtcNow;
		// The clock is moved 600 seconds ahead, the length of the ten-minute timer shown above. It
		// is set back in finally so the tests that follow, which never run in parallel, see the
		// real time.
		AndroidStandIn.UnityPlayerActivity.Clock = () => now.AddSeconds(600);
		try
		{
			Assert.Contains("hart1: <3", Harness.Run("wait 0.1"));
			Assert.Equal(1, GlobalInf.hart);
		}
		finally
		{
			AndroidStandIn.UnityPlayerActivity.Clock = () => System.DateTime.UtcNow;
		}
	}
}
