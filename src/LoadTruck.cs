/*
 * Loads the player car onto an AI truck and gives the player control of the truck. A trigger hit
 * from the PlayerCar layer parents the car to loadPoint and sets state 0. Update then slides the
 * car into place in state 0, plays the truck's LoadCar animation in state 1, and in state 2, once
 * the animation ends, swaps the truck from AI movement to CtrlPlayerCar control. It then rests in
 * state 3, which LeaveCar watches; LeaveCar's later state -1 matches no check here.
 */
using UnityEngine;

public class LoadTruck : MonoBehaviour {

	public CtrlPlayerCar playerCar;
	public GameObject loadPoint;
 	public bool startLoading;
	public int state;
	public Vector3 startPos;
	public Quaternion startRotate;
	
	public GameObject truck;
	public AIMoveCtrl truckMove;
	public CtrlPlayerCar truckCtrl;
	public ForwardDefectNew fDefect;
	
	public UpdateRoad upRoad;
	public UpdateRoad plUpRoad;
	public RoadCondition rdCondition;
	
	public FollowTheRoad flRoad;
	public ParticleSystem fire;
	public float sumTime;
	
	public ParticleSystem smokeL,smokeR,exp;

	public GameObject truckArrow;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(startLoading && state == 0){
			// sumTime climbs five times as fast as real time and is clamped at 1, so the slide
			// takes 0.2 s, about 12 frames at 60 fps.
			sumTime += Time.deltaTime* 5.0f;
			if(sumTime >= 1.0f){
				sumTime = 1.0f;
			}
			playerCar.transform.localPosition = Vector3.Lerp(startPos, Vector3.zero, sumTime);
			playerCar.transform.localRotation = Quaternion.Lerp(startRotate, Quaternion.identity, sumTime);
			// The clamp above makes this exact comparison succeed.
			if(sumTime == 1.0f){
				state = 1;
				startLoading = false;
			}
		}
		if(state == 1){
			playerCar.transform.localPosition = Vector3.zero;
			playerCar.transform.localRotation = Quaternion.identity;
			
			plUpRoad.gameObject.transform.localPosition = Vector3.zero;
			plUpRoad.gameObject.transform.localRotation = Quaternion.identity;
			plUpRoad.allSparks.emit = false;
			plUpRoad.leftSparks.emit = false;
			plUpRoad.rightSparks.emit = false;
			
			truck.animation.Play("LoadCar");
			state = 2;
		}

		// Runs once LoadCar has finished. The truck keeps its AI speed and is removed from its
		// lane list in RoadCondition.
		if(state == 2 && !truck.animation.isPlaying){
			truckCtrl.speed = truckMove.aiCar.speed;
			playerCar.transform.localPosition = Vector3.zero;
			playerCar.transform.localRotation = Quaternion.identity;
			rdCondition.RemoveCar(truckMove.aiCar.pathNum, truckMove);
			
			plUpRoad.gameObject.transform.localPosition = Vector3.zero;
			plUpRoad.gameObject.transform.localRotation = Quaternion.identity;
			
			truckMove.aiCar.sparks.SetActiveRecursively(true);
			upRoad.allSparks.emit = false;
			upRoad.leftSparks.emit = false;
			upRoad.rightSparks.emit = false;
			
			truckMove.enabled = false;
			truckCtrl.enabled = true;
			truckCtrl.adjCar = false;
			truckCtrl.leftLimit = false;
			truckCtrl.rightLimit = false;
			truckCtrl.hState = HORIZONTALSTATE.FORWARD;
			
			playerCar.stopMove = false;
			playerCar.enabled = false;
			playerCar.inTheTruck = true;
			sumTime = 0.0f;
			// With this trigger's collider off, the loading cannot restart while state 3 lasts.
			collider.enabled = false;
			state = 3;
			truckCtrl.playerCar = playerCar;
		}
	}
	
	public void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == LayerMask.NameToLayer("PlayerCar")){
			if(GlobalInf.isCrash)
				return;
			truckArrow.SetActiveRecursively(false);
			playerCar.transform.parent = loadPoint.transform;
			startLoading = true;
			startPos = playerCar.transform.localPosition;
			startRotate = playerCar.transform.localRotation;
			state = 0;
			truckCtrl.curRoad = playerCar.curRoad;
			// The truck runs at the player's speed but never below 55.55, so a car at 40 gives
			// 55.55 and one at 70 gives 70.
			if(playerCar.speed > 55.55f){
				truckMove.aiCar.speed = playerCar.speed;
			}else {
				truckMove.aiCar.speed = 55.55f;
			}
			playerCar.stopMove = true;
			upRoad.enabled = true;
			upRoad.collider.enabled = true;
			plUpRoad.collider.enabled = false;
			plUpRoad.enabled = false;
			playerCar.truck = truckMove;
			fDefect.enabled = false;
			// The truck's UpdateRoad takes over on the PlayerCar layer, while the player car's
			// UpdateRoad and its collider are switched off.
			upRoad.gameObject.layer = LayerMask.NameToLayer("PlayerCar");
			plUpRoad.gameObject.collider.enabled = false;
			AudioController.playSound(AudioName.effect_rideTruck);
			AudioController.stopSound(AudioName.effect_NormalDrive2);
			AudioController.playSound(AudioName.effect_Truck);
			Platform.flurryEvent_onUseTruck();
			truckMove.aiCar.loadPlayerFlag = true;
			truckMove.subBody.rigidbody.constraints = RigidbodyConstraints.None;
			// The first assignment clears all constraints, and the second freezes rotation on
			// every axis plus vertical position.
			truckMove.subBody.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
		}
	}
}
