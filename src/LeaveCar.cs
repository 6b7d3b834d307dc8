/*
 * Ends a truck ride. While the LoadTruck is in its loaded state 3, the player car is held inside
 * the truck; once tempTime reaches SUPERTIME, the car is released onto the road and the truck goes
 * back to AI movement, leaves the lane lists and explodes. A later check recycles the truck once
 * the explosion particles stop. state moves from 1 through 2 to 3, then back to 0.
 */
using UnityEngine;

public class LeaveCar : MonoBehaviour {

	public float SUPERTIME;
	public float tempTime;
	
	public LoadTruck ldTruck;
	public int state;
	public bool startLeaving;
	
	public CtrlPlayerCar playerCar;
	public UpdateRoad playerUpdateRoad;
	
	public GameObject truck;
	public CtrlPlayerCar truckCtrl;
	public AIMoveCtrl truckMove;
	public UpdateRoad truckUpdateRoad;
	public GameObject truckAnimition;
	public AIPool aiPool;
	public RoadCondition roadCondition;
	
	public ParticleSystem truckExplore1, fire;
// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		// Each frame of the ride, the car is pinned to its parent's origin so it moves with the
		// truck, and its speed mirrors the truck's.
		if(ldTruck.state == 3){
			playerCar.transform.localPosition = Vector3.zero;
			playerCar.transform.localRotation = Quaternion.identity;
			playerCar.subBody.gameObject.transform.localPosition = Vector3.zero;
			playerCar.subBody.gameObject.transform.localRotation = Quaternion.identity;
			playerCar.speed = truckCtrl.speed;
			tempTime += Time.deltaTime;
			// Setting state 1 lets the next two checks fall through in the same frame, so the
			// release runs on the frame the timer expires.
			if(tempTime >= SUPERTIME && !startLeaving){
				ldTruck.enabled = false;
				ldTruck.collider.enabled = false;
				startLeaving = true;
				state = 1;
			}
			if(startLeaving && state == 1){
				state = 2;
			}
			if(state == 2){
				playerCar.transform.parent = null;
				// Setting transform.parent keeps the world position; only the height is reset.
				playerCar.transform.position = new Vector3(playerCar.transform.position.x, 0.15f ,playerCar.transform.position.z);
				playerCar.enabled = true;
				// The car leaves at 80% of the truck's speed, so a truck at 50 gives 40. It faces
				// the truck's heading.
				playerCar.speed = truckCtrl.speed*0.8f;
				playerCar.vState = VERTICALSTATE.NORMAL;
				playerCar.hState = HORIZONTALSTATE.FORWARD;
				playerCar.transform.forward = truckCtrl.transform.forward;
				playerUpdateRoad.enabled = true;
				playerUpdateRoad.collider.enabled = true;
				playerUpdateRoad.gameObject.collider.enabled = true;
				playerCar.inTheTruck = false;
				playerCar.curRoad = truckCtrl.curRoad;

				truckCtrl.enabled = false;
				truckMove.enabled = true;
				truckMove.aiCar.speed = 0.0f;
				truckUpdateRoad.gameObject.collider.enabled = true;
				truckUpdateRoad.gameObject.layer = LayerMask.NameToLayer("AICar");
				truckUpdateRoad.enabled = false;
				ldTruck.enabled = true;
				// State -1 matches none of LoadTruck's own state checks, and it makes the outer
				// condition false from the next frame on.
				ldTruck.state = -1;
				
				// Removes the truck from the first matching entry in each of four lane lists, so
				// pathInfo needs at least four entries.
				for(int i = 0; i<4; i++){
					for(int j = 0; j< roadCondition.pathInfo[i].aiCars.Count; j++){
						if(roadCondition.pathInfo[i].aiCars[j] == truckMove){
							roadCondition.pathInfo[i].aiCars.RemoveAt(j);
							break;
						}
					}
				}
		
				startLeaving = false;
				tempTime = 0.0f;

				truckMove.subBody.SetActiveRecursively(false);
				truckExplore1.Play();
				AudioController.playSound(AudioName.effect_Explosion);
				AudioController.stopSound(AudioName.effect_Truck);
				AudioController.playSound(AudioName.effect_NormalDrive2);
				state = 3;
				ClearRoad();
				truckMove.aiCar.loadPlayerFlag = false;

			}
		}
		// This check sits outside the ride check because ldTruck.state is already -1 here.
		if(!truckExplore1.isPlaying && state == 3){
			state = 0;
			truck.gameObject.SetActiveRecursively(false);
			playerCar.truck = null;
			aiPool.RecycleAICar(truckMove);
			truckExplore1.Clear();
		}
	}
	
	/// <summary>
	/// Calls StartCrash with the truck's controller on each AI car within 40 units of the player,
	/// walking every lane from last to first. In either pathNum branch, a car whose subBody has no
	/// animation is skipped.
	/// </summary>
	public void ClearRoad(){
		for(int pathNum = 0; pathNum < 4; pathNum++){
			for(int j = roadCondition.pathInfo[pathNum].aiCars.Count - 1; j >= 0; j--){
				if(Vector3.Distance(roadCondition.pathInfo[pathNum].aiCars[j].transform.position, playerCar.transform.position) < 40.0f){
					
					if(roadCondition.pathInfo[pathNum].aiCars[j].aiCar.pathNum >= 2){
						if(roadCondition.pathInfo[pathNum].aiCars[j].subBody.animation == null) continue;
						roadCondition.pathInfo[pathNum].aiCars[j].subBody.GetComponent<Crash>().StartCrash(truckCtrl);
					}else {
						if(roadCondition.pathInfo[pathNum].aiCars[j].subBody.animation == null) continue;
						roadCondition.pathInfo[pathNum].aiCars[j].subBody.GetComponent<Crash>().StartCrash(truckCtrl);
						
					}
				}
			}
		}
	}
}
