using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J27 driving along the road, J28 road streaming, the camera switch on turns.
public class RoadTests
{
	// A one-way race on the stage style, without traffic (these tests are about the road).
	static ManageRoad Race(SENCE_STYLE style)
	{
		Harness.Race(() => {
			GlobalInf.sence_Style = style;
			GlobalInf.game_Mode = GAMEMODE.ONE_WAY;
			GlobalInf.accSpeed = 10;
		});
		foreach (MovePlaceAI place in Object.FindObjectsOfType(typeof(MovePlaceAI)))
			place.enabled = false;
		Host.Do("wait 1");
		return GlobalInf.manageRoad;
	}

	static void StepUntil(System.Func<bool> done)
	{
		for (int i = 0; i < 3000 && !done(); i++)
			Engine.Step();
	}

	static float Offset()
	{
		return GlobalInf.flRoad.transform.InverseTransformPoint(GlobalInf.playerCar.transform.position).x;
	}

	[Fact]
	public void HoldingWDrivesAlongTheRoadAndTheEdgesHold()
	{
		Race(SENCE_STYLE.HIGHWAY);
		CtrlPlayerCar car = GlobalInf.playerCar;
		Host.Do("hold W 20");
		Assert.True(car.transform.position.z > 500);
		Assert.InRange(GlobalInf.flRoad.transform.position.z - car.transform.position.z, -0.5f, 0.5f);
		Assert.InRange(Offset(), -6f, 6f);
		Assert.False(GlobalInf.isCrash);

		float fast = car.speed;
		Host.Do("hold S 2");
		Assert.True(car.speed < fast / 2);
		Host.Do("hold D 3");
		Assert.InRange(Offset(), 5f, 6.5f);
		Assert.False(GlobalInf.isCrash);
	}

	// Passing a road recycles the oldest and appends a new one at the last one's end, for every style, with
	// each style's own roads: turns, city forks, country narrow sections (the walls close in), tunnels between
	// the random styles.
	[Theory]
	[InlineData(SENCE_STYLE.HIGHWAY, "GRASS:LEFT")]
	[InlineData(SENCE_STYLE.CITY, "CITY:DIVIDE")]
	[InlineData(SENCE_STYLE.COUNTRY, "COUNTRY:NARROW")]
	[InlineData(SENCE_STYLE.BEACH, "BEACH:RIGHT")]
	[InlineData(SENCE_STYLE.RANDOM, "TUNNEL:STRAIT")]
	public void PassingARoadRecyclesTheOldestAndAppendsOne(SENCE_STYLE style, string special)
	{
		ManageRoad manage = Race(style);
		List<RoadInfo> roads = manage.tempRoad.roadList, before = new List<RoadInfo>(roads);
		Host.Do("hold W 3");
		int passed = before.IndexOf(roads[0]);
		Assert.True(passed > 0);
		for (int i = passed; i < before.Count; i++)
			Assert.Same(before[i], roads[i - passed]);
		HashSet<string> seen = new HashSet<string>();
		bool narrowWalls = false;
		for (int i = 0; i < 30; i++)
		{
			Host.Do("hold W 1");
			foreach (RoadInfo road in roads)
				seen.Add(road.roadStyle + ":" + road.roadType);
			narrowWalls |= GlobalInf.playerCar.curRoad.roadType == ROADTYPE.NARROW && manage.rightWall.transform.localPosition.x == 3.6f;
			Assert.False(GlobalInf.isCrash);
		}
		Assert.True(roads.Count == 5 || manage.tempRoad.hasDivide);
		for (int i = 1; i < roads.Count; i++)
		{
			Assert.True(roads[i].gameObject.activeSelf);
			Assert.True(Vector3.Distance(roads[i].transform.position, roads[i - 1].endPos.transform.position) < 0.01f);
		}
		Assert.Contains(special, seen);
		Assert.Equal(style == SENCE_STYLE.COUNTRY, narrowWalls);
		if (style == SENCE_STYLE.RANDOM)
			Assert.NotEqual(manage.preStyle, manage.tempStyle);
	}

	// A car on the line between lanes 3 and 4 at a city fork's choice, or changing lanes to the right through it,
	// takes one branch: the follow path holds that branch and the roads after it, each once, and the car drives on.
	[Theory]
	[InlineData(3.6f, false)]
	[InlineData(3.0f, true)]
	public void OnTheLaneLineACityForkMakesOneChoice(float x, bool changeLanes)
	{
		ManageRoad manage = Race(SENCE_STYLE.CITY);
		CtrlPlayerCar car = GlobalInf.playerCar;
		Input.SetKey(KeyCode.W, true);
		RoadInfo fork = null;
		StepUntil(() => (fork = manage.tempRoad.roadList.Find(r => r.roadType == ROADTYPE.DIVIDE)) != null);
		StepUntil(() => car.transform.position.z > fork.transform.position.z - 20);
		car.transform.position = fork.transform.TransformPoint(new Vector3(x, 0, -20));
		List<ChooseRoadCol> choices = new List<ChooseRoadCol>();
		foreach (ChooseRoadCol choice in Object.FindObjectsOfType(typeof(ChooseRoadCol)))
			if (choice.transform.parent == fork.transform)
				choices.Add(choice);
		if (changeLanes)
		{
			StepUntil(() => car.transform.position.z > fork.transform.position.z - 6);
			Input.SetKey(KeyCode.D, true);
			StepUntil(() => car.transform.position.z > fork.transform.position.z + 20);
			Input.SetKey(KeyCode.D, false);
		}
		StepUntil(() => car.transform.position.z > fork.transform.position.z + 30);
		Assert.Single(choices.FindAll(c => c.flag));
		StepUntil(() => car.transform.position.z > fork.endPos.transform.position.z + 100);
		Input.SetKey(KeyCode.W, false);
		Assert.DoesNotContain(GlobalInf.flRoad.pathList, p => p.transform.position.z < car.transform.position.z);
		Assert.False(GlobalInf.isCrash);
	}

	[Fact]
	public void TheCameraFollowsTheCarOnATurnAndTheRoadElsewhere()
	{
		Race(SENCE_STYLE.BEACH);
		FollowTheRoad follow = GlobalInf.flRoad;
		Transform cam = follow.cam.transform;
		Assert.Equal(follow.camFollowRoad.transform, cam.parent);
		Input.SetKey(KeyCode.W, true);
		StepUntil(() => follow.curRoad.roadType == ROADTYPE.LEFT || follow.curRoad.roadType == ROADTYPE.RIGHT);
		Assert.Equal(follow.camFollowCar.transform, cam.parent);
		Assert.True(follow.cmChange.enabled);
		Engine.Run(0.6f);
		Assert.False(follow.cmChange.enabled);
		Assert.True(cam.localPosition.magnitude < 0.01f);
		StepUntil(() => follow.curRoad.roadType != ROADTYPE.LEFT && follow.curRoad.roadType != ROADTYPE.RIGHT);
		Assert.Equal(follow.camFollowRoad.transform, cam.parent);
		Input.SetKey(KeyCode.W, false);
	}
}
