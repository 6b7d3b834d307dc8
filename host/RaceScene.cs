/*
 * Builds the race scene in code. Register files scene 2's loader and a factory for each prefab
 * path: car bodies and shadows, wheels, one AI car per CARTYPE, the train and the roads. These are
 * the same paths Load later passes to Resources.Load. Load creates the root objects and wires the
 * player car, game controller, AI pool, placer and popups, then calls BuildRoads and BuildHud.
 * Only after those does it take the camera and road pool from the ManageRoad they made. Finally
 * every root goes through Host.Fill, and a few references are cleared after it.
 */
using System.Collections.Generic;
using UnityEngine;

// Scene 2, the race (its core: player car, AI pool and cars, spawner, levels, train, score popups, audio),
// standing in for the missing scene and prefab files. Every value here (sizes, lengths, speeds, times, names)
// is a plain made-up one. Roads are in RaceRoads.cs, the HUD in RaceHud.cs.
static partial class RaceScene
{
	/// <summary>
	/// Wheel prefabs are registered as Wheel0 through Wheel8.
	/// </summary>
	const int WHEELS = 9;
	// per CARTYPE (TAXI, PICA, SPORTSCAR, PINGWEICHE, MINIBUS, SUV, BUS, GOODSTRUCK, TRUCK, SECURICAR)
	static readonly CARSIZE[] sizes = { CARSIZE.SMALL, CARSIZE.SMALL, CARSIZE.SMALL, CARSIZE.MIDDLE, CARSIZE.MIDDLE,
		CARSIZE.MIDDLE, CARSIZE.BIG, CARSIZE.BIG, CARSIZE.BIG, CARSIZE.MIDDLE };
	/// <summary>
	/// Lengths are in the same CARTYPE order as sizes. Each one sets the AI car's subBody box
	/// depth, its side detectors' length and AICar.carLength; BUS, at index 6, gets 11.
	/// </summary>
	static readonly float[] lengths = { 4.4f, 4.8f, 4.4f, 6f, 5.5f, 4.8f, 11f, 9f, 10f, 5.5f };

	public static void Register()
	{
		Engine.RegisterScene(2, Load);
		foreach (string car in MenuScene.CarNames)
		{
			Engine.RegisterPrefab("preferbCar/" + car, () => Body(car));
			// The shadow prefab is a bare object carrying only an Animation and a MeshRenderer.
			Engine.RegisterPrefab("preferbCar/" + car + "Shadow", () => Blank(car + "Shadow", typeof(Animation), typeof(MeshRenderer)));
		}
		for (int i = 0; i < WHEELS; i++)
		{
			// The name is copied into a local inside the loop, so each registered lambda keeps its
			// own wheel name.
			string wheel = "Wheel" + i;
			Engine.RegisterPrefab("WheelPreferb/" + wheel, () => Blank(wheel, typeof(WheelObject), typeof(Animation)));
		}
		for (int t = 0; t < (int)CARTYPE.MAX_NUM; t++)
		{
			// The counter is copied into a local so each factory keeps its own type; capturing t
			// would hand every lambda the final value MAX_NUM.
			CARTYPE type = (CARTYPE)t;
			Engine.RegisterPrefab("AICar/" + type, () => AICarPrefab(type));
		}
		Engine.RegisterPrefab("Train", () => Blank("Train", typeof(MeshRenderer)));
		RegisterRoads();
	}

