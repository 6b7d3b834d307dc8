/*
 * The road's frame at the player's progress: each frame it puts itself where the player car projects
 * on the line from prePath to the next path point (past that point once the car is), turned between
 * the two points' headings. The car pops pathList's head when PassPathCol says it is passed.
 * cam, camFollowCar, camFollowRoad and cmChange are ManageRoad's camera switch.
 */
using UnityEngine;
using System.Collections.Generic;

public class FollowTheRoad : MonoBehaviour {

	public List<GameObject> pathList = new List<GameObject>();

	public GameObject prePath;

	public RoadInfo curRoad;

	public GameObject cam;

	public GameObject camFollowCar;

	public GameObject camFollowRoad;

	public CamSwitch cmChange;

	void LateUpdate () {
		if(prePath == null || GlobalInf.playerCar == null){
			return;
		}
		Transform from = prePath.transform;
		Transform to = pathList.Count > 0 ? pathList[0].transform : from;
		Vector3 dir = to.position - from.position;
		if(dir.sqrMagnitude < 0.01f){
			dir = to.forward;
		}
		float t = Vector3.Dot(GlobalInf.playerCar.transform.position - from.position, dir) / dir.sqrMagnitude;
		transform.position = from.position + dir * t;
		transform.rotation = Quaternion.Lerp(from.rotation, to.rotation, t);
	}

	public bool PassPathCol(){
		Vector3 temp = transform.position - pathList[0].transform.position;
		return Vector3.Dot(temp.normalized, pathList[0].transform.forward.normalized) > 0;
	}
}
