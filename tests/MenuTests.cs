/*
 * Drives the menu scenes with gamepad and mouse commands through Harness.Run, checking the screen
 * text, GlobalInf and saved PlayerPrefs. Title, Garage and Map build on each other, so each later
 * helper first reaches the screen before it. Money is written to PlayerPrefs after the title and
 * before the garage opens, and that is the value the garage shows. Several tests call
 * Harness.Restart to prove a choice was saved.
 */
using UnityEngine;
using Xunit;

// The menu jobs through the host: title, garage, level map and the start of a race, driven by the gamepad.
public class MenuTests
{
	// A new player at the title menu, the day's bonus (100) taken.
	public static string Title()
	{
		Harness.Start();
		// The 1.5 seconds let the daily bonus dialog appear, and a takes it, leaving the player on
		// the title.
		return Harness.Run("wait 1.5", "a");
	}

	public static string Garage(int money)
	{
		Title();
		// Set after the daily bonus is taken, so this value replaces the 500 + 100 the player
		// would otherwise have.
		PlayerPrefs.SetInt("money", money);
		return Harness.Run("a", "wait 1");
	}

	public static string Map(int money)
	{
		Garage(money);
		return Harness.Run("a");
	}

	static T Find<T>() where T : Object
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	[Fact]
	public void TitleIntroSkipsOnlyAfterFirstOpen()
	{
		Harness.Start();
		// On a first start the click only plays the intro with no button focused, and firstOpen is
		// written as 1.
		Assert.Contains("focus: -", Harness.Run("click"));
		Assert.Equal(1, PlayerPrefs.GetInt("firstOpen"));
		Harness.Run("wait 1.5", "a");
		Harness.Restart();
		Assert.Contains("focus: bt_Play", Harness.Run("click"));
	}

	[Fact]
	public void PlayOpensGarage()
	{
		string s = Garage(700);
		Assert.Contains("focus: bt_Go", s);
		Assert.Contains("car: Car0", s);
		Assert.Contains("money: 700", s);
		Assert.Contains("lv: 1", s);
	}