	static void Load()
	{
		// Root adds every top-level object it creates to this list, and Host.Fill runs over them
		// only once all wiring below is done.
		List<GameObject> roots = new List<GameObject>();
		Root<AudioController>("AudioController", roots);

		// the player car: root (CtrlPlayerCar) > subBody (physics, UpdateRoad) > bodyani (the body goes under it)
		CtrlPlayerCar pc = Root<CtrlPlayerCar>("PlayerCar", roots);
		// The player's body is a solid box of 1.6 by 1.4 by 4.2 on the PlayerCar layer, carrying a
		// gravity-free Rigidbody.
		GameObject sub = Box("subBody", pc.gameObject, Vector3.zero, new Vector3(1.6f, 1.4f, 4.2f), false);
		sub.layer = LayerMask.NameToLayer("PlayerCar");
		sub.AddComponent<Rigidbody>().useGravity = false;
		UpdateRoad ur = sub.AddComponent<UpdateRoad>();
		ur.sparksTime = 0.3f;
		Drive(pc, sub, ur);
		pc.bodyani = Child("bodyani", sub, Vector3.zero);
		pc.bodyani.AddComponent<Animation>();
		pc.rotateSelf = pc.bodyani.AddComponent<rotateCarSelf>();
		// Both look targets start 5 ahead of the car root, and GameController receives both of
		// them.
		pc.carCamLook = Child("carCamLook", pc.gameObject, new Vector3(0, 0, 5));
		pc.roadCamLook = Child("roadCamLook", pc.gameObject, new Vector3(0, 0, 5));
		// The overtake zones are triggers 3 wide and 6 long, centred 2.5 to each side and 1 behind
		// the root, so each covers z -4 to 2.
		OvertakeCount right = Box("overTakeRight", pc.gameObject, new Vector3(2.5f, 0, -1), new Vector3(3, 2, 6), true).AddComponent<OvertakeCount>();
		OvertakeCount left = Box("overTakeLeft", pc.gameObject, new Vector3(-2.5f, 0, -1), new Vector3(3, 2, 6), true).AddComponent<OvertakeCount>();

		GameController gc = Root<GameController>("GameController", roots);
		gc.playerCar = pc;
		gc.carCamLook = pc.carCamLook;
		gc.roadCamLook = pc.roadCamLook;
		gc.carName = new List<string>(MenuScene.CarNames);
		gc.wave = Child("wave", gc.gameObject, Vector3.zero).AddComponent<Wave>();
		gc.wave.wave = gc.wave.gameObject.AddComponent<MeshRenderer>();
		gc.wave.wave.sharedMaterial = new Material();
		gc.wave.speed = 0.1f;
		gc.gameObject.AddComponent<LevelController>();
		GameModeInfo info = gc.gameObject.AddComponent<GameModeInfo>();
		info.trainName = "Train";

		AIPool pool = Root<AIPool>("AIPool", roots);
		MovePlaceAI place = Root<MovePlaceAI>("MovePlaceAI", roots);
		// There is one lane flag for each of the four lanes, matching the four PathInfo objects
		// BuildRoads gives RoadCondition.
		place.DISTANCE = 90;
		place.FLASHTIME = 1;
		place.pathFlag = new List<bool> { false, false, false, false };

		// the overtake combo and coin popups
		GameUIAnimi ui = Root<GameUIAnimi>("GameUIAnimi", roots);
		ui.otcount = right;
		ui.otcountL = left;
		ui.COMBOTIME = 3;
		ui.overTakeRight = Popup("overTakeRight", ui.gameObject);
		ui.overTakeWord = ui.overTakeRight.AddComponent<GUIText>();
		ui.overTakeLeft = Popup("overTakeLeft", ui.gameObject);
		ui.overTakeWordL = ui.overTakeLeft.AddComponent<GUIText>();
		ui.eatMoneyUI = Popup("eatMoneyUI", ui.gameObject);
		// Four crash coin popups are made; like every Popup, they start inactive.
		ui.crashMoneys = new GameObject[4];
		for (int i = 0; i < 4; i++)
			ui.crashMoneys[i] = Popup("crashMoney" + i, ui.gameObject);

		// BuildRoads locates the player car, AIPool and GameController with FindObjectOfType, so
		// it must run after they exist.
		BuildRoads();
		BuildHud();

		// ManageRoad is found again by type, since BuildRoads returns nothing; its cam is the
		// camera BuildRoads hung under camFollowRoad.
		ManageRoad road = (ManageRoad)Object.FindObjectOfType(typeof(ManageRoad));
		GameObject cam = road.cam;
		cam.AddComponent<Animation>();	// "crashShake"
		// UpdateRoad, GameController and GameUIAnimi all share this one camera object.
		ur.mainCam = gc.gameCam = ui.playerCam = cam;
		info.tempRoad = place.tempRoad = road.tempRoad;
		// Sub-pools are added in the order of the pools table, so index 2 is the COUNTRY sub-pool.
		info.subRoadPool = road.roadPool.subRoadPool[2];
		// Each AIArray gets one instance of its registered AICar prefab. The instance is
		// deactivated and parented under the array as the template for that type.
		for (int t = 0; t < (int)CARTYPE.MAX_NUM; t++)
		{
			AIArray array = Child("AIArray" + t, pool.gameObject, Vector3.zero).AddComponent<AIArray>();
			array.prefabAICar = (GameObject)Object.Instantiate(Resources.Load("AICar/" + (CARTYPE)t));
			array.prefabAICar.SetActiveRecursively(false);
			array.prefabAICar.transform.parent = array.transform;
			AICar car = array.prefabAICar.GetComponent<AICar>();
			// Among the AICarPrefab cars, only the truck sets lvCar, so only its UpdateRoad is
			// handed the camera.
			if (car.lvCar != null)
				car.lvCar.truckUpdateRoad.mainCam = cam;
			pool.aiArrayList.Add(array);
		}

		foreach (GameObject go in roots)
			Host.Fill(go);
		// references the scene leaves empty until the race sets them
		pc.truck = null;
		ur.crashAICar = null;
		info.train = null;
	}

