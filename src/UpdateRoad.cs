/*
 * Handles the player car's road transitions and collisions. Trigger contacts switch the current
 * road or fire a fork choice. UpRoad advances to slot 2 of ManageRoad's road list, applies
 * level-change and tunnel effects, and asks ManageRoad to build ahead for the current scene style.
 * Collision callbacks drive sparks, camera shake, crash outcomes against AI cars and wall limits
 * on the player. CrashSelf hands the car to physics and sets GlobalInf.repaireFlag one second
 * later.
 */
using UnityEngine;

public class UpdateRoad : MonoBehaviour {
	public ManageRoad manageRoad;

	public CtrlPlayerCar player;

	public ParticleEmitter leftSparks;

	public ParticleEmitter rightSparks;

	public ParticleEmitter allSparks;

	public GameObject fire;

	public GameObject Exploresion;

	public ParticleSystem newExploresion;

	public GameObject plane;

	/// <summary>
	/// Set by OnCollisionExit and cleared by OnCollisionEnter; while it is set, Update turns the
	/// sparks off.
	/// </summary>
	public bool exitCollider;

	/// <summary>
	/// Countdown reloaded from sparksTime on every collision; only truck runs wait for it before
	/// the sparks stop.
	/// </summary>
	public float tempSparksTIme;

	public float sparksTime;

	public GameController gameController;

	public GameObject carBody;

	public GameObject wheels;

	public GameObject carShadow;

	/// <summary>
	/// True while outside a tunnel; UpRoad flips it so tunnel entry and exit effects run once per
	/// transition.
	/// </summary>
	public bool switchSenceFlag;

	public LeaveCar lvCar;

	public Crash crashAICar;

	public GameObject mainCam;

	public ButtonController btCtl;

	public GameUIAnimi guiAnimi;

	public Renderer carBodyRender;

	/// <summary>
	/// Records that the body is drawn at half brightness, so leaving the tunnel restores mainColor
	/// and refectColor.
	/// </summary>
	public bool changeColorFlag;

	public Color mainColor;

	public Color refectColor;

	public speedLine leftSpLine;

	public speedLine rightSpLine;

	//blue package position
	public bool blueFlag;

	public GameObject bluePix;

	public GameObject bluePixOther;

	//the count of blue package
	public int blueCount;

	public int preBlueCount;

