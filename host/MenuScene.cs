// Scene 1 (title, garage, level map), the UI/* prefabs and preferbChooseCar/*, standing in for their missing
// scene and prefab files. Every value here (names, prices, upgrade tables, bonuses, positions, labels) is a plain
// made-up one; art is left to Host.Fill's blank placeholders.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds scene 1 and the menu prefabs in code. Register ties scene index 1 and each prefab path to
/// a builder. Each builder creates objects and wires the fields the game reads. It then runs
/// Host.Fill to give every field still null a blank placeholder, and Unset to clear the fields the
/// game assigns itself later.
/// </summary>
public static class MenuScene
{
	/// <summary>
	/// Also the prefab path suffix (e.g. "preferbChooseCar/Car3") and the garage's carNameList. Its
	/// length of 10 sizes the garage lists below, and carPrice needs at least as many entries
	/// because Car indexes it by the same n.
	/// </summary>
	public static readonly string[] CarNames = { "Car0", "Car1", "Car2", "Car3", "Car4", "Car5", "Car6", "Car7", "Car8", "Car9" };
	static readonly int[] carPrice = { 0, 2000, 4000, 7000, 10000, 14000, 18000, 24000, 32000, 40000 };
	/// <summary>
	/// One label per map level. Map reads stages[i] for i from 0 to 4, so level 0 prints "stage: 1
	/// highway".
	/// </summary>
	static readonly string[] stages = { "highway", "city", "country", "beach", "random" };

	public static void Register()
	{
		Engine.RegisterScene(1, Load);
		Engine.RegisterPrefab("UI/Options", Options);
		Engine.RegisterPrefab("UI/Credits", Credits);
		Engine.RegisterPrefab("UI/PaySence", PaySence);
		Engine.RegisterPrefab("UI/BuyHartSence", BuyHart);
		Engine.RegisterPrefab("UI/Rate", Rate);
		Engine.RegisterPrefab("UI/DailyBonus", DailyBonus);
		Engine.RegisterPrefab("UI/LevelUp", LevelUp);
		// A bare GUITexture object, built without Fill, since Fill only fills MonoBehaviours.
		Engine.RegisterPrefab("UI/Hand", () => Add<GUITexture>("hand", null).gameObject);
		Engine.RegisterPrefab("UI/GoldenLight", () => new GameObject("goldenLight"));
		for (int i = 0; i < CarNames.Length; i++)
		{
			// The copy is needed because a for loop shares one i across iterations. Lambdas
			// capturing i would all see 10 when called later, and Car(10) would run past both
			// arrays.
			int n = i;
			Engine.RegisterPrefab("preferbChooseCar/" + CarNames[n], () => Car(n));
		}
	}

	// Scene 1 ---------------------------------------------------------------------------------------------

