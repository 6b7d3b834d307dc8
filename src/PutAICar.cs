/*
 * Every second, starting 3 s after Start, spawns a pooled AI car in a random lane on the segment
 * ahead and registers it with RoadCondition, unless the road has a divide.
 */
using UnityEngine;

public class PutAICar : MonoBehaviour {
	
	public CtrlPlayerCar playerCar;
	public AIPool aiPool;
	public RoadCondition roadCondition;
	public tempRoadInfo tempRoad;
	// Use this for initialization
	void Start () {
		InvokeRepeating("PutAICars",3.0f,1.0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void PutAICars(){
		if(tempRoad.hasDivide){
			return;
		}
		AIMoveCtrl tempAICar = GetAICar();
		float offset = 0.0f;
		// Lanes 0–3 sit at -5.25, -1.75, 1.75 and 5.25 along the segment's right axis, 3.5 apart.
		switch(tempAICar.aiCar.pathNum){
		case 0:offset = -5.25f;break;
		case 1:offset = -1.75f;break;
		case 2:offset = 1.75f;break;
		case 3:offset = 5.25f;break;
		}
		
		// The car takes the player's z offset into segment 1 and applies it to segment 2; a player
		// 12 units past segment 1's origin spawns a car 12 units past segment 2's.
		tempAICar.transform.position = tempRoad.roadList[2].transform.position +
			new Vector3(0,0, playerCar.transform.position.z - tempRoad.roadList[1].transform.position.z);
		tempAICar.transform.position += tempRoad.roadList[2].transform.right*offset;
		for(int i = 0; i < tempRoad.roadList[2].path.Count; i ++){
			tempAICar.pathList.Add(tempRoad.roadList[2].path[i]);
		}
		tempAICar.prePath = tempRoad.roadList[1].path[tempRoad.roadList[1].path.Count -1];
		roadCondition.AddCar(tempAICar.aiCar.pathNum, tempAICar);
	}
	
	public AIMoveCtrl GetAICar(){
		// Integer Range excludes its maximum, which gives types 0–9 and lanes 0–3.
		int type = Random.Range(0,10);
		AIMoveCtrl tempAICar = aiPool.GetAICar((CARTYPE)(type));
		tempAICar.aiCar.speed = 25.0f;
		tempAICar.aiCar.pathNum = Random.Range(0, 4);
		return tempAICar;
	}
}
