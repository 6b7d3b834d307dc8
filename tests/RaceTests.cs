using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The race core through the host: setup, driving, traffic, difficulty, score and overtakes, the securicar's bag,
// the truck ride and the train. W, A, S, D are held as `hold` holds them.
public class RaceTests
{
	static CtrlPlayerCar car => GlobalInf.playerCar;

	static T Find<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

	static AICar[] Cars => UnityEngine.Object.FindObjectsOfType(typeof(AICar)).Cast<AICar>().ToArray();

	// Into a race as the level map starts one (through the loader), with what the garage would have set.
	static void Race(SENCE_STYLE style = SENCE_STYLE.HIGHWAY, GAMEMODE mode = GAMEMODE.ONE_WAY, Action garage = null)
	{
		Harness.Race(() => {
			GlobalInf.sence_Style = style;
			GlobalInf.game_Mode = mode;
			GlobalInf.accSpeed = 10;
			garage?.Invoke();
		});
		Harness.Run("wait 1");
	}

	// Holds W until the condition holds; false if it does not within the time.
	static bool Drive(Func<bool> until, float seconds)
	{
		Input.SetKey(KeyCode.W, true);
		bool done = until();
		for (int i = 0; i < seconds * 30 && !done; i++)
		{
			Engine.Step();
			done = until();
		}
		Input.SetKey(KeyCode.W, false);
		return done;
	}

	// Side offset from the road's centre line, and heading off the road's.
	static float Side(Vector3 p) => GlobalInf.flRoad.transform.InverseTransformPoint(p).x;
	static float Yaw => (car.transform.eulerAngles.y - GlobalInf.flRoad.transform.eulerAngles.y + 540) % 360 - 180;

	// Drives onto the side offset of p with W held, tapping D or A as a player would (yaw kept under 12).
	static void SteerTo(Func<Vector3> p)
	{
		Input.SetKey(KeyCode.W, true);
		for (int i = 0; i < 90; i++)
		{
			float dx = Side(p()) - Side(car.transform.position);
			if (Math.Abs(dx) < 0.3f && Math.Abs(Yaw) < 3)
				break;
			Input.SetKey(KeyCode.D, dx > 0.3f && Yaw < 12);
			Input.SetKey(KeyCode.A, dx < -0.3f && Yaw > -12);
			Engine.Step();
		}
		Input.SetKey(KeyCode.D, false);
		Input.SetKey(KeyCode.A, false);
		Input.SetKey(KeyCode.W, false);
	}

	[Fact]
	public void RaceSetupBuildsTheChosenCarAndTheStagesRoad()
	{
		Race(SENCE_STYLE.COUNTRY, GAMEMODE.ONE_WAY, () =>
		{
			GlobalInf.carIndex = 2;
			GlobalInf.wheelIndex = 3;
			GlobalInf.mainColor = new Color(1, 0, 0);
			GlobalInf.speedVal = 100;
			GlobalInf.shiftVal = 60;
			GlobalInf.brakeVal = 40;
		});
		Assert.Equal(MenuScene.CarNames[2] + "(Clone)", car.upRoad.carBody.name);
		Assert.Same(car.bodyani.transform, car.upRoad.carBody.transform.parent);
		Assert.Equal(new Color(1, 0, 0), car.upRoad.carBody.GetComponent<PlayerCarInfo>().color.material.color);
		Assert.Equal("Wheel3(Clone)", car.upRoad.wheels.name);
		Assert.Equal(4, car.wheel.Count);
		Assert.Equal(86.8f, car.maxSpeed, 1);
		Assert.Equal(3.75f, car.rotateSensitive, 3);
		Assert.Equal(5f, car.bakingrate, 3);
		AIPool pool = Find<AIPool>();
		Assert.Equal(8 * 4 + 2 + 2, pool.aiArrayList.Sum(a => a.aiList.Count) + Cars.Length);	// pooled or out on the road
		Assert.True(Find<ManageRoad>().tempRoad.roadList.All(r => r.roadStyle == ROADSTYLE.COUNTRY));
	}

