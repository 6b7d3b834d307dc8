/*
 * Keeps one PathInfo list of AI cars per lane and forwards adds and removals by lane number.
 * ResetAI recycles every listed car to the AIPool and empties all lanes.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadCondition : MonoBehaviour {
	public List<PathInfo> pathInfo;
	public CtrlPlayerCar playerCar;
	public AIPool aiPool;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void AddCar(int pathNum, AIMoveCtrl car){
		pathInfo[pathNum].AddCar(car);
	}
	
	public void RemoveCar(int pathNum){
		// Drops the lane's first entry, the lowest z as of the last add's sort.
		pathInfo[pathNum].RemoveCar();
	}
	
	public bool checkAvaiable(AIMoveCtrl aiCar){
		// A car is available once it is more than 10 units behind the player in the player's local
		// space, or has no path points left.
		if(playerCar.transform.InverseTransformPoint(aiCar.gameObject.transform.position).z < -10.0f){
			return true;
		}
		if(aiCar.pathList.Count == 0){
			return true;
		}
		return false;
	}
	
	public void RemoveCar(int pathNum, AIMoveCtrl aiCar){
		for(int i=0; i < pathInfo[pathNum].aiCars.Count; i++){
			if(pathInfo[pathNum].aiCars[i] == aiCar){
				pathInfo[pathNum].aiCars.RemoveAt(i);
			}
		}
	}
	
	public void ResetAI(){
		for(int i = 0; i < pathInfo.Count; i++){
			while(pathInfo[i].aiCars.Count != 0){
				aiPool.RecycleAICar(pathInfo[i].aiCars[0]);
				pathInfo[i].aiCars.RemoveAt(0);
			}
		}
	}
}