	static void Load()
	{
		// Every object is created and wired first, Fill runs per root afterwards, and Unset runs
		// last. Fill writes only fields that are still null, so the values set here survive. Unset
		// must follow Fill, or Fill's placeholders would stay in the run-time fields.
		GameObject audio = Add<AudioController>("audio", null).gameObject;
		// Host.Screen reads this component's curBtn for its "focus:" line.
		JoyStickCtlMenu joy = Add<JoyStickCtlMenu>("joyStick", null);
		GameObject cam = Obj("playerCamera", null);
		cam.AddComponent<Camera>();
		cam.AddComponent<Animation>();

		MainMenuControl mm = Add<MainMenuControl>("MainMenu", null);
		Transform m = mm.transform;
		mm.playerCamera = cam;
		mm.dailyBonusSource = "UI/DailyBonus";
		// startSence carries a 4 second "HoleAnimi" clip. The line, the play buttons, the rate
		// button and the sale controls all hang under it.
		mm.startSence = Anim("startSence", m, "HoleAnimi", 4);
		Transform s = mm.startSence.transform;
		mm.line = Anim("line", s);
		mm.bt_PlayRootObj = Obj("bt_PlayRootObj", mm.line.transform);
		mm.bt_Play = Btn("bt_Play", mm.bt_PlayRootObj.transform);
		mm.bt_Options = Btn("bt_Options", mm.bt_PlayRootObj.transform);
		mm.bt_MoreGames = Btn("bt_MoreGames", mm.bt_PlayRootObj.transform);
		mm.bt_rate = Btn("bt_rate", s);
		mm.saleBtnObj = Obj("saleBtnObj", s);
		mm.bt_Sale = Btn("bt_Sale", mm.saleBtnObj.transform);
		mm.hours = Text("hours", mm.saleBtnObj.transform);
		mm.mins = Text("mins", mm.saleBtnObj.transform);
		// It is deactivated only after its children are built. The whole title block, including
		// the hours and mins texts, is then inactive in hierarchy and left out of Host.Screen
		// until the game shows it.
		mm.startSence.SetActive(false);
		mm.blackScreen = Anim("blackScreen", m);
		mm.optblack = Obj("optblack", m);
		mm.levelBuyHartBlackPic = Obj("levelBuyHartBlackPic", m);
		mm.levelBuyHartBlackPic.SetActive(false);

		// The exit dialog goes into mm.exitController and starts inactive. bt_No sits left of
		// bt_Yes for the gamepad.
		ExitGameController ex = Add<ExitGameController>("exitGame", m);
		ex.bt_Yes = Btn("bt_Yes", ex.transform);
		ex.bt_No = Btn("bt_No", ex.transform);
		ex.bt_MoreGame = Btn("bt_MoreGame", ex.transform);
		ex.word = Text("exit", ex.transform, "quit the game?").gameObject;
		Row(ex.bt_No, ex.bt_Yes);
		ex.gameObject.SetActive(false);
		mm.exitController = ex;

		// chooseLevel must exist before Garage runs, because Garage copies it into cc.chooseLevel.
		mm.chooseCar = Obj("chooseCar", m);
		mm.chooseLevel = Obj("chooseLevel", m);
		ChooseCarController cc = Garage(mm);
		Map(mm);
		// The clock and the two button fields below get real objects, so Fill adds no placeholders
		// for them. Parked under this inactive object, they never print. preTime and nowTime share
		// one GUIText, and bt_DecideLevel and bt_ChangeMode share one button.
		Transform unused = Obj("unused", m).transform;
		unused.gameObject.SetActive(false);
		cc.preTime = cc.nowTime = Text("clock", unused);
		mm.bt_DecideLevel = mm.bt_ChangeMode = Btn("bt_unused", unused);

		// Fill also walks each root's children, so filling mm covers the garage, the map and the
		// exit dialog. A null field of a game type or Camera gets an object of that type already
		// in the scene, such as joy, cam or the audio controller, before any new child is made.
		Host.Fill(audio);
		Host.Fill(joy.gameObject);
		Host.Fill(cam);
		Host.Fill(mm.gameObject);
		// Unset removes what Fill put into fields the game fills at run time. With curBtn null,
		// the printed screen starts with "focus: -".
		Unset(joy, "curBtn", "preBtn");
		Unset(mm, "optCtrl", "dailyBonusCtl", "saleCtl", "rateCtl", "buyHartSence");
		Unset(cc, "paySence", "buyHartSence");
		// mm.checkBuyCtl is the CheckBuyController that Garage made; its paySence is cleared the
		// same way.
		Unset(mm.checkBuyCtl, "paySence");
	}