	[Fact]
	public void WAcceleratesSBrakesADSteerAndTheEdgeHoldsTheCar()
	{
		Race();
		float z = car.transform.position.z;
		Harness.Run("hold W 2");
		Assert.InRange(car.speed, 20f, 30f);
		Assert.True(car.transform.position.z > z + 30);
		Assert.Equal(car.speed / car.maxSpeed * 1.5f + 0.5f, AudioController.adCtl.effect_NormalDrive2.pitch, 2);
		float speed = car.speed;
		Harness.Run("hold S 0.3");
		Assert.True(car.speed < speed - 12);
		Harness.Run("hold D 0.3", "wait 1");
		Assert.True(Side(car.transform.position) > 0.3f);
		Assert.Equal(0f, Yaw, 0);	// eased back to the road's heading

		// run at the right edge: held there, turned back along the road, not crashed
		SteerTo(() => GlobalInf.flRoad.transform.TransformPoint(new Vector3(8, 0, 0)));
		Assert.True(car.rightLimit);
		Harness.Run("hold W 1");
		Assert.False(GlobalInf.isCrash);
		Assert.InRange(Side(car.transform.position), 5.5f, 6.8f);
		Assert.Equal(0f, Yaw, 0);
	}

	[Fact]
	public void TrafficSpawnsAheadFollowsLanesChangesLanesAndIsRecycled()
	{
		Race();
		var seen = new System.Collections.Generic.Dictionary<AICar, int>();
		bool changed = false, recycled = false;
		float[] lanes = { -5.25f, -1.75f, 1.75f, 5.25f };
		Drive(() =>
		{
			foreach (AICar a in seen.Keys.Where(a => !a.gameObject.activeSelf).ToList())
			{
				recycled |= Find<AIPool>().aiArrayList[(int)a.carType].aiList.Contains(a.car);
				seen.Remove(a);
			}
			foreach (AICar a in Cars)
			{
				if (!seen.ContainsKey(a))
				{
					Assert.InRange(a.transform.position.z - car.transform.position.z, 80f, 95f);
					seen[a] = a.pathNum;
				}
				changed |= seen[a] != a.pathNum;
				Transform from = a.car.prePath != null ? a.car.prePath.transform : null;
				if (!a.car.changing && from != null && a.car.pathList.Count > 0 && from.forward == a.car.pathList[0].transform.forward)
					Assert.InRange(from.InverseTransformPoint(a.transform.position).x - lanes[a.pathNum], -0.2f, 0.2f);
			}
			return changed && recycled;
		}, 10);
		Assert.True(changed);
		Assert.True(recycled);

		// past a turn the road heads along x: a car off its lane moves across the road onto it
		AIMoveCtrl m = Find<AIPool>().GetAICar(CARTYPE.TAXI);
		GameObject from = new GameObject("from"), to = new GameObject("to");
		from.transform.position = car.transform.position + new Vector3(0, 10, 60);
		from.transform.eulerAngles = to.transform.eulerAngles = new Vector3(0, 90, 0);
		to.transform.position = from.transform.position + new Vector3(500, 0, 0);
		m.aiCar.pathNum = 2;
		m.aiCar.speed = 5;
		m.transform.position = from.transform.position;
		m.prePath = from;
		m.pathList.Add(to);
		m.changing = true;
		Harness.Run("wait 1");
		Assert.False(m.changing);
		Assert.InRange(from.transform.InverseTransformPoint(m.transform.position).x - lanes[2], -0.2f, 0.2f);
	}

	[Fact]
	public void AnAICarBrakesBehindASlowerOne()
	{
		Race();
		AIPool pool = Find<AIPool>();
		RoadInfo road = Find<ManageRoad>().tempRoad.roadList[2];
		Func<float, float, AIMoveCtrl> place = (dz, speed) =>
		{
			// as MovePlaceAI puts a car on lane 2
			AIMoveCtrl m = pool.GetAICar(CARTYPE.TAXI);
			m.aiCar.pathNum = 2;
			m.aiCar.speed = speed;
			m.transform.position = road.path[0].transform.position + new Vector3(1.75f, 0, dz);
			m.curRoad = road;
			m.prePath = road.path[0];
			m.pathList.AddRange(road.path);
			Find<RoadCondition>().AddCar(2, m);
			return m;
		};
		AIMoveCtrl slow = place(20, 5), fast = place(5, 20);
		Harness.Run("wait 1");
		Assert.True(fast.aiCar.speed < 10);
		Assert.Equal(5, slow.aiCar.speed, 0);
		Assert.True(slow.transform.position.z - fast.transform.position.z > slow.aiCar.carLength);
	}

	[Fact]
	public void DifficultyStepsUpWithDistanceOneStepAFrameToSeven()
	{
		Race();
		LevelController.sumDistance = 790;
		Harness.Run("hold W 1");
		Assert.Equal(1, LevelController.levelN);
		Assert.Equal(1, LevelController.levelNum);
		LevelController.sumDistance = 25000;
		Engine.Step();
		Assert.Equal(2, LevelController.levelN);
		Harness.Run("wait 1");
		Assert.Equal(7, LevelController.levelN);
		Assert.Equal(4, LevelController.levelNum);	// the spawner's tables stop at level 4
	}

