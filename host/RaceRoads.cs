using System.Collections.Generic;
using UnityEngine;

// Scene 2's roads (the RoadPool/<roadName> prefabs, ManageRoad with its road pool, RoadCondition's lanes,
// FollowTheRoad with the edge walls and the camera rig), standing in for the missing scene and prefab files.
// Every value here (lengths, widths, bends, collider sizes, times) is a plain made-up one.
static partial class RaceScene
{
	// a road runs 58 along +z (ManageRoad lays the first at z -58) and is 14 wide: four lanes, 3.5 each
	const float LEN = 58, WIDTH = 14;

	// subRoadPool[ROADSTYLE]: the road type of each subRoadArray, in the slot SubRoadPool.Recycle files it in
	static readonly ROADTYPE[][] pools = {
		new[] { ROADTYPE.STRAIT, ROADTYPE.LEFT },	// GRASS
		new[] { ROADTYPE.STRAIT },	// RIVER
		new[] { ROADTYPE.STRAIT, ROADTYPE.FOUR_TWO, ROADTYPE.TWO_FOUR, ROADTYPE.NARROW },	// COUNTRY
		new[] { ROADTYPE.STRAIT, ROADTYPE.CITYCROSS, ROADTYPE.DIVIDE, ROADTYPE.BRIDGEBEGIN, ROADTYPE.BRIDGE,
			ROADTYPE.BRIDGEEND, ROADTYPE.BRIDGE2, ROADTYPE.BRIDGE3 },	// CITY
		new[] { ROADTYPE.STRAIT, ROADTYPE.LEFT, ROADTYPE.RIGHT },	// BEACH
		new[] { ROADTYPE.STRAIT },	// TUNNEL
	};

	static string RoadName(int style, ROADTYPE type)
	{
		return (ROADSTYLE)style + "_" + type;
	}

	static void RegisterRoads()
	{
		for (int s = 0; s < pools.Length; s++)
			foreach (ROADTYPE t in pools[s])
			{
				ROADSTYLE style = (ROADSTYLE)s;
				ROADTYPE type = t;
				Engine.RegisterPrefab("RoadPool/" + RoadName(s, t), () => Road(style, type));
			}
	}

	// A road, heading +z from its origin: path points on its centre line (the lanes are AIMoveCtrl's offsets
	// from them), triggers at its start for the truck (ChangeRoadCol) and AI cars (LoadPathCol), at its end for
	// oncoming ones (LoadPathColReverse). LEFT and RIGHT swing 3 to that side and back. DIVIDE is twice as long
	// and forks at z 20: the left branch (three lanes) goes on straight, the right one (the outer lane) 16 aside;
	// a divider (a wall) on the lane 3/4 line runs from z 2 to the fork.
	static GameObject Road(ROADSTYLE style, ROADTYPE type)
	{
		GameObject go = new GameObject(RoadName((int)style, type));
		RoadInfo road = go.AddComponent<RoadInfo>();
		road.roadStyle = style;
		road.roadType = type;
		road.stone = Child("stone", go, Vector3.zero);
		road.dam = Child("dam", go, Vector3.zero);
		road.path = new List<GameObject>();
		Point(road.path, go, 0, 0, 0);
		float len = type == ROADTYPE.DIVIDE ? 2 * LEN : LEN;
		if (type == ROADTYPE.LEFT || type == ROADTYPE.RIGHT)
		{
			float side = type == ROADTYPE.LEFT ? -3 : 3;
			Bend(road.path, go, 0, 0, side, len / 2);
			Bend(road.path, go, side, len / 2, -side, len / 2);
		}
		else if (type == ROADTYPE.DIVIDE)
		{
			Point(road.path, go, 0, 20, 0);
			road.otherEndPos = Child("otherEndPos", go, new Vector3(16, 0, len));
			List<GameObject> left = new List<GameObject>(), right = new List<GameObject>();
			Point(left, go, 0, len, 0);
			Bend(right, go, 0, 20, 16, len - 20);
			Branch(go, road, left, true);
			Branch(go, road, right, false);
			Box("divider", go, new Vector3(3.5f, 0, 11), new Vector3(0.4f, 2, 18), false).layer = LayerMask.NameToLayer("Wall");
		}
		else
			Point(road.path, go, 0, len, 0);
		road.endPos = Child("endPos", go, new Vector3(0, 0, len));
		Trigger<ChangeRoadCol>(go, "ChangeRoadCol", 0, 0, WIDTH).curRoad = road;
		Load(go, road, "LoadPathCol", 0, 0, new List<GameObject>());
		if (type != ROADTYPE.DIVIDE)
			Load(go, road, "LoadPathColReverse", 0, len, new List<GameObject>());
		return go;
	}

	// a fork's branch: at z 10, the player's choice (ChooseRoadCol) from the divider to the branch's side and the
	// AI's (ChoosePathCol) over the branch's lanes; at the branch's end, oncoming AI cars load it and the common
	// part back (LoadPathColReverse)
	static void Branch(GameObject go, RoadInfo road, List<GameObject> branch, bool isLeft)
	{
		float x = isLeft ? -1.75f : 5.25f, width = isLeft ? 10.5f : 3.5f;
		ChooseRoadCol choose = Trigger<ChooseRoadCol>(go, "sky", isLeft ? -1.85f : 5.35f, 10, isLeft ? 10.3f : 3.3f);
		choose.isLeft = isLeft;
		choose.dividePathList = branch;
		Trigger<ChoosePathCol>(go, "Default", x, 10, width).dividePathList = new List<GameObject>(branch);
		List<GameObject> back = new List<GameObject>(road.path);
		back.AddRange(branch);
		back.Reverse();
		Vector3 end = back[0].transform.localPosition;
		Load(go, road, "LoadPathColReverse", end.x, end.z, back);
	}

