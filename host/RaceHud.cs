// Scene 2's HUD, standing in for the missing race scene file: ButtonController on the game UI root with
// its pause menu, repair countdown, end screen and TV tutorial. Every value here (texts,
// positions, focus neighbours, clip lengths, the repair price, the camera views) is a plain made-up one.
using UnityEngine;

static partial class RaceScene
{
	/// <summary>
	/// Builds the race HUD as separate roots: joystick, gameUI, blackPix, pause, repair, tutorial,
	/// the end template and its spare, and the heart black screen. It wires ButtonController and
	/// EndUIController to them. Fill runs on every root only after all wiring is done, and joystick
	/// focus is cleared last.
	/// </summary>
	static void BuildHud()
	{
		JoyStickCtlMenu joy = new GameObject("JoyStick").AddComponent<JoyStickCtlMenu>();

		GameObject ui = new GameObject("gameUI");
		ButtonController bc = ui.AddComponent<ButtonController>();
		// ButtonController and, further down, EndUIController share this one JoyStickCtlMenu.
		bc.joyStick = joy;
		bc.level = HudText(ui, "level", "1");
		bc.scoreVal = HudText(ui, "score", "0");
		bc.speedVal = HudText(ui, "speed", "0");
		bc.distanceVal = HudText(ui, "distance", "0");
		bc.bt_Pause = HudBtn(ui, "bt_Pause", "II", 0.95f, 0.9f);
		bc.steerBtns = HudObj(ui, "steerBtns", true);
		HudObj(bc.steerBtns, "bt_Left", true).AddComponent<GUITexture>();
		HudObj(bc.steerBtns, "bt_Right", true).AddComponent<GUITexture>();
		bc.viewPos = new Vector3[] { new Vector3(0, 1.8f, -4.5f), new Vector3(0, 3, -7) };
		bc.blackPix = HudObj(null, "blackPix", false);
		bc.blackPix.AddComponent<GUITexture>();

		// The pause, repair, tutorial and end roots start inactive, so Host.Screen prints none of
		// their texts until the game activates them.
		bc.pauseSence = HudObj(null, "pauseSence", false);
		bc.pauseSence.AddComponent<Animation>().AddClip("pauseEnter", 0.5f);
		HudText(bc.pauseSence, "pause", "Paused");
		bc.bt_Resume = HudBtn(bc.pauseSence, "bt_Resume", "Resume", 0.5f, 0.6f);
		bc.bt_Options = HudBtn(bc.pauseSence, "bt_Options", "Options", 0.5f, 0.45f);
		// Options sits below Resume; each is the other's only vertical neighbour.
		HudLink(bc.bt_Resume, bc.bt_Options, true);

		bc.repaireSence = HudObj(null, "repaireSence", false);
		// The price is set before the label is built, so the text reads "Repair and drive on:
		// 500".
		bc.repairePrice = 500;
		HudText(bc.repaireSence, "repaire", "Repair and drive on: " + bc.repairePrice);
		bc.nums = HudObj(bc.repaireSence, "nums", true);
		bc.nums.AddComponent<Animation>().AddClip("countNum", 5f);
		bc.bt_Repaire = HudBtn(bc.repaireSence, "bt_Repaire", "Repair", 0.5f, 0.4f);

		// Each tutorial step is a text with its own OK button under it, so a step's button shows
		// only while that step's text is active.
		GameObject course = HudObj(null, "TVCourse", false);
		TVCouseController tv = course.AddComponent<TVCouseController>();
		tv.btCtl = bc;
		tv.middleObj = HudText(course, "middleObj", "Steer: push the stick left or right").gameObject;
		tv.rightObj = HudText(course, "rightObj", "Speed up: hold RightAlt").gameObject;
		tv.leftObj = HudText(course, "leftObj", "Brake: hold LeftAlt").gameObject;
		tv.viewObj = HudText(course, "viewObj", "Change the view: RB").gameObject;
		tv.crashObj = HudText(course, "crashObj", "Do not hit cars from behind or head on: A").gameObject;
		tv.truckObj = HudText(course, "truckObj", "A truck carries you to ram cars: A").gameObject;
		tv.bt_check = HudBtn(tv.middleObj, "bt_check", "OK", 0.5f, 0.3f);
		tv.bt_checkRight = HudBtn(tv.rightObj, "bt_checkRight", "OK", 0.5f, 0.3f);
		tv.bt_checkLeft = HudBtn(tv.leftObj, "bt_checkLeft", "OK", 0.5f, 0.3f);
		tv.bt_checkView = HudBtn(tv.viewObj, "bt_checkView", "OK", 0.5f, 0.3f);
		tv.bt_crashOk = HudBtn(tv.crashObj, "bt_crashOk", "OK", 0.5f, 0.3f);
		tv.bt_truckOk = HudBtn(tv.truckObj, "bt_truckOk", "OK", 0.5f, 0.3f);
		bc.tvCouseCtl = tv;

		// the end screen is copied from this template at every game over and removes itself
		GameObject spare = HudObj(null, "endUISpare", false);
		// The template stays inactive. e.endUI points at it, and bc.endUIPreferb points at the
		// same object.
		GameObject end = HudObj(null, "EndUI", false);
		EndUIController e = end.AddComponent<EndUIController>();
		e.btController = bc;
		e.gameUI = ui;
		e.joySitck = joy;
		e.endUI = end;
		e.lvUpSource = "UI/LevelUp";
		e.hartSource = "UI/BuyHartSence";
		// Both dialog controllers live on the single inactive spare object, rather than being
		// built from the UI/LevelUp and UI/BuyHartSence paths set above.
		e.lvUpCtl = spare.AddComponent<LevelUpUIController>();
		e.hartController = spare.AddComponent<BuyHartController>();
		e.blackPix_hart = HudObj(null, "blackPix_hart", false);
		e.blackPix_hart.AddComponent<GUITexture>();
		e.newRecord = HudText(end, "newRecord", "New record!").gameObject;
		e.newRecord.AddComponent<Animation>().AddClip("newRecord", 1f);
		e.newRecord.SetActive(false);
		e.looseHart = HudObj(end, "looseHart", false);
		e.looseHart.AddComponent<Animation>().AddClip("looseHart", 1f);
		e.expLine = HudObj(end, "expLine", true).AddComponent<GUITexture>();
		// Both bars start at zero width and 20 px high.
		e.expLine.pixelInset = new Rect(0, 0, 0, 20);
		e.getExpLine = HudObj(end, "getExpLine", true).AddComponent<GUITexture>();
		e.getExpLine.pixelInset = new Rect(0, 0, 0, 20);
		e.moneyUI = HudObj(end, "money", true).AddComponent<MoneyUIController>();
		e.moneyUI.moneyVal = HudText(e.moneyUI.gameObject, "moneyVal", "");
		HartUIController hart = HudObj(end, "hartUI", true).AddComponent<HartUIController>();
		// Five hearts, each printing "<3" and holding a 0.5 second "looseHartAnimi" clip.
		hart.harts = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			hart.harts[i] = HudText(hart.gameObject, "hart" + (i + 1), "<3").gameObject;
			hart.harts[i].AddComponent<GUITexture>();
			hart.harts[i].AddComponent<Animation>().AddClip("looseHartAnimi", 0.5f);
		}
		hart.hartCountObj = HudObj(hart.gameObject, "hartCount", true);
		hart.hartMin = HudText(hart.hartCountObj, "hartMin", "");
		hart.hartSec = HudText(hart.hartCountObj, "hartSec", "");
		e.hartUI = hart;
		e.bt_endMain = HudBtn(end, "bt_endMain", "Map", 0.3f, 0.1f);
		e.bt_Garage = HudBtn(end, "bt_Garage", "Garage", 0.5f, 0.1f);
		e.bt_Restart = HudBtn(end, "bt_Restart", "Restart", 0.7f, 0.1f);
		e.bt_addHart = HudBtn(end, "bt_addHart", "+Heart", 0.4f, 0.9f);
		e.bt_addMoney = HudBtn(end, "bt_addMoney", "+Coins", 0.6f, 0.9f);
		// Map, Garage and Restart form the bottom row, and +Heart and +Coins the top. Down from
		// +Heart goes to Garage and up from Garage to +Heart. Map and Restart go up to the top
		// button nearest them, and +Coins goes down to Restart.
		HudLink(e.bt_endMain, e.bt_Garage, false);
		HudLink(e.bt_Garage, e.bt_Restart, false);
		HudLink(e.bt_addHart, e.bt_addMoney, false);
		HudLink(e.bt_addHart, e.bt_Garage, true);
		e.bt_endMain.btnGroup.btnListUp = new MyButton[] { e.bt_addHart };
		e.bt_Restart.btnGroup.btnListUp = new MyButton[] { e.bt_addMoney };
		e.bt_addMoney.btnGroup.btnListDown = new MyButton[] { e.bt_Restart };
		bc.endUIPreferb = end;