	[Fact]
	public void OvertakesAtSpeedCountAndBuildACombo()
	{
		Race();
		Assert.True(Drive(() => LevelController.overTake == 1, 15));
		Assert.True(car.speed >= 28.8f);
		Assert.Equal("100", GlobalInf.guiAnimi.overTakeWord.text + GlobalInf.guiAnimi.overTakeWordL.text);
		float score = LevelController.score;
		Assert.True(Drive(() => LevelController.overTake == 2, 3));
		Assert.Equal(200, GlobalInf.guiAnimi.overTakeVal);	// within COMBOTIME: 100 more than the last
		Assert.True(LevelController.score - score >= 200);
		Harness.Run("hold S 1", "wait 3");	// too slow to overtake: the combo runs out
		Assert.Equal(0, GlobalInf.guiAnimi.overTakeVal);
	}

	[Fact]
	public void TwoWayDoublesTheScoreForSpeed()
	{
		Race(SENCE_STYLE.HIGHWAY, GAMEMODE.TWO_WAY);
		SteerTo(() => GlobalInf.flRoad.transform.position);	// off the lane's cars, onto the centre line
		Func<float> rate = () =>
		{
			float score = LevelController.score, distance = LevelController.sumDistance;
			Engine.Step();
			return (LevelController.score - score) / (LevelController.sumDistance - distance);
		};
		Assert.True(Drive(() => car.speed >= 16.7f, 5));
		Input.SetKey(KeyCode.W, true);
		Assert.Equal(2f, rate(), 2);
		Assert.True(Drive(() => car.speed >= 33.4f, 5));
		Input.SetKey(KeyCode.W, true);
		Assert.Equal(4f, rate(), 2);
		Input.SetKey(KeyCode.W, false);
	}

	[Fact]
	public void TheSecuricarDropsABagThatCounts()
	{
		Race();
		LevelController.sumDistance = 1350;	// past 600 of a new 700: the next car placed is a securicar
		AICar sec = null;
		Assert.True(Drive(() => (sec = Cars.FirstOrDefault(a => a.carType == CARTYPE.SECURICAR)) != null, 3));
		Assert.True(Drive(() => sec.money.state == 2, 10));	// dropped within 40 of the player
		Assert.Null(sec.money.transform.parent);
		SteerTo(() => sec.money.transform.position);
		Assert.True(Drive(() => LevelController.dollorPurse == 1, 2));
		Assert.False(sec.money.gameObject.activeSelf);
	}

	[Fact]
	public void TheTruckCarriesThePlayerRamsCarsAndLetsGo()
	{
		Race();
		LevelController.sumDistance = 2950;	// past 1400 of a new 1500: the next middle-lane car is a truck
		AICar truck = null;
		Assert.True(Drive(() => (truck = Cars.FirstOrDefault(a => a.carType == CARTYPE.TRUCK)) != null, 3));
		Assert.True(Drive(() => truck.transform.position.z - car.transform.position.z < 30, 10));
		SteerTo(() => truck.transform.position);
		Assert.True(Drive(() => car.inTheTruck, 3));
		Assert.Same(truck.loadPoint.transform, car.transform.parent);
		Assert.True(truck.lvCar.truckCtrl.enabled);
		Assert.False(car.enabled);
		Assert.True(Drive(() => !car.inTheTruck, 8));
		Assert.True(LevelController.crashNum > 0);
		Assert.True(car.enabled);
		Assert.Null(car.transform.parent);
		Assert.False(GlobalInf.isCrash);
		Engine.Step();	// the explosion has played: the truck goes back to the pool and the player lets it go
		Assert.Null(car.truck);
		Assert.False(truck.gameObject.activeSelf);
	}

	[Fact]
	public void ATrainRunsBesideANarrowCountryRoadAndGoes()
	{
		Race(SENCE_STYLE.COUNTRY);
		Assert.True(Drive(() => GameControl.hasATrain, 40));
		Assert.Equal(ROADTYPE.NARROW, car.curRoad.roadType);
		GameModeInfo info = Find<GameModeInfo>();
		Assert.Equal("Train(Clone)", info.train.name);
		Assert.Equal(info.tempRoad.roadList[1].transform.position.x - 10.5f, info.train.transform.position.x, 1);
		float gap = car.transform.position.z - info.train.transform.position.z;
		Harness.Run("hold W 1");
		Assert.True(car.transform.position.z - info.train.transform.position.z < gap - 15);	// faster than the car
		Assert.True(Drive(() => !GameControl.hasATrain, 20));
		Assert.True(info.train == null);
	}
}