	static void Load(GameObject go, RoadInfo road, string layer, float x, float z, List<GameObject> dividePath)
	{
		LoadPathCol load = Trigger<LoadPathCol>(go, layer, x, z, WIDTH);
		load.road = road;
		load.dividePath = dividePath;
	}

	static T Trigger<T>(GameObject road, string layer, float x, float z, float width) where T : Component
	{
		GameObject go = Box(typeof(T).Name, road, new Vector3(x, 0, z), new Vector3(width, 2, 4), true);
		go.layer = LayerMask.NameToLayer(layer);
		return go.AddComponent<T>();
	}

	static void Point(List<GameObject> path, GameObject road, float x, float z, float yaw)
	{
		GameObject p = Child("path" + path.Count, road, new Vector3(x, 0, z));
		p.transform.localRotation = Quaternion.Euler(0, yaw, 0);
		path.Add(p);
	}

	// two arcs from (x, z) heading +z to (x + side, z + length) heading +z again, through the middle point
	static void Bend(List<GameObject> path, GameObject road, float x, float z, float side, float length)
	{
		Point(path, road, x + side / 2, z + length / 2, 2 * (float)System.Math.Atan(side / length) * Mathf.Rad2Deg);
		Point(path, road, x + side, z + length, 0);
	}

	static void BuildRoads()
	{
		CtrlPlayerCar player = (CtrlPlayerCar)Object.FindObjectOfType(typeof(CtrlPlayerCar));
		GameObject root = new GameObject("ManageRoad");
		ManageRoad manage = root.AddComponent<ManageRoad>();
		manage.playerCar = player;
		manage.aiPool = (AIPool)Object.FindObjectOfType(typeof(AIPool));
		manage.gameController = (GameController)Object.FindObjectOfType(typeof(GameController));
		manage.switchTime = 0.5f;
		manage.tempRoad = Roads(root, "tempRoad");
		manage.divideLeftRoad = Roads(root, "divideLeftRoad");
		manage.divideRightRoad = Roads(root, "divideRightRoad");

		RoadPool pool = manage.roadPool = Child("RoadPool", root, Vector3.zero).AddComponent<RoadPool>();
		pool.tempRoad = manage.tempRoad;
		pool.subRoadPool = new List<SubRoadPool>();
		for (int s = 0; s < pools.Length; s++)
		{
			SubRoadPool sub = Child(((ROADSTYLE)s).ToString(), pool.gameObject, Vector3.zero).AddComponent<SubRoadPool>();
			sub.roadStyle = (ROADSTYLE)s;
			sub.subRoadArray = new List<SubRoadArray>();
			foreach (ROADTYPE t in pools[s])
			{
				SubRoadArray array = Child(RoadName(s, t), sub.gameObject, Vector3.zero).AddComponent<SubRoadArray>();
				array.roadName = RoadName(s, t);
				sub.subRoadArray.Add(array);
			}
			pool.subRoadPool.Add(sub);
		}

		RoadCondition condition = manage.roadCondition = Child("RoadCondition", root, Vector3.zero).AddComponent<RoadCondition>();
		condition.playerCar = player;
		condition.aiPool = manage.aiPool;
		condition.pathInfo = new List<PathInfo>();
		for (int i = 0; i < 4; i++)
		{
			PathInfo lane = Child("path" + i, condition.gameObject, Vector3.zero).AddComponent<PathInfo>();
			lane.aiCars = new List<AIMoveCtrl>();
			condition.pathInfo.Add(lane);
		}

		// the edge walls ride on the road's frame (ManageRoad narrows them on NARROW roads); AI cars pass through
		FollowTheRoad follow = manage.fRoad = Child("FollowTheRoad", root, Vector3.zero).AddComponent<FollowTheRoad>();
		manage.leftWall = Wall(follow.gameObject, "leftWall", -6.8f);
		manage.rightWall = Wall(follow.gameObject, "rightWall", 6.8f);
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("AICar"), LayerMask.NameToLayer("Wall"), true);
		// the camera sits behind and above the road's frame, or the car's on turns and forks
		follow.camFollowRoad = manage.camFollowRoad = Child("camFollowRoad", follow.gameObject, new Vector3(0, 3, -7));
		follow.camFollowCar = Child("camFollowCar", player.gameObject, new Vector3(0, 3, -7));
		follow.cam = manage.cam = Child("cam", follow.camFollowRoad, Vector3.zero);
		follow.cam.AddComponent<Camera>();
		follow.cmChange = follow.cam.AddComponent<CamSwitch>();
		follow.cmChange.enabled = false;
	}

	static tempRoadInfo Roads(GameObject root, string name)
	{
		tempRoadInfo roads = Child(name, root, Vector3.zero).AddComponent<tempRoadInfo>();
		roads.roadList = new List<RoadInfo>();
		return roads;
	}

	// ManageRoad sets the wall's position, the edge: the box lies outside it
	static GameObject Wall(GameObject follow, string name, float x)
	{
		GameObject wall = Box(name, follow, new Vector3(x, 0, 0), new Vector3(1, 2, 10), false);
		wall.GetComponent<BoxCollider>().center = new Vector3(Mathf.Sign(x) * 0.5f, 0, 0);
		wall.layer = LayerMask.NameToLayer("Wall");
		return wall;
	}
}