	/// <summary>
	/// Builds the garage under mm.chooseCar: the purchase-confirm dialog, the ChooseCarController
	/// with its panels, and then the gamepad focus graph for every garage button. It returns the
	/// controller so Load can wire its clock and clear its run-time fields.
	/// </summary>
	static ChooseCarController Garage(MainMenuControl mm)
	{
		CheckBuyController cb = Add<CheckBuyController>("checkBuy", mm.chooseCar.transform);
		// The dialog object is itself the checkBuySence it shows and hides.
		cb.checkBuySence = cb.gameObject;
		cb.bt_yes = Btn("bt_yes", cb.transform);
		cb.bt_cancel = Btn("bt_cancel", cb.transform);
		cb.bt_back = Btn("bt_back", cb.transform);
		cb.money_text = Text("price", cb.transform);
		// Five texts share the name "buy", so the printed line reads "buy: car", "buy: paint" and
		// so on for whichever one is active.
		cb.wordCar = Text("buy", cb.transform, "car").gameObject;
		cb.wordColor = Text("buy", cb.transform, "paint").gameObject;
		cb.wordWheel = Text("buy", cb.transform, "wheels").gameObject;
		cb.wordUpGrade = Text("buy", cb.transform, "upgrade").gameObject;
		cb.wordSence = Text("buy", cb.transform, "stage").gameObject;
		// Cancel sits left of yes, and back sits above both. Down from back goes to yes, and up
		// from either goes to back.
		Row(cb.bt_cancel, cb.bt_yes);
		Down(cb.bt_back, cb.bt_yes);
		Up(cb.bt_cancel, cb.bt_back);
		Up(cb.bt_yes, cb.bt_back);
		mm.checkBuyCtl = cb;

		ChooseCarController cc = Add<ChooseCarController>("chooseCarSence", mm.chooseCar.transform);
		Transform t = cc.transform;
		mm.chooseCarController = cc;
		cc.chooseCarSence = cc.gameObject;
		cc.chooseLevel = mm.chooseLevel;
		cc.blackScreen = mm.blackScreen;
		// One PlayerCarList is shared by the garage controller and MainMenuControl.
		cc.carList = mm.playerCarList = Add<PlayerCarList>("playerCarList", t);
		cc.carList.carNameList = CarNames;
		// This is a list of ten null entries rather than an empty one. Fill replaces each null
		// element with a new child named after the field and index, carList0 to carList9, whereas
		// an empty list would stay empty. circles gets circles0 to circles9 the same way.
		cc.carList.carList = new List<PlayerCarInfo>(new PlayerCarInfo[CarNames.Length]);
		cc.circles = new List<GameObject>(new GameObject[CarNames.Length]);
		cc.mainCamera = Add<showCamera>("carCamRig", t);
		cc.mainCamera.gameObject.AddComponent<Animation>();
		mm.chooseCarCamPos = Obj("chooseCarCamPos", cc.mainCamera.transform);
		cc.cam = Anim("cam", t);
		// There are five upgrade prices against MAXUPLEVEL 5. Each car's Levels lists give six
		// values per stat, one more than the prices.
		cc.MAXUPLEVEL = 5;
		cc.upGradePrice = new int[] { 500, 800, 1200, 1800, 2500 };

		Transform u = (cc.upLine = Anim("upLine", t)).transform;
		cc.bt_AddMoney = Btn("bt_AddMoney", u);
		cc.bt_AddHart = Btn("bt_AddHart", u);
		cc.money = Text("money", u);
		cc.lv = Text("lv", u);
		// Five heart objects, each animated and printing "<3". The same helper builds the map's
		// heart row.
		cc.harts = new List<GameObject>(Harts(u));
		cc.hartCount = Obj("hartCount", u);
		cc.hartMin = Text("hartMin", cc.hartCount.transform);
		cc.hartSec = Text("hartSec", cc.hartCount.transform);

		cc.downLeft = Anim("downLeft", t);
		cc.bt_UpGrade = Btn("bt_UpGrade", cc.downLeft.transform);
		cc.bt_ViewCar = Btn("bt_ViewCar", cc.downLeft.transform);
		Transform d = (cc.downRight = Anim("downRight", t)).transform;
		// bt_Play and btnPlay are the same button object, named bt_Go; bt_Buy and btnBuy are
		// likewise one object.
		cc.btnPlay = (cc.bt_Play = Btn("bt_Go", d)).gameObject;
		cc.btnBuy = (cc.bt_Buy = Btn("bt_Buy", d)).gameObject;
		cc.lockCarPic = Obj("lockCarPic", d);
		cc.moneyLabel = Anim("moneyLabel", cc.lockCarPic.transform);
		cc.carMoney = Text("car price", cc.moneyLabel.transform);
		Transform sw = (cc.switchCarButton = Obj("switchCarButton", t)).transform;
		cc.bt_Left = Btn("bt_Left", sw);
		cc.bt_Right = Btn("bt_Right", sw);
		cc.leftArrow = Anim("leftArrow", sw);
		cc.rightArrow = Anim("rightArrow", sw);
		// Each arrow holds two GUITexture children, e.g. leftArrow0 and leftArrow1 for the left
		// one.
		cc.leftArrow0 = Add<GUITexture>("leftArrow0", cc.leftArrow.transform).gameObject;
		cc.leftArrow1 = Add<GUITexture>("leftArrow1", cc.leftArrow.transform).gameObject;
		cc.rightArrow0 = Add<GUITexture>("rightArrow0", cc.rightArrow.transform).gameObject;
		cc.rightArrow1 = Add<GUITexture>("rightArrow1", cc.rightArrow.transform).gameObject;
		cc.bt_OtherViewCar = Btn("bt_OtherViewCar", t);
		cc.bt_BackChooseCar = Btn("bt_BackChooseCar", t);

		Transform tabs = (cc.upGradeNormalBtn = Obj("upGradeNormalBtn", t)).transform;
		// Each upgrade tab is a pair: its plain button and its chosen one. t0 to t2 keep the pairs
		// so the focus loop can give both buttons of a pair the same neighbours.
		MyButton[] t0 = { cc.bt_UpGradeValue = Btn("bt_UpGradeValue", tabs), cc.bt_choosedUpGrade = Btn("bt_choosedUpGrade", tabs) };
		MyButton[] t1 = { cc.bt_Paint = Btn("bt_Paint", tabs), cc.bt_choosedPaint = Btn("bt_choosedPaint", tabs) };
		MyButton[] t2 = { cc.bt_Wheel = Btn("bt_Wheel", tabs), cc.bt_choosedWheel = Btn("bt_choosedWheel", tabs) };
		Transform rb = (cc.rightBorder = Anim("rightBorder", t)).transform;
		Transform up = (cc.upGrade = Obj("upGrade", rb)).transform;
		cc.bt_upgradeSpeed = Btn("bt_upgradeSpeed", up);
		cc.bt_upgradeShift = Btn("bt_upgradeShift", up);
		cc.bt_upgradeBrake = Btn("bt_upgradeBrake", up);
		cc.speedUpVal = Text("speedUp", up);
		cc.shiftUpVal = Text("shiftUp", up);
		cc.brakeUpVal = Text("brakeUp", up);
		cc.color = Obj("color", rb);
		cc.wheel = Obj("wheel", rb);
		cc.colors = new List<LockButton>();
		cc.wheels = new List<LockButton>();
		// Nine slots each. colorPrice and wheelPrice are filled through Lock's out parameter, and
		// defaultColorPos starts as nine zero vectors.
		cc.colorPrice = new GUIText[9];
		cc.wheelPrice = new GUIText[9];
		cc.colorsParent = new GameObject[9];
		cc.defaultColorPos = new Vector3[9];
		for (int i = 0; i < 9; i++)
		{
			cc.colorsParent[i] = Obj("colorsParent" + i, cc.color.transform);
			// The out argument writes straight into the array slot, so colorPrice[i] is the price
			// text under colour i's lock icon.
			cc.colors.Add(Lock("color" + i, cc.colorsParent[i].transform, out cc.colorPrice[i]));
			cc.wheels.Add(Lock("wheel" + i, Obj("wheelsParent" + i, cc.wheel.transform).transform, out cc.wheelPrice[i]));
		}
		// colorMap holds the same nine LockButton objects as colors, copied into an array.
		cc.colorMap = cc.colors.ToArray();
		cc.wheelInfo = Add<WheelInfo>("wheelInfo", t);
		cc.wheelInfo.wheelList = new List<WheelObject>();
		for (int i = 0; i < 9; i++)
		{
			// The nine wheel objects start inactive. Fill still fills them, because it does not
			// look at active state.
			WheelObject w = Add<WheelObject>("Wheel" + i, cc.wheelInfo.transform);
			w.gameObject.SetActive(false);
			cc.wheelInfo.wheelList.Add(w);
		}
		// These lists have two and four null slots. Fill gives each slot a new child
		// (tempWheelList0, newDust0 and so on) rather than reusing Wheel0, because list elements
		// never take the scene's own object.
		cc.wheelInfo.tempWheelList = new List<WheelObject>(new WheelObject[2]);
		cc.newDust = new List<ParticleSystem>(new ParticleSystem[4]);

		// gamepad focus: top line, upgrade tabs, the upgrade panel's content, bottom line
		MyButton[] w0 = cc.wheels.ToArray();
		// AddMoney and AddHart form the top line.
		Right(cc.bt_AddMoney, cc.bt_AddHart);
		Left(cc.bt_AddHart, cc.bt_AddMoney);
		// Down from AddMoney goes to the first active of the upgrade tab's two buttons, else to
		// bt_UpGrade on the bottom line. AddHart does the same with the paint tab and bt_ViewCar.
		Down(cc.bt_AddMoney, cc.bt_UpGradeValue, cc.bt_choosedUpGrade, cc.bt_UpGrade);
		Down(cc.bt_AddHart, cc.bt_Paint, cc.bt_choosedPaint, cc.bt_ViewCar);
		MyButton[][] tab = { t0, t1, t2 };
		for (int i = 0; i < 3; i++)
			foreach (MyButton b in tab[i])
			{
				// Tab 0 goes up to AddMoney, and tabs 1 and 2 go up to AddHart. Down goes to
				// whichever panel is shown: the speed button, else wheel i, else colour i of the
				// top row.
				Up(b, i == 0 ? cc.bt_AddMoney : cc.bt_AddHart);
				Down(b, cc.bt_upgradeSpeed, w0[i], cc.colors[i]);
				// Passing tab[i - 1] as the params argument hands over that pair array itself.
				// Left from either paint button therefore goes to the upgrade tab's plain or
				// chosen button, whichever is active.
				if (i > 0) Left(b, tab[i - 1]);
				if (i < 2) Right(b, tab[i + 1]);
			}
		// Speed, shift and brake run down to bt_Play. bt_Play's up list set here is replaced later
		// in this method by a longer one.
		Col(cc.bt_upgradeSpeed, cc.bt_upgradeShift, cc.bt_upgradeBrake, cc.bt_Play);
		// Up from speed goes back to the upgrade tab pair.
		Up(cc.bt_upgradeSpeed, t0);
		// The wheels form a 3 by 3 grid. For i = 4, up is wheel 1, down is wheel 7, left is wheel
		// 3 and right is wheel 5. The top row goes up to its tab pair, and the bottom row goes
		// down to bt_Play.
		for (int i = 0; i < 9; i++)
		{
			Up(w0[i], i < 3 ? tab[i] : new[] { w0[i - 3] });
			Down(w0[i], i < 6 ? w0[i + 3] : cc.bt_Play);
			if (i % 3 > 0) Left(w0[i], w0[i - 1]);
			if (i % 3 < 2) Right(w0[i], w0[i + 1]);
		}
		// The bottom line runs upgrade, view, play. The next lines replace view's right list with
		// play, else buy, and give buy a left link back to view.
		Row(cc.bt_UpGrade, cc.bt_ViewCar, cc.bt_Play);
		Left(cc.bt_Buy, cc.bt_ViewCar);
		Right(cc.bt_ViewCar, cc.bt_Play, cc.bt_Buy);
		Up(cc.bt_UpGrade, cc.bt_AddMoney);
		// Up from view or play tries the brake button first, then the bottom-row wheel or colour
		// above it, and finally AddHart when no panel is shown.
		Up(cc.bt_ViewCar, cc.bt_upgradeBrake, w0[7], cc.colors[7], cc.bt_AddHart);
		Up(cc.bt_Play, cc.bt_upgradeBrake, w0[8], cc.colors[8], cc.bt_AddHart);
		Up(cc.bt_Buy, cc.bt_AddHart);
		return cc;
	}

