/*
 * Checks the race HUD by entering a race through Harness.Race, whose setup writes GlobalInf as the
 * garage would, then sending host commands through Harness.Run. The assertions read
 * Time.timeScale, saved PlayerPrefs values, the "focus:" and other lines of the returned screen
 * text, and whether a dialog's controller exists. Game state is static and shared, so helpers
 * write LevelController and GlobalInf fields directly and the tests read them back.
 */
using UnityEngine;
using Xunit;

// The race HUD through the host: pause, options and credits over it, crash and repair, end screen, level-up,
// the TV tutorial and the checkpoint.
public class HudTests
{
	/// <summary>
	/// A property rather than a field, so each use reads GlobalInf.btCtl again and gets the
	/// controller of the race now running.
	/// </summary>
	static ButtonController bc => GlobalInf.btCtl;

	/// <summary>
	/// Gives null when no such object is active, which the tests use to check that a dialog has
	/// closed.
	/// </summary>
	static T Find<T>() where T : Object => (T)Object.FindObjectOfType(typeof(T));

	// Into a race as the level map starts one (through the loader), with what the garage would have read.
	static string Race(int money = 0, int hart = 5, int level = 1, int exp = 0, int firstOpen = 1)
	{
		// Harness.Race sets FirstOpenGame to 1 before running this setup, so firstOpen here wins;
		// 0 starts the TV tutorial.
		Harness.Race(() => {
			PlayerPrefs.SetInt("FirstOpenGame", firstOpen);
			GlobalInf.money = money;
			GlobalInf.hart = hart;
			GlobalInf.playerLevel = level;
			GlobalInf.exp = exp;
		});
		return Harness.Run("wait 1");
	}

	// a head-on hit; the countdown comes a second later
	static string Crash()
	{
		// The wait covers the second before the countdown plus some margin, so the returned screen
		// already shows the repair prompt.
		GlobalInf.playerCar.upRoad.CrashSelf();
		return Harness.Run("wait 1.5");
	}

	/// <summary>
	/// Fills the end-screen counters directly. With distance 0 they give a bonus of 0 + 10 + 3×10 +
	/// 100 + 2×20 = 180, which the level-up theory adds to its money.
	/// </summary>
	static void Runs(float distance, float score)
	{
		LevelController.sumDistance = distance;
		LevelController.above100SumDis = 10;
		LevelController.overTake = 3;
		LevelController.dollorPurse = 1;
		LevelController.crashNum = 2;
		LevelController.score = score;
	}