	// An AI car: root (AIMoveCtrl, AICar, lane change, car-ahead check, indicators) > subBody (physics, Crash,
	// LoadPath), side detectors, lights; the securicar carries the bag, the truck its ride (LoadTruck, LeaveCar).
	static GameObject AICarPrefab(CARTYPE type)
	{
		int t = (int)type;
		GameObject root = new GameObject(type.ToString());
		AIMoveCtrl m = root.AddComponent<AIMoveCtrl>();
		AICar a = root.AddComponent<AICar>();
		AIChangePathNew ch = root.AddComponent<AIChangePathNew>();
		ForwardDefectNew fd = root.AddComponent<ForwardDefectNew>();
		FlashLight fl = root.AddComponent<FlashLight>();
		root.AddComponent<Animation>();
		// The body box depth is this type's length; a TRUCK (index 8) gets 10. FreezeAll stops
		// physics moving it, so motion comes from the scripts.
		GameObject sub = Box("subBody", root, Vector3.zero, new Vector3(1.8f, 1.5f, lengths[t]), false);
		sub.layer = LayerMask.NameToLayer("AICar");
		Rigidbody rb = sub.AddComponent<Rigidbody>();
		rb.useGravity = false;
		rb.constraints = RigidbodyConstraints.FreezeAll;
		sub.AddComponent<Animation>();
		sub.AddComponent<Crash>().carRoot = m;
		LoadPath lp = sub.AddComponent<LoadPath>();
		lp.ai = m;
		m.aiCar = a;
		m.subBody = sub;
		m.forwardDefect = m.otherCollider = fd;
		// The forward detector and otherCollider are the same ForwardDefectNew.
		m.aiChangeNew = ch;
		// AIMoveCtrl and AIChangePathNew share each side detector.
		m.leftDefect = ch.leftDefect = Side(root, sub, a, ch, true, lengths[t]);
		m.rightDefect = ch.rightDefect = Side(root, sub, a, ch, false, lengths[t]);
		a.car = m;
		a.carType = type;
		a.carSize = sizes[t];
		a.carLength = lengths[t];
		a.changeRoadSpeed = 3;
		a.directionForward = true;
		a.flashLight = ch.flashLight = fl;
		fl.flashTime = 1;
		fl.oneFlashTime = 0.2f;
		// The lamps start with their renderer disabled. The red light's renderer is shared by the
		// lane changer and the forward detector, and the yellow ones go to FlashLight.
		a.redLight = Lamp("redLight", root);
		ch.redLight = fd.redLight = a.redLight.renderer;
		a.L_YellowLight = Lamp("L_YellowLight", root);
		a.R_YellowLight = Lamp("R_YellowLight", root);
		fl.flashLeftLight = a.L_YellowLight.renderer;
		fl.flashRightLight = a.R_YellowLight.renderer;
		ch.aiMoveCtrl = m;
		ch.aiCar = a;
		ch.startDistance = 60;
		fd.ai = m;
		if (type == CARTYPE.SECURICAR)
		{
			a.money = Box("money", sub, Vector3.zero, new Vector3(1.5f, 4, 1.5f), true).AddComponent<DropMoney>();
			// Lowering the centre by 1.5 makes the 4-high bag trigger span y -3.5 to 0.5 around
			// the body.
			a.money.GetComponent<BoxCollider>().center = new Vector3(0, -1.5f, 0);
			a.money.securiCar = lp;
			a.money.transformParent = sub;
		}
		if (type == CARTYPE.TRUCK)
		{
			// The truck carries its own UpdateRoad and CtrlPlayerCar, both disabled and marked
			// isTruck. Drive gives it the same speed settings as the player.
			UpdateRoad ur = sub.AddComponent<UpdateRoad>();
			ur.enabled = false;
			CtrlPlayerCar tc = root.AddComponent<CtrlPlayerCar>();
			tc.enabled = false;
			tc.isTruck = true;
			Drive(tc, sub, ur);
			// The load trigger sits 7.5 behind the truck root, and the loadPoint at z -9.14 is
			// shared by LoadTruck and AICar.
			LoadTruck lt = Box("loadTruck", root, new Vector3(0, 0, -7.5f), new Vector3(2, 2, 3), true).AddComponent<LoadTruck>();
			lt.loadPoint = a.loadPoint = Child("loadPoint", root, new Vector3(0, 0.15f, -9.143211f));
			lt.truck = root;
			lt.truckMove = m;
			lt.truckCtrl = tc;
			lt.fDefect = fd;
			lt.upRoad = ur;
			lt.state = -1;
			LeaveCar lv = root.AddComponent<LeaveCar>();
			lv.ldTruck = a.loadTruck = lt;
			lv.truck = root;
			lv.truckCtrl = tc;
			lv.truckMove = m;
			lv.truckUpdateRoad = ur;
			lv.SUPERTIME = 6;
			// LeaveCar links back to LoadTruck, and both UpdateRoad and AICar reach it through
			// lvCar.
			ur.lvCar = a.lvCar = lv;
		}
		return root;
	}

