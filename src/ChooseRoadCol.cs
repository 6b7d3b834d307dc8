/*
 * Extends the camera path at a fork once per enable. It appends its own waypoints, has ManageRoad
 * join the chosen side, and then appends the path found at tempRoad.roadList[2] after that call.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChooseRoadCol : MonoBehaviour {
	public ManageRoad manageRoad;
	public bool isLeft;
	public List<GameObject> dividePathList;
	public FollowTheRoad camMove;
	public bool flag;
	// Use this for initialization
	void Awake () {
	}
	
	/// <summary>
	/// Rearms ChooseRoad each time the object is enabled.
	/// </summary>
	void OnEnable(){
		flag = false;
	}
	
	public void ChooseRoad(){
		if(flag == false){
			flag = true;
			manageRoad = GlobalInf.manageRoad;
			camMove = GlobalInf.flRoad;
			for(int i = 0; i<dividePathList.Count; i++){
				camMove.pathList.Add(dividePathList[i]);
			}
			
			manageRoad.CombineRoad(isLeft);
			
			for(int i = 0; i<manageRoad.tempRoad.roadList[2].path.Count; i++){
				camMove.pathList.Add(manageRoad.tempRoad.roadList[2].path[i]);
			}
		}
	}
}