	[Fact]
	public void ExitDialogNoClosesYesQuits()
	{
		Title();
		string s = Harness.Run("b");
		Assert.Contains("focus: bt_Yes", s);
		Assert.Contains("exit: quit the game?", s);
		// Focus opens on bt_Yes, so left moves to the other button and a closes the dialog without
		// quitting.
		s = Harness.Run("left", "a");
		Assert.Contains("focus: bt_Play", s);
		Assert.DoesNotContain("exit:", s);
		Harness.Run("b", "a");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void DailyBonusIsPaidOnceADay()
	{
		Harness.Start();
		string s = Harness.Run("wait 1.5");
		Assert.Contains("focus: day1", s);
		Assert.Contains("day1 bonus: 100", s);
		Assert.Contains("focus: bt_Play", Harness.Run("a"));
		Harness.Restart();
		Assert.Contains("focus: bt_Play", Harness.Run("click"));
		// The starting 500 plus the first day's 100; after the restart the dialog does not come
		// again.
		Assert.Equal(600, GlobalInf.money);
	}

	// The bonus left untaken: the starting 500 on the title and in the garage.
	[Fact]
	public void ANewPlayerStartsWith500()
	{
		Harness.Start();
		Harness.Run("wait 1.5");
		Assert.Equal(500, GlobalInf.money);
		Harness.Restart();
		Assert.Contains("money: 500", Harness.Run("click", "a", "wait 1"));
	}

	[Fact]
	public void ShouldersSwitchCars()
	{
		Garage(0);
		// Car1 isn't owned, so the focus moves from bt_Go to bt_Buy and the screen shows its
		// price.
		string s = Harness.Run("rb", "wait 1");
		Assert.Contains("car: Car1", s);
		Assert.Contains("focus: bt_Buy", s);
		Assert.Contains("car price: 2000", s);
		s = Harness.Run("lb", "wait 1");
		Assert.Contains("car: Car0", s);
		Assert.Contains("focus: bt_Go", s);
	}

	[Fact]
	public void ViewTurnsTheCarByTheStick()
	{
		Garage(0);
		// From bt_Go, left reaches bt_ViewCar and a opens the view, whose back button then takes
		// the focus.
		Assert.Contains("focus: bt_BackChooseCar", Harness.Run("left", "a", "wait 0.5"));
		showCamera view = Find<showCamera>();
		float before = view.rotationX;
		Harness.Run("left", "left");
		Assert.NotEqual(before, view.rotationX);
		Assert.Contains("focus: bt_ViewCar", Harness.Run("b"));
	}

	[Fact]
	public void GarageBackReturnsToTitleKeepingTheCar()
	{
		Garage(0);
		string s = Harness.Run("rb", "wait 1", "b", "wait 0.5");
		Assert.Contains("focus: bt_Play", s);
		Assert.DoesNotContain("car:", s);
		// The shown car is saved as carIndex even though Car1 was never bought.
		Assert.Equal(1, PlayerPrefs.GetInt("carIndex"));
	}

	[Fact]
	public void GaragePlayOpensMapWithTheCar()
	{
		string s = Map(0);
		Assert.Contains("focus: bt_chooseLevel0", s);
		Assert.Contains("stage: 1 highway", s);
		Assert.Equal(0, GlobalInf.carIndex);
		Assert.Equal(40f, GlobalInf.speedVal);
	}

	[Fact]
	public void LockedStageShowsPriceUnlockedItsBest()
	{
		Title();
		// Written before the map opens, so the map reads a best of 1234 for stage 0 and 0 for the
		// rest.
		PlayerPrefs.SetString("highestScore", "1234|0|0|0|0");
		Harness.Run("a", "wait 1", "a");
		string s = Harness.Run("a", "wait 1");
		Assert.Contains("focus: bt_OneWay", s);
		Assert.Contains("best one-way: 1234", s);
		MainMenuControl mm = Find<MainMenuControl>();
		Assert.True(Vector3.Distance(mm.levelsCamPos[0], mm.playerCamera.transform.position) < 0.001f);
		// Back to the map, then right to stage 1, which is locked: it shows its level requirement
		// and price instead of the mode buttons.
		s = Harness.Run("b", "wait 1", "right", "a", "wait 1");
		Assert.Contains("focus: bt_buyLevel", s);
		Assert.Contains("needs level: 3", s);
		Assert.Contains("stage price: 3000", s);
	}

	[Fact]
	public void OneWayCostsAHeartAndLoadsTheRace()
	{
		Map(0);
		Harness.Run("a", "wait 1", "a", "wait 1");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(SENCE_STYLE.HIGHWAY, GlobalInf.sence_Style);
		Assert.Equal(GAMEMODE.ONE_WAY, GlobalInf.game_Mode);
		// A new player's 5 hearts minus 1 for the race.
		Assert.Equal(4, PlayerPrefs.GetInt("hart"));
	}

	[Fact]
	public void StickFollowsNeighboursSkippingHiddenOnes()
	{
		Garage(0);
		Assert.Contains("focus: bt_AddHart", Harness.Run("up"));
		Assert.Contains("focus: bt_AddMoney", Harness.Run("left"));
		Assert.Contains("focus: bt_UpGrade", Harness.Run("down"));
		Assert.Contains("focus: bt_ViewCar", Harness.Run("right"));
		Assert.Contains("focus: bt_Go", Harness.Run("right"));

		// up into two hidden buttons whose up lists lead to each other: the focus stays
		CheckBuyController cb = Find<MainMenuControl>().checkBuyCtl;
		// The focused button's up list leads into two hidden buttons that point at each other. The
		// focus must stay on bt_Go and not loop between them.
		Find<JoyStickCtlMenu>().curBtn.btnGroup.btnListUp = new[] { cb.bt_yes };
		cb.bt_yes.btnGroup.btnListUp = new[] { cb.bt_cancel };
		cb.bt_cancel.btnGroup.btnListUp = new[] { cb.bt_yes };
		Assert.Contains("focus: bt_Go", Harness.Run("up"));
	}

	[Fact]
	public void MenuAudioFollowsSettings()
	{
		Harness.Start();
		// Both values are written before the restart, which saves them, so the menu reads them
		// when it starts.
		PlayerPrefs.SetInt("soundFlag", 0);
		PlayerPrefs.SetInt("musicVal", 40);
		Harness.Restart();
		AudioController audio = AudioController.adCtl;
		Assert.True(audio.music_Menu.isPlaying);
		Assert.Equal(0.22f, audio.music_Menu.volume, 3);
		Assert.True(audio.effect_BtnGo.mute);
		// a stopped track stays stopped when music is switched off and on
		AudioController.stopSound(AudioName.music_Menu);
		AudioController.playMusic(AudioName.music_City);
		AudioController.turnOffMusic();
		AudioController.turnOnMusic();
		Assert.False(audio.music_Menu.isPlaying);
		Assert.True(audio.music_City.isPlaying);
		PlayerPrefs.SetInt("musicFlag", 0);
		Harness.Restart();
		Assert.False(AudioController.adCtl.music_Menu.isPlaying);
	}

	[Fact]
	public void BoughtCarAndChoiceSurviveRestart()
	{
		Garage(5000);
		// rb shows Car1, a and a buy it for 2000, and b goes back to the title.
		Harness.Run("rb", "wait 1", "a", "a", "b");
		Harness.Restart();
		string s = Harness.Run("click", "a", "wait 1");
		Assert.Contains("car: Car1", s);
		Assert.Contains("focus: bt_Go", s);
		Assert.Contains("money: 3000", s);
	}
}