	/// <summary>
	/// Lets the camera shake play once per contact; OnCollisionExit clears it.
	/// </summary>
	public bool shakeFlag;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// After contact ends, a car's sparks stop on the next frame, but a truck keeps them until
		// tempSparksTIme, counted down here, goes below zero.
		if(exitCollider){
			if(player.isTruck){
				tempSparksTIme -= Time.deltaTime;
				if(tempSparksTIme >= 0){
					return;
				}
			}
			
			rightSparks.emit = false;
			leftSparks.emit = false;
	    	allSparks.emit = false;
		}
	}

	public void OnTriggerEnter(Collider other){
		if(rigidbody != null){
			rigidbody.velocity = Vector3.zero;
		}
		if(other.gameObject.layer == LayerMask.NameToLayer("ChangeRoadCol")){
			if(enabled == false){
				return;
			}
			
			// Only truck runs switch roads through these colliders; otherwise UpRoad does it.
			if(player.isTruck == false){
				return;
			}
			RoadInfo tmep = other.GetComponent<ChangeRoadCol>().curRoad;
			player.preRoad = player.curRoad;
			player.curRoad = tmep;
			
			// Leaving a fork road (DIVIDE, LEFT or RIGHT) for a plain one feeds the folded yaw
			// into floatQueue: 350 becomes -10, giving -10/-30 = 0.33. This path does not clamp
			// the value.
			if(player.preRoad.roadType == ROADTYPE.DIVIDE ||
			   player.preRoad.roadType == ROADTYPE.LEFT ||
			   player.preRoad.roadType == ROADTYPE.RIGHT){
				if(player.curRoad.roadType != ROADTYPE.DIVIDE && 
				   player.curRoad.roadType != ROADTYPE.LEFT && 
				   player.curRoad.roadType != ROADTYPE.RIGHT){
					float yrotate = player.transform.eulerAngles.y;
					if(yrotate>300){
						yrotate -= 360;
					}
					player.floatQueue.setSmoothVaule((yrotate/-30));
				}
			}
			
			// trainFlag allows one coin toss per run of NARROW roads. Random.Range(0,2) yields 0
			// or 1, so a train is needed half the time, and the flag resets only on a non-narrow
			// road.
			if(player.curRoad.roadType == ROADTYPE.NARROW && GameControl.trainFlag == false){
				GameControl.trainFlag = true;
				if(Random.Range(0,2) > 0){
					GameControl.needATrain = true;
				}else{
					GameControl.needATrain = false;
				}
			}
			if(player.curRoad.roadType != ROADTYPE.NARROW){
				GameControl.trainFlag = false;
			}
		}else if(other.gameObject.layer == LayerMask.NameToLayer("sky")){
			if(enabled == false){
				return;
			}
			ChooseRoadCol cCol = other.GetComponent<ChooseRoadCol>();
			cCol.ChooseRoad();
		}
	}
	
	/// <summary>
	/// Makes slot 2 of ManageRoad's list the current road, then lets ManageRoad build ahead; the
	/// slot 3 check below runs after that update.
	/// </summary>
	public void UpRoad(){
		RoadInfo temp = manageRoad.tempRoad.roadList[2];

		player.preRoad = player.curRoad;
		player.curRoad = temp;

		// SetBluePix sets this flag. Clearing it here makes the level change fire once per marked
		// road, and each time it raises maxSpeed by 2.78.
		if(temp.ChangeLvFlag){
			temp.ChangeLvFlag = false;
			btCtl.blueFlag = false;
			bluePix.SetActiveRecursively(false);
			bluePixOther.SetActiveRecursively(false);
			btCtl.ChangeLevel();
			AudioController.playSound(AudioName.effect_BtnChooseLevel);
			player.maxSpeed += 2.78f;
		}
		

		// On tunnel entry both body colours are halved with alpha 1, and the lightmaps follow
		// manageRoad.tempStyle. The wave is shown only for BEACH, and GRASS and RIVER share
		// HIGHWAY.
		if(temp.roadStyle == ROADSTYLE.TUNNEL && switchSenceFlag == true){
			
			changeColorFlag = true;
			carBodyRender.material.color = new Color(mainColor.r*0.5f,mainColor.g*0.5f,mainColor.b*0.5f,1);
			carBodyRender.material.SetColor("_ReflectColor",new Color(refectColor.r*0.5f,refectColor.g*0.5f,refectColor.b*0.5f,1));
			
			switchSenceFlag = false;
			gameController.wave.gameObject.SetActiveRecursively(false);
			switch(manageRoad.tempStyle){
			case ROADSTYLE.COUNTRY:
				gameController.SetLightMaps(SENCE_STYLE.COUNTRY);
				break;
			case ROADSTYLE.CITY:
				gameController.SetLightMaps(SENCE_STYLE.CITY);
				break;
			case ROADSTYLE.BEACH:
				gameController.SetLightMaps(SENCE_STYLE.BEACH);
				gameController.wave.gameObject.SetActiveRecursively(true);
				break;
			case ROADSTYLE.GRASS:
				gameController.SetLightMaps(SENCE_STYLE.HIGHWAY);
				break;
			case ROADSTYLE.RIVER:
				gameController.SetLightMaps(SENCE_STYLE.HIGHWAY);
				break;
			}
		}else if(temp.roadStyle != ROADSTYLE.TUNNEL && switchSenceFlag == false){
			switchSenceFlag = true;
			if(changeColorFlag){
				changeColorFlag = false;
				carBodyRender.material.color = mainColor;
				carBodyRender.material.SetColor("_ReflectColor",refectColor);
			}
		}
		GameControl.changeRoadFlag = true;
		// A scene style not listed here leaves the roads unchanged.
		if(GlobalInf.sence_Style == SENCE_STYLE.CITY){
			manageRoad.UpdateCityRoad();
		}else if(GlobalInf.sence_Style == SENCE_STYLE.HIGHWAY){
			manageRoad.UpdateHighWayRoad();
		}else if(GlobalInf.sence_Style == SENCE_STYLE.COUNTRY){
			manageRoad.UpdateCountryRoad();
		}else if(GlobalInf.sence_Style == SENCE_STYLE.BEACH){
			manageRoad.UpdateBeachRoad();
		}else if(GlobalInf.sence_Style == SENCE_STYLE.RANDOM){
			manageRoad.UpdateRoadRandom();
		}
		// If the road after the new current one is a fork, both speed lines start fading toward
		// zero from temp 0.
		if(manageRoad.tempRoad.roadList.Count > 3){
			if(manageRoad.tempRoad.roadList[3].roadType == ROADTYPE.LEFT ||
			   manageRoad.tempRoad.roadList[3].roadType == ROADTYPE.RIGHT ||
			   manageRoad.tempRoad.roadList[3].roadType == ROADTYPE.DIVIDE){
				leftSpLine.lerpToZero = true;
				leftSpLine.temp = 0;
				leftSpLine.lerpFlag = true;
				
				rightSpLine.lerpToZero = true;
				rightSpLine.temp = 0;
				rightSpLine.lerpFlag = true;
			}
		}

		if(player.preRoad.roadType == ROADTYPE.DIVIDE ||
		   player.preRoad.roadType == ROADTYPE.LEFT ||
		   player.preRoad.roadType == ROADTYPE.RIGHT){
			
			if(player.curRoad.roadType != ROADTYPE.DIVIDE && 
				player.curRoad.roadType != ROADTYPE.LEFT && 
				player.curRoad.roadType != ROADTYPE.RIGHT){
				float yrotate = player.transform.eulerAngles.y;
				if(yrotate>300){
					yrotate -= 360;
				}
				// Same yaw fold as in OnTriggerEnter, but clamped to ±0.4: a yaw of 15 gives -0.5,
				// which is stored as -0.4.
				float valueD = ((yrotate/-30));
				if(valueD >0.4f){
					valueD = 0.4f;
				}else if(valueD < -0.4f){
					valueD = -0.4f;
				}
				player.floatQueue.setSmoothVaule(valueD);
				leftSpLine.lerpToZero = false;
				rightSpLine.lerpToZero = false;
			}
		}

		
		if(player.curRoad.roadType == ROADTYPE.NARROW && GameControl.trainFlag == false){
			GameControl.trainFlag = true;
			if(Random.Range(0,2) > 0){
				GameControl.needATrain = true;
			}else{
				GameControl.needATrain = false;
			}
			
		}
		if(player.curRoad.roadType != ROADTYPE.NARROW){
			GameControl.trainFlag = false;
		}

	}

	/// <summary>
	/// Marks the level-change road. That is slot 4 when the list holds more than four roads;
	/// otherwise it is the first road of both fork branches, so either branch fires it in UpRoad.
	/// </summary>
	public void SetBluePix(){
			
		if(manageRoad.tempRoad.roadList.Count> 4){
			bluePix.SetActiveRecursively(true);
			bluePix.transform.position = manageRoad.tempRoad.roadList[4].transform.position;
			bluePix.transform.eulerAngles = manageRoad.tempRoad.roadList[4].transform.eulerAngles;
			manageRoad.tempRoad.roadList[4].ChangeLvFlag = true;
		}else{			
			bluePix.SetActiveRecursively(true);
			bluePix.transform.position = manageRoad.divideLeftRoad.roadList[0].transform.position;
			bluePix.transform.eulerAngles = manageRoad.divideLeftRoad.roadList[0].transform.eulerAngles;
			manageRoad.divideLeftRoad.roadList[0].ChangeLvFlag = true;

			bluePixOther.SetActiveRecursively(true);
			bluePixOther.transform.position = manageRoad.divideRightRoad.roadList[0].transform.position;
			bluePixOther.transform.eulerAngles = manageRoad.divideRightRoad.roadList[0].transform.eulerAngles;
			manageRoad.divideRightRoad.roadList[0].ChangeLvFlag = true;
		}
	}
	
	/// <summary>
	/// True when the AI car's z exceeds the contact z by more than a fifth of carLength. With a
	/// length of 5 the threshold is 1, so AI z 10 against contact z 8.5 passes.
	/// </summary>
	public bool CheckCrash(AICar ai, Vector3 pos){
		if((ai.transform.position - pos).z > ai.carLength*0.2f){
			return true;
		}
		return false;
	}

	public void OnCollisionEnter(Collision other){
		if(!shakeFlag){
			shakeFlag = true;
			mainCam.animation.Play("crashShake");
		}
		//the car collied with the wall or other object
		exitCollider = false;
		
		tempSparksTIme = sparksTime;
	    
		
	    // nor points from the contact to this car; a positive x means the contact lies at lower
	    // world x, which lights the left sparks.
	    Vector3 nor =  transform.position - other.contacts[0].point;
	    allSparks.transform.position = other.contacts[0].point;
	    allSparks.emit = true;
	    if(GlobalInf.isCrash == false){
	    	AudioController.playSound(AudioName.effect_Scratch);
	    }
	    
	    if(nor.x > 0){
	    	leftSparks.emit = true;
	    }else{
	    	rightSparks.emit = true;
	    }
	    
		if(other.gameObject.layer == LayerMask.NameToLayer("AICar")){
			if(player.isTruck == false && player.inTheTruck == true){
				return;
			}
			Crash crach = other.collider.GetComponent<Crash>();
			if(crach == null){
				return;
			}
			// Hitting a TRUCK-type car always wrecks the player. A truck player wrecks the AI car
			// and shows crash money. Otherwise a CheckCrash hit above speed 16.667, or any hit on
			// a car with directionForward false, wrecks both cars; a faster glancing hit scratches
			// and a slow one bumps.
			if(crach.carRoot.aiCar.carType == CARTYPE.TRUCK){
				player.speed = 5;
				newExploresion.Play();
				CrashSelf();
				return;
			}
			if(player.isTruck){
				crach.StartCrash(player);
				guiAnimi.crashPos = other.contacts[0].point;
				guiAnimi.CrashMoney();
			}else{
				if((CheckCrash(crach.carRoot.aiCar,other.contacts[0].point) && player.speed > 16.667f )
				   ||crach.carRoot.aiCar.directionForward == false)
				{
					// Once GlobalInf.isCrash is set, later wrecking hits do nothing.
					if(GlobalInf.isCrash == false){
						crach.StartCrash(player);
					}else{
						return;
					}
	
					newExploresion.Play();
					CrashSelf();

					crashAICar = other.gameObject.GetComponent<Crash>();
					
				}else if(player.speed > 16.667f){
					crach.StrachCrash(player);
					AudioController.playSound(AudioName.effect_Scratch);
				}else{
					crach.LowSpeedCrash(transform);
					AudioController.playSound(AudioName.effect_Speaker);
				}
			}
		}else if(other.gameObject.layer == LayerMask.NameToLayer("Wall")){
			//the car collied with the barrier
			player.adjCar = true;
			Vector3 point = other.contacts[0].point;
			// The limit side comes from the contact's world x relative to the car; OnCollisionExit
			// clears both limits.
			if(point.x > this.transform.position.x){
				player.rightLimit = true;
			}else{
				player.leftLimit = true;
			}
			
			// A dot product below -0.5 puts the wall normal more than 120 degrees from forward; a
			// non-truck hitting like that above 16.667 wrecks.
			if(player.isTruck == false &&
			   Vector3.Dot(this.transform.forward, other.contacts[0].normal) < -0.5f &&
			   player.speed > 16.667f){
				newExploresion.Play();
				CrashSelf();
				return;
			}
			if( player.curRoad != null){
				if(player.curRoad.roadType == ROADTYPE.DIVIDE ||
				   player.curRoad.roadType == ROADTYPE.LEFT ||
				   player.curRoad.roadType == ROADTYPE.RIGHT){
					// A truck hitting a wall head-on while on a fork road has lvCar.tempTime
					// loaded with SUPERTIME.
					if(player.isTruck == true){
						if(Vector3.Dot(this.transform.forward, other.contacts[0].normal) < -0.5f){
							lvCar.tempTime = lvCar.SUPERTIME;
				   		}
					}
				}
			}
		}
	}

	public void OnCollisionExit(Collision other){
		shakeFlag = false;
		exitCollider = true;
		if(other.gameObject.layer == LayerMask.NameToLayer("Wall")){
			player.adjCar = false;
			player.leftLimit = false;
			player.rightLimit = false;
		}

	}
	
	/// <summary>
	/// A truck adds 2 seconds per second to lvCar.tempTime. Scraping a wall above 8.334 costs
	/// maxAccelerate*2 per second, for example 10*2*0.02 = 0.4 per frame at 50 fps.
	/// </summary>
	public void OnCollisionStay(Collision other){
		if(player.isTruck)
		{
			lvCar.tempTime += 2*Time.deltaTime;
		}
		
		if(other.gameObject.layer == LayerMask.NameToLayer("Wall") &&
		   player.speed > 8.334f){
			player.speed -= player.maxAccelerate*2*Time.deltaTime;
		}
	}
	/// <summary>
	/// GlobalInf.isCrash blocks repeat calls. A truck only loses the driving sound. A car keeps
	/// moving at its current speed along forward under unconstrained physics, with driving disabled
	/// and states reset, and Over runs after one second.
	/// </summary>
	public void CrashSelf(){
		if(GlobalInf.isCrash == true){
			return;
		}
		AudioController.stopSound(AudioName.effect_NormalDrive2);
		if(player.isTruck == false){
			rigidbody.useGravity = true;

			Vector3 vec;
			Vector3 temp = transform.forward;
			temp = new Vector3(temp.x,transform.forward.y,transform.forward.z);
			vec = temp.normalized;
			
			rigidbody.velocity = vec*player.speed;
			rigidbody.constraints = RigidbodyConstraints.None;
			
			player.speed = 0;
			player.enabled = false;
			GlobalInf.isCrash = true;
			
			player.hState = HORIZONTALSTATE.FORWARD;
			player.vState = VERTICALSTATE.NORMAL;
			this.Invoke("Over",1.0f);
			AudioController.playSound(AudioName.effect_Explosion);
		}
	}
	public void Over(){
		GlobalInf.repaireFlag = true;
	}
}