	static LeftDefect Side(GameObject root, GameObject sub, AICar a, AIChangePathNew ch, bool isLeft, float length)
	{
		// Each side detector is a trigger 3 wide and as long as the car, centred 3.5 aside, so it
		// covers x 2 to 5 from the root on that side.
		LeftDefect d = Box(isLeft ? "leftDefect" : "rightDefect", root, new Vector3(isLeft ? -3.5f : 3.5f, 0, 0), new Vector3(3, 2, length), true).AddComponent<LeftDefect>();
		d.left = isLeft;
		d.self = sub;
		d.aiCar = a;
		d.aiChange = ch;
		return d;
	}

	// what the player car and the truck share as CtrlPlayerCar
	static void Drive(CtrlPlayerCar c, GameObject sub, UpdateRoad ur)
	{
		c.subBody = sub;
		c.upRoad = ur;
		ur.player = c;
		// The curve falls linearly from 1 at time 0 to 0 at time 1.
		c.curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		c.speedTarPercent = c.curSpeedPercent = 1;
		c.maxSpeed = 70;
		c.maxAccelerate = 10;
		c.bakingrate = 10;
	}

	static GameObject Body(string name)
	{
		GameObject go = Blank(name, typeof(PlayerCarInfo), typeof(Animation));
		PlayerCarInfo pci = go.GetComponent<PlayerCarInfo>();
		pci.FLWheelPos = new Vector3(-0.8f, 0.3f, 1.3f);
		pci.FRWheelPos = new Vector3(0.8f, 0.3f, 1.3f);
		pci.BLWheelPos = new Vector3(-0.8f, 0.3f, -1.3f);
		pci.BRWheelPos = new Vector3(0.8f, 0.3f, -1.3f);
		return go;
	}

	/// <summary>
	/// Prefab bodies go through Host.Fill as soon as they are built, unlike Root objects, which
	/// wait until the end of Load.
	/// </summary>
	static GameObject Blank(string name, params System.Type[] types)
	{
		GameObject go = new GameObject(name);
		foreach (System.Type t in types)
			go.AddComponent(t);
		Host.Fill(go);
		return go;
	}

	static T Root<T>(string name, List<GameObject> roots) where T : Component
	{
		GameObject go = new GameObject(name);
		roots.Add(go);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The parent is set before localPosition, so pos is measured in the parent's frame.
	/// </summary>
	static GameObject Child(string name, GameObject parent, Vector3 pos)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = pos;
		return go;
	}

	static GameObject Box(string name, GameObject parent, Vector3 pos, Vector3 size, bool trigger)
	{
		GameObject go = Child(name, parent, pos);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	static GameObject Lamp(string name, GameObject parent)
	{
		GameObject go = Child(name, parent, Vector3.zero);
		go.AddComponent<MeshRenderer>().enabled = false;
		return go;
	}

	static GameObject Popup(string name, GameObject parent)
	{
		GameObject go = Child(name, parent, Vector3.zero);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<Animation>();
		go.SetActiveRecursively(false);
		return go;
	}
}