		// Every root is filled, inactive ones included. A null field of a game type gets the
		// object of that type already in the scene, such as joy or bc, before any new child is
		// made.
		foreach (GameObject root in new GameObject[] { joy.gameObject, ui, bc.blackPix, bc.pauseSence, bc.repaireSence, course, spare, end, e.blackPix_hart })
			Host.Fill(root);
		// Fill may have given the joystick's focus fields existing buttons. Clearing both makes
		// the printed screen start with "focus: -".
		joy.curBtn = joy.preBtn = null;
	}

	static GameObject HudObj(GameObject parent, string name, bool active)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		// An active child of an inactive parent is still inactive in hierarchy, so it does not
		// print.
		go.SetActive(active);
		return go;
	}

	static GUIText HudText(GameObject parent, string name, string text)
	{
		GUIText t = HudObj(parent, name, true).AddComponent<GUIText>();
		t.text = text;
		return t;
	}

	// A button at a viewport point, labelled for the printed screen, with its own focus neighbours.
	static MyButton HudBtn(GameObject parent, string name, string label, float x, float y)
	{
		GameObject go = HudObj(parent, name, true);
		// The position is a viewport point, and the inset is a 100 by 40 px box centred on it. At
		// 800 × 480, (0.5, 0.4) centres on (400, 192), so a click between x 350 and 450 and y 172
		// and 212 lands on the button.
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<GUITexture>().pixelInset = new Rect(-50, -20, 100, 40);
		// Host.Screen prints the label, e.g. "bt_Resume: Resume".
		go.AddComponent<GUIText>().text = label;
		ButtonGroup g = go.AddComponent<ButtonGroup>();
		g.btnListUp = g.btnListDown = g.btnListLeft = g.btnListRight = new MyButton[0];
		MyButton b = go.AddComponent<MyButton>();
		// The ButtonGroup is added before the MyButton and then assigned to it. Its empty lists
		// give Fill nothing to create.
		b.btnGroup = g;
		b.btnTeature = new GUITexture[0];
		return b;
	}

	// b below a (down) or right of a
	static void HudLink(MyButton a, MyButton b, bool down)
	{
		// Each call replaces the lists on both sides, so each button gets one neighbour per linked
		// direction. A later link in the same direction overwrites an earlier one.
		if (down)
		{
			a.btnGroup.btnListDown = new MyButton[] { b };
			b.btnGroup.btnListUp = new MyButton[] { a };
		}
		else
		{
			a.btnGroup.btnListRight = new MyButton[] { b };
			b.btnGroup.btnListLeft = new MyButton[] { a };
		}
	}
}