	/// <summary>
	/// Builds the level map under mm.chooseLevel: the map camera, five level dots with their
	/// buttons, labels and record texts, the lock and mode panel, and the heart and money counters,
	/// with their gamepad links.
	/// </summary>
	static void Map(MainMenuControl mm)
	{
		Transform t = mm.chooseLevel.transform;
		mm.chooseLevelCam = Add<ChooseLevelCamMove>("chooseLevelCam", t);
		// The map camera mover drives the same playerCamera the menu uses.
		mm.chooseLevelCam.cam = mm.playerCamera;
		mm.chooseLevelCam.transform.position = new Vector3(0, 20, -10);
		mm.lines = Add<LineSwipe>("lines", t);
		mm.chooseLevels = Obj("chooseLevels", t);
		mm.bt_chooseLevelBack = Btn("bt_chooseLevelBack", t);
		// One price per level, with level 0 free. The list fields below start empty and gain one
		// entry per level.
		mm.levelMoney = new int[] { 0, 3000, 6000, 9000, 12000 };
		mm.levels = new List<LevelInfo>();
		mm.bt_chooseLevels = new List<MyButton>();
		mm.levelLabel = new List<GameObject>();
		mm.levelsCamPos = new List<Vector3>();
		mm.levelsName = new GameObject[5];
		mm.levelsRecordObj = new GameObject[5];
		mm.levelsRecord = new GUIText[5];
		for (int i = 0; i < 5; i++)
		{
			LevelInfo li = Add<LevelInfo>("level" + i, t);
			li.levelNum = i;
			li.dot = Obj("dot", li.transform);
			// The dots zigzag along x: i = 0 sits at (-20, 0, 0), i = 1 at (-10, 0, 10) and i = 4
			// at (20, 0, 0). Each camera stop is 10 up and 5 back from its dot, so level 1's stop
			// is (-10, 10, 5).
			li.dot.transform.position = new Vector3(i * 10 - 20, 0, i % 2 * 10);
			li.outCircle = Anim("outCircle", li.transform);
			mm.levels.Add(li);
			mm.levelsCamPos.Add(li.dot.transform.position + new Vector3(0, 10, -5));
			Transform c = mm.chooseLevels.transform;
			mm.bt_chooseLevels.Add(Btn("bt_chooseLevel" + i, c));
			mm.levelsName[i] = Obj("levelName" + i, c);
			mm.levelLabel.Add(Obj("levelLabel" + i, c));
			// Prints e.g. "stage: 1 highway"; the label's text object is not stored in any field.
			Text("stage", mm.levelLabel[i].transform, (i + 1) + " " + stages[i]);
			mm.levelsRecordObj[i] = Obj("levelRecord" + i, c);
			// Record texts start empty and are named per stage, e.g. "stage1 best".
			mm.levelsRecord[i] = Text("stage" + (i + 1) + " best", mm.levelsRecordObj[i].transform);
			// The five level buttons chain into one row from left to right.
			if (i > 0)
				Row(mm.bt_chooseLevels[i - 1], mm.bt_chooseLevels[i]);
		}

		// levelCheck holds the lock panel (buy button, level needed, price) and the one-way and
		// two-way buttons with their best scores.
		Transform k = (mm.levelCheck = Obj("levelCheck", t)).transform;
		mm.levelLock = Obj("levelLock", k);
		mm.bt_buyLevel = Btn("bt_buyLevel", mm.levelLock.transform);
		mm.lvNum = Text("needs level", mm.levelLock.transform);
		mm.levelMoneyNum = Text("stage price", mm.levelLock.transform);
		mm.bt_OneWay = Btn("bt_OneWay", k);
		mm.bt_TwoWay = Btn("bt_TwoWay", k);
		mm.oneWayRecord = Obj("oneWayRecord", k);
		mm.bestScore = Text("best one-way", mm.oneWayRecord.transform);
		mm.twoWayRecord = Obj("twoWayRecord", k);
		mm.bestScoreTwo = Text("best two-way", mm.twoWayRecord.transform);
		mm.words = Obj("words", t);
		mm.word_plain = Obj("word_plain", mm.words.transform);
		mm.word_city = Obj("word_city", mm.words.transform);
		mm.word_rural = Obj("word_rural", mm.words.transform);
		mm.word_coastal = Obj("word_coastal", mm.words.transform);
		mm.word_random = Obj("word_random", mm.words.transform);

		// The map's heart row is an array from Harts, unlike the garage's list.
		HartUIController h = mm.hartUI = Add<HartUIController>("hartUI", t);
		h.harts = Harts(h.transform);
		h.hartCountObj = Obj("hartCount", h.transform);
		h.hartMin = Text("hartMin", h.hartCountObj.transform);
		h.hartSec = Text("hartSec", h.hartCountObj.transform);
		mm.bt_addHart = Btn("bt_addHart", h.transform);
		mm.moneyUI = Add<MoneyUIController>("moneyUI", t);
		mm.moneyUI.moneyVal = Text("money", mm.moneyUI.transform);
		mm.bt_addMoney = Btn("bt_addMoney", mm.moneyUI.transform);
		// Down from the heart button goes to one-way and then two-way. Down from the money button
		// goes to the buy-level button.
		Col(mm.bt_addHart, mm.bt_OneWay, mm.bt_TwoWay);
		Col(mm.bt_addMoney, mm.bt_buyLevel);
	}

