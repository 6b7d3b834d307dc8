/*
 * When an AI car, or a player car that carries a LoadPath, enters this trigger, appends this
 * trigger's waypoint list to that car's ai.pathList.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChoosePathCol : MonoBehaviour {
	public List<GameObject> dividePathList;
	public FollowTheRoad camMove;
	public LoadPath aiCar;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
		
	void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == LayerMask.NameToLayer("AICar")){
			aiCar = other.GetComponent<LoadPath>();
			// Entries are appended and never cleared, so a car that enters twice gets the list
			// twice.
			for(int i = 0; i<dividePathList.Count; i++){
				aiCar.ai.pathList.Add(dividePathList[i]);
			}
		}
		if(other.gameObject.layer == LayerMask.NameToLayer("PlayerCar")){
			aiCar = other.GetComponent<LoadPath>();
			if(aiCar != null){
				for(int i = 0; i<dividePathList.Count; i++){
					aiCar.ai.pathList.Add(dividePathList[i]);
				}
			}
		}
	}
}