	// MyButton: a touch ending or the mouse released over the button clicks it; a disabled one ignores both.
	[Fact]
	public void ATouchOrMouseReleaseOverTheButtonClicksItUnlessDisabled()
	{
		Race();
		Vector3 at = bc.bt_Pause.transform.position;
		// The button's position is scaled by the screen size, so it is read as a fraction of the
		// screen and turned into pixels for the touch and the mouse.
		Vector2 p = new Vector2(at.x * Screen.width, at.y * Screen.height);
		Input.mousePosition = p;
		bc.bt_Pause.state = ButtonState.Disable;
		Input.SetTouches(new Touch(TouchPhase.Ended, p));
		Harness.Run("click");
		// Clearing the touch stops an ended touch from being seen again on later frames.
		Input.SetTouches();
		Assert.Equal(1f, Time.timeScale);

		bc.bt_Pause.state = ButtonState.Normal;
		Input.SetTouches(new Touch(TouchPhase.Ended, p));
		Engine.Step();
		Input.SetTouches();
		Harness.Run("wait 0.1");
		Assert.Equal(0f, Time.timeScale);
		// The mouse stays at p, so the click after this one tests the mouse-release path on the
		// same button.
		Harness.Run("esc");
		Assert.Equal(1f, Time.timeScale);
		Harness.Run("click");
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void PauseStopsTimeAndResumes()
	{
		Race();
		string s = Harness.Run("esc");
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("pause: Paused", s);
		Assert.Contains("focus: bt_Resume", s);
		s = Harness.Run("a");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("pause: Paused", s);

		GlobalInf.PauseGame();
		Harness.Run("wait 0.1");
		Assert.Equal(0f, Time.timeScale);
		Harness.Run("b");
		Assert.Equal(1f, Time.timeScale);

		// GetInt is given a default of 1 here, so the assertion passes only if rb has actually
		// written 0.
		Harness.Run("rb");
		Assert.Equal(0, PlayerPrefs.GetInt("viewStyle", 1));
		Assert.Equal(bc.viewPos[0], GlobalInf.flRoad.camFollowRoad.transform.localPosition);
	}

	[Fact]
	public void OptionsFromPauseApplyAndReturn()
	{
		Race();
		Assert.False(bc.steerBtns.activeSelf);
		string s = Harness.Run("esc", "down", "a");
		Assert.Contains("focus: bt_chooseStyle0", s);
		Harness.Run("right", "a");
		Assert.Equal(1, PlayerPrefs.GetInt("controlStyle"));
		Assert.True(bc.steerBtns.activeSelf);
		// a volume row held under the mouse: 280 to 568 px is 0 to 1
		Harness.Run("click 425 240", "click 550 192");
		Assert.Equal(50, PlayerPrefs.GetInt("soundVal"));
		Assert.Equal(0.5f, AudioController.adCtl.effect_BrakeCar.volume, 2);
		Assert.Equal(93, PlayerPrefs.GetInt("musicVal"));
		Harness.Run("down", "a");
		Assert.Equal(0, PlayerPrefs.GetInt("soundFlag", 1));
		Assert.Equal(0, GlobalInf.soundFlag);
		Harness.Run("down", "a");
		Assert.Equal(0, PlayerPrefs.GetInt("musicFlag", 1));
		// This click lands on the sound row after sound was switched off, and soundVal staying 50
		// shows the click was ignored.
		Harness.Run("click 300 240");
		Assert.Equal(50, PlayerPrefs.GetInt("soundVal"));

		// Esc closes the options and returns to the pause screen with bt_Options focused; time
		// stays stopped until a second esc.
		s = Harness.Run("esc");
		Assert.Null(Find<OptionController>());
		Assert.Contains("pause: Paused", s);
		Assert.Contains("focus: bt_Options", s);
		Assert.Equal(0f, Time.timeScale);
		Harness.Run("esc");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void CreditsOpenFromOptionsAndCloseBackToThem()
	{
		Race();
		string s = Harness.Run("esc", "down", "a", "down", "down", "down");
		Assert.Contains("focus: bt_credits", s);
		Harness.Run("a");
		Assert.NotNull(Find<CreditsController>());
		Harness.Run("esc");
		Assert.Null(Find<CreditsController>());
		Assert.False(Find<OptionController>().creditsFlag);
	}

	[Fact]
	public void CrashCountsDownThroughTheCoinStoreToTheEndScreen()
	{
		Race(money: 100);
		string s = Crash();
		Assert.Contains("repaire:", s);
		Assert.Contains("focus: bt_Repaire", s);
		s = Harness.Run("a");
		Assert.NotNull(Find<PaySenceController>());
		// With 100 coins the repair can't be paid, so the coin store opens while the countdown is
		// held at START.
		Assert.Equal(REPAIRESTATE.START, bc.repaireState);
		float held = bc.repaireAnimiTime;
		Assert.True(held > 0);

		s = Harness.Run("b");
		Assert.Equal(REPAIRESTATE.COUNT, bc.repaireState);
		Assert.Contains("focus: bt_Repaire", s);
		// After the store closes, the countdown animation resumes from where it was held rather
		// than starting again.
		Assert.True(bc.nums.animation["countNum"].time > held);
		s = Harness.Run("wait 5");
		Assert.NotNull(Find<EndUIController>());
		Assert.Contains("focus: bt_Restart", s);
	}

	[Fact]
	public void RepairWithCoinsDrivesOnOnceThenTheEndScreen()
	{
		Race(money: 600);
		Crash();
		// Repair takes 500 here (600 down to 100). The second crash offers no repair, only the end
		// screen.
		Harness.Run("a");
		Assert.False(GlobalInf.isCrash);
		Assert.Equal(100, PlayerPrefs.GetInt("money"));
		string s = Crash();
		Assert.DoesNotContain("repaire:", s);
		Assert.NotNull(Find<EndUIController>());
	}

	[Fact]
	public void EndScreenPaysTheBonusSavesRecordsAndGoesToTheMap()
	{
		Race(money: 100);
		Runs(1000, 500);
		Crash();
		string s = Harness.Run("wait 5", "wait 2");
		// distance 1000/10, 10 fast seconds, 3 overtakes x10, a bag 100, 2 rammed x20
		Assert.Contains("totalBonus: 280", s);
		// Money is the starting 100 plus the bonus of 280.
		Assert.Equal(380, PlayerPrefs.GetInt("money"));
		Assert.Equal(50, PlayerPrefs.GetInt("exp"));
		Assert.Equal(500, GlobalInf.highestScore[0]);
		Assert.Equal(1000, GlobalInf.highestDistance[0]);

		Harness.Run("left", "left", "a", "wait 2");
		Assert.Equal(1, Application.loadedLevel);
		// Restart saves PlayerPrefs and resets all statics, so the records read back here must
		// come from the saved file.
		Harness.Restart();
		StoreDate.GetHighestScore();
		StoreDate.GetHighestDistance();
		Assert.Equal(500, GlobalInf.highestScore[0]);
		Assert.Equal(1000, GlobalInf.highestDistance[0]);
	}

	[Fact]
	public void RestartCostsAHeartAndRacesAgain()
	{
		Race(hart: 3);
		Crash();
		Harness.Run("wait 5", "wait 2", "a", "wait 2");
		Assert.Equal(2, PlayerPrefs.GetInt("hart"));
		Assert.Null(Find<EndUIController>());
		Assert.True(bc.gameObject.activeSelf);
		Assert.False(GlobalInf.isCrash);
		Assert.Equal("1", bc.level.text);
		Assert.True(bc.repaireOnceFlag);
	}

	[Fact]
	public void RestartWithNoHeartOpensBuyHart()
	{
		Race(hart: 0);
		Crash();
		string s = Harness.Run("wait 5", "wait 2", "a");
		Assert.NotNull(Find<BuyHartController>());
		Assert.Contains("focus: bt_Hart0", s);
		Assert.NotNull(Find<EndUIController>());
	}

	[Fact]
	public void AddHeartAndAddMoneyOpenTheirDialogsAndGiveTheFocusBack()
	{
		Race(hart: 3);
		Crash();
		Harness.Run("wait 5", "wait 2");
		string s = Harness.Run("left", "up", "a");
		Assert.Contains("focus: bt_Hart0", s);
		s = Harness.Run("b");
		Assert.Null(Find<BuyHartController>());
		Assert.Contains("focus: bt_addHart", s);
		s = Harness.Run("right", "a");
		Assert.Contains("focus: bt_Money0", s);
		s = Harness.Run("b");
		Assert.Null(Find<PaySenceController>());
		Assert.Contains("focus: bt_addMoney", s);
	}

	[Theory]
	[InlineData(2, 1)]
	[InlineData(5, 2)]
	[InlineData(8, 3)]
	[InlineData(11, 4)]
	[InlineData(3, -1)]
	public void LevelUpPaysRefillsAndUnlocksStages(int level, int stage)
	{
		// Exp is set one below the next level's threshold, so the score of 100 from Runs is enough
		// to level up.
		Race(money: 0, hart: 1, level: level, exp: LevelController.expVal[level] - 1);
		Runs(0, 100);
		Crash();
		string s = Harness.Run("wait 5", "wait 3");
		Assert.Equal(level + 1, PlayerPrefs.GetInt("playerLevel"));
		Assert.Equal(5, PlayerPrefs.GetInt("hart"));
		// For example, level 5 gives 180 + 1000×(6/5+1) = 2180 with integer division, and level 2
		// gives 180 + 1000×(3/5+1) = 1180.
		Assert.Equal(180 + 1000 * ((level + 1) / 5 + 1), PlayerPrefs.GetInt("money"));
		Assert.Contains("focus: bt_Continue", s);
		Assert.Contains("levelUpLevelNum: " + (level + 1), s);
		for (int i = 1; i < 5; i++)
			Assert.Equal(i == stage ? 1 : 0, GlobalInf.unLockedLevel[i]);
		s = Harness.Run("a");
		Assert.Null(Find<LevelUpUIController>());
		Assert.Contains("focus: bt_Restart", s);
	}

	[Fact]
	public void TvTutorialRunsItsStepsOnTheFirstRace()
	{
		// Each step waits for the input its panel asks for; time stays stopped and esc can't pause
		// until the last a.
		string s = Race(firstOpen: 0);
		Assert.Contains("middleObj:", s);
		Assert.Equal(0f, Time.timeScale);
		Harness.Run("esc");
		Assert.False(bc.pauseFlag);
		s = Harness.Run("left", "wait 1");
		Assert.Contains("rightObj:", s);
		s = Harness.Run("hold RightAlt 0.1", "wait 1");
		Assert.Contains("leftObj:", s);
		s = Harness.Run("hold LeftAlt 0.1", "wait 1");
		Assert.Contains("viewObj:", s);
		s = Harness.Run("rb", "wait 1");
		Assert.Contains("crashObj:", s);
		s = Harness.Run("a");
		Assert.Contains("truckObj:", s);
		Assert.Equal(0, PlayerPrefs.GetInt("FirstOpenGame"));
		Harness.Run("a");
		Assert.Equal(1, PlayerPrefs.GetInt("FirstOpenGame"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(bc.disablePause);
	}

	[Fact]
	public void CheckpointRaisesTheLevel()
	{
		Race();
		float top = GlobalInf.playerCar.maxSpeed;
		LevelController.sumDistance = LevelController.levelDistance[0] + 1;
		Harness.Run("wait 0.2");
		// Setting sumDistance one past the first checkpoint distance raises the blue flag; holding
		// W for 20 seconds then reaches the checkpoint.
		Assert.True(bc.blueFlag);
		Harness.Run("hold W 20");
		Assert.Equal("2", bc.level.text);
		Assert.False(bc.blueFlag);
		Assert.Equal(top + 2.78f, GlobalInf.playerCar.maxSpeed, 2);
	}
}