	static GameObject[] Harts(Transform parent)
	{
		// There are always five hearts, hart1 to hart5, each active with a GUITexture and the "<3"
		// text.
		GameObject[] harts = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			harts[i] = Anim("hart" + (i + 1), parent);
			harts[i].AddComponent<GUITexture>();
			harts[i].AddComponent<GUIText>().text = "<3";
		}
		return harts;
	}

	static LockButton Lock(string name, Transform parent, out GUIText price)
	{
		// Builds a LockButton with a lockIcon child. Its price text is named "<name> price", e.g.
		// "color3 price", and is handed back through price.
		LockButton b = Btn<LockButton>(name, parent);
		b.lockIcon = Obj("lockIcon", b.transform);
		price = Text(name + " price", b.lockIcon.transform);
		return b;
	}

	// Prefabs --------------------------------------------------------------------------------------------

	static GameObject Car(int n)
	{
		// Builds one car's prefab root with no parent. The stats climb with n. For n = 2, speed
		// runs 50 to 75, shift 45 to 70 and braking 40 to 65 in steps of 5; the price is 4000,
		// accSpeed 10, paint 400 and wheels 600.
		PlayerCarInfo p = Add<PlayerCarInfo>(CarNames[n], null);
		p.car = Anim("body", p.transform);
		p.color = p.car.AddComponent<MeshRenderer>();
		Text("car", p.transform, CarNames[n]);
		p.speed = Levels(40 + 5 * n);
		p.shift = Levels(35 + 5 * n);
		p.braking = Levels(30 + 5 * n);
		p.money = carPrice[n];
		p.accSpeed = 8 + n;
		p.colorPrice = 300 + 50 * n;
		p.wheelPrice = 500 + 50 * n;
		// Fill runs after the stats are set, so it leaves them alone. The remaining object fields
		// get children of this root; while Engine.IsBuildingAsset is set, game-type fields can
		// instead take objects found inside this root.
		Host.Fill(p.gameObject);
		return p.gameObject;
	}

	static List<int> Levels(int from)
	{
		// Six values, from + 5 * i for i from 0 to 5. Levels(40) gives 40, 45, 50, 55, 60, 65.
		List<int> l = new List<int>();
		for (int i = 0; i <= 5; i++)
			l.Add(from + 5 * i);
		return l;
	}

	static GameObject PaySence()
	{
		PaySenceController p = Add<PaySenceController>("paySence", null);
		p.bt_closePaySence = Btn("bt_closePaySence", p.transform);
		// One buy button per COINS_ADD entry, labelled from COINS_ADD and GOODS_PRICE at the same
		// index, so GOODS_PRICE needs at least as many entries.
		p.bt_Moneys = new MyButton[Platform.COINS_ADD.Length];
		for (int i = 0; i < p.bt_Moneys.Length; i++)
		{
			p.bt_Moneys[i] = Btn("bt_Money" + i, p.transform);
			Text("coins" + i, p.bt_Moneys[i].transform, Platform.COINS_ADD[i] + " for " + Platform.GOODS_PRICE[i]);
			// Buttons sit in rows of three. With six buttons, 0 1 2 sit over 3 4 5, and each links
			// to its row neighbours and to the button three places away. The first row also goes
			// up to close.
			if (i % 3 > 0) Row(p.bt_Moneys[i - 1], p.bt_Moneys[i]);
			if (i >= 3) Col(p.bt_Moneys[i - 3], p.bt_Moneys[i]);
			// Each call rewrites close's down list, so after the loop it points at the last
			// top-row button. The line after the loop sets it back to the first.
			if (i < 3) Col(p.bt_closePaySence, p.bt_Moneys[i]);
		}
		Down(p.bt_closePaySence, p.bt_Moneys[0]);
		// The dialog's links to whoever opened it are cleared again after Fill.
		return Filled(p, "chooseCarCtl", "btCtl", "endCtl", "saleCtl", "mainCtl");
	}

	static GameObject BuyHart()
	{
		BuyHartController b = Add<BuyHartController>("buyHartSence", null);
		b.paySenceSource = "UI/PaySence";
		b.bt_Hart0 = Btn("bt_Hart0", b.transform);
		b.bt_Hart1 = Btn("bt_Hart1", b.transform);
		b.bt_CloseBuyHart = Btn("bt_CloseBuyHart", b.transform);
		b.maxMoney = Text("refill price", b.transform);
		// A fixed label; only the refill price is a field the controller writes.
		Text("one heart price", b.transform, "250");
		Row(b.bt_Hart0, b.bt_Hart1);
		// Close sits above both heart buttons, and down from close lands on the first one.
		Up(b.bt_Hart0, b.bt_CloseBuyHart);
		Up(b.bt_Hart1, b.bt_CloseBuyHart);
		Down(b.bt_CloseBuyHart, b.bt_Hart0);
		return Filled(b, "endUI", "payCtl", "chooseCarCtl", "mainCtl", "paySence");
	}

	static GameObject Options()
	{
		OptionController o = Add<OptionController>("options", null);
		Transform t = o.transform;
		o.bt_chooseStyle0 = Btn("bt_chooseStyle0", t);
		o.bt_chooseStyle1 = Btn("bt_chooseStyle1", t);
		o.bt_sound = Btn("bt_sound", t);
		o.bt_music = Btn("bt_music", t);
		o.bt_credits = Btn("bt_credits", t);
		o.bt_return = Btn("bt_return", t);
		o.bt_soundLine = Btn("bt_soundLine", t);
		o.bt_musicLine = Btn("bt_musicLine", t);
		// the volume rows: 280 to 568 px at 800×480, the range OptionController clamps the pointer to
		o.bt_soundLine.transform.position = new Vector3(0.35f, 0.5f, 0);
		o.bt_musicLine.transform.position = new Vector3(0.35f, 0.4f, 0);
		// The inset reaches 10 px past each end of that range. At 800 px wide, the sound row
		// starts at 0.35 × 800 = 280 px, so it spans 270 to 578 across. At 480 px high it spans
		// 230 to 250 up; the music row spans 182 to 202.
		o.bt_soundLine.guiTexture.pixelInset = o.bt_musicLine.guiTexture.pixelInset = new Rect(-10, -10, 308, 20);
		// The style buttons share the top row. Down from the right one goes to sound, and the left
		// one heads a column down to return. The two volume rows get no focus links.
		Row(o.bt_chooseStyle0, o.bt_chooseStyle1);
		Down(o.bt_chooseStyle1, o.bt_sound);
		Col(o.bt_chooseStyle0, o.bt_sound, o.bt_music, o.bt_credits, o.bt_return);
		// Each pair shares a name, so the printed line reads "sound: on" or "sound: off" for
		// whichever object is active.
		o.soundOn = Text("sound", t, "on").gameObject;
		o.soundOff = Text("sound", t, "off").gameObject;
		o.musicOn = Text("music", t, "on").gameObject;
		o.musicOff = Text("music", t, "off").gameObject;
		o.blueDot0 = Text("control", t, "tilt").gameObject;
		o.blueDot1 = Text("control", t, "buttons").gameObject;
		return Filled(o, "btControl", "mainCtrl", "creditCtl");
	}

	static GameObject Credits()
	{
		CreditsController c = Add<CreditsController>("credits", null);
		c.bt_close = Btn("bt_close", c.transform);
		return Filled(c, "optCtl");
	}

	static GameObject Rate()
	{
		RateController r = Add<RateController>("rate", null);
		r.bt_later = Btn("bt_later", r.transform);
		r.bt_Rate = Btn("bt_Rate", r.transform);
		Row(r.bt_later, r.bt_Rate);
		return Filled(r, "lvUpCtl", "mainCtl");
	}

	static GameObject DailyBonus()
	{
		DailyBonusController d = Add<DailyBonusController>("dailyBonus", null);
		// Seven daily amounts. The loop makes one button per entry, day1 to day7 in one row, each
		// printing its amount, e.g. "day3 bonus: 300".
		d.data = new int[] { 100, 200, 300, 500, 800, 1200, 2000 };
		d.goldenDays = new MyButton[d.data.Length];
		for (int i = 0; i < d.data.Length; i++)
		{
			d.goldenDays[i] = Btn("day" + (i + 1), d.transform);
			Text("day" + (i + 1) + " bonus", d.goldenDays[i].transform, "" + d.data[i]);
			if (i > 0) Row(d.goldenDays[i - 1], d.goldenDays[i]);
		}
		return Filled(d, "mCtl");
	}

	static GameObject LevelUp()
	{
		LevelUpUIController l = Add<LevelUpUIController>("levelUp", null);
		// Path of the GoldenLight prefab registered above, which is a bare object.
		l.lightSource = "UI/GoldenLight";
		l.bt_Continue = Btn("bt_Continue", l.transform);
		return Filled(l, "endUI", "joyStick");
	}

	// Helpers --------------------------------------------------------------------------------------------

	static GameObject Filled(Component root, params string[] runtime)
	{
		// Fill runs first so that Unset can find and remove the placeholders it made. The root
		// object is what the prefab registration gets back.
		Host.Fill(root.gameObject);
		Unset(root, runtime);
		return root.gameObject;
	}

	// References the game sets at run time (a dialog's caller, a dialog opened later) are empty in the scene and
	// prefab files; the placeholders Fill gave them go again.
	static void Unset(Component c, params string[] fields)
	{
		// Each name must be a public instance field of c that holds a Component; a missing name or
		// a GameObject field throws.
		foreach (string f in fields)
		{
			FieldInfo fi = c.GetType().GetField(f);
			Component p = (Component)fi.GetValue(c);
			fi.SetValue(c, null);
			// Only an object named after the field is removed, and that is how Fill names the new
			// children it makes. An object Fill reused from the scene keeps existing and only
			// loses the reference.
			if (p == null || p.gameObject.name != f)
				continue;
			// The placeholder is deactivated and detached in every case, and it is destroyed only
			// outside asset building.
			p.gameObject.SetActive(false);
			p.transform.parent = null;
			if (!Engine.IsBuildingAsset)
				Object.Destroy(p.gameObject);
		}
	}

	static GameObject Obj(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the scene root.
		if (parent != null)
			go.transform.parent = parent;
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	static GameObject Anim(string name, Transform parent, string clip = null, float length = 0)
	{
		Animation a = Add<Animation>(name, parent);
		// A clip is added only when one is named, so Anim("line", s) gets an Animation with no
		// clip.
		if (clip != null)
			a.AddClip(clip, length);
		return a.gameObject;
	}

	static GUIText Text(string name, Transform parent, string text = "")
	{
		GUIText g = Add<GUIText>(name, parent);
		g.text = text;
		return g;
	}

	static T Btn<T>(string name, Transform parent) where T : MyButton
	{
		// Every button gets a GUITexture and a ButtonGroup whose four lists start as one shared
		// empty array, plus an empty btnTeature, so Fill creates nothing for either. The link
		// helpers below replace a list and never change it in place.
		GameObject go = Obj(name, parent);
		go.AddComponent<GUITexture>();
		T b = go.AddComponent<T>();
		ButtonGroup g = b.btnGroup = go.AddComponent<ButtonGroup>();
		g.btnListUp = g.btnListDown = g.btnListLeft = g.btnListRight = new MyButton[0];
		b.btnTeature = new GUITexture[0];
		return b;
	}

	static MyButton Btn(string name, Transform parent)
	{
		return Btn<MyButton>(name, parent);
	}

	// Gamepad neighbours: JoyStickCtlMenu moves to the first active button of a list.
	static void Up(MyButton b, params MyButton[] l) { b.btnGroup.btnListUp = l; }
	/// <summary>
	/// Each helper replaces that direction's whole list. A params call given an existing array
	/// stores that array itself.
	/// </summary>
	static void Down(MyButton b, params MyButton[] l) { b.btnGroup.btnListDown = l; }
	static void Left(MyButton b, params MyButton[] l) { b.btnGroup.btnListLeft = l; }
	static void Right(MyButton b, params MyButton[] l) { b.btnGroup.btnListRight = l; }

	static void Row(params MyButton[] row)
	{
		// Row(a, b, c) sets a's right to b, b's left to a, b's right to c and c's left to b. Other
		// directions are untouched, and earlier lists in these directions are replaced.
		for (int i = 1; i < row.Length; i++)
		{
			Right(row[i - 1], row[i]);
			Left(row[i], row[i - 1]);
		}
	}

	static void Col(params MyButton[] col)
	{
		// Same as Row but vertical: each button's down list becomes the next button, and the next
		// one's up list becomes it.
		for (int i = 1; i < col.Length; i++)
		{
			Down(col[i - 1], col[i]);
			Up(col[i], col[i - 1]);
		}
	}
}
