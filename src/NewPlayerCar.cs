/*
 * Drives the player car each frame: keyboard keys (or, on Android, phone tilt) set a vertical
 * state (ACCELERATE, BARKING, NORMAL) and a horizontal state, the car is steered, and the matching
 * speed handler writes speed along upRoad's forward into upRoad's rigidbody. On Android only tilt
 * steering runs; vState and hState are not read from input there and keep whatever ChangeVState or
 * ChangeHState last set. The root transform follows subBody, and flRoad's path list is trimmed as
 * points are passed. MoveCar advances the transform itself and updates LevelController's distance,
 * score and level. ResetCar restarts at the origin and clears the run's statistics, while
 * ResetCarNow respawns at flRoad with flash animations and keeps the statistics.
 */
using UnityEngine;

public class NewPlayerCar : MonoBehaviour {
	public ManageRoad manageRoad;
	public GameObject subBody;
	public GameObject bodyani;
	public UpdateRoad upRoad;
	public bool isTruck;
	public float speed;
	public float accelerate;
	public float maxSpeed;
	public float maxAccelerate;
	public AnimationCurve curve;
	public AnimationCurve barkingCurve;
	public AnimationCurve rotateCurve;
	
	public FollowTheRoad flRoad;
	
	public FloatQueue floatQueue = new FloatQueue(64, 0.5f);
	public float rotateSensitive;
	
	
	public VERTICALSTATE vState;
	public HORIZONTALSTATE hState;
	
	public OPERATEMODE operateMode;
	
	public RoadInfo curRoad;
	public RoadInfo preRoad;
	
	public bool leftLimit;
	public bool rightLimit;
	
	public bool done = false;
	public bool stopMove = false;
	
	public GameObject prefabPlayerCar;
	
	public float bakingrate;
	public bool  adjCar;
	
	public rotateCarSelf rotateSelf;
	
	public Renderer redLight;
	
	public ParticleAnimator LDust;
	public ParticleAnimator RDust;
	
	public bool resetFloor;
	
	public bool LMaskFlag;
	public LineRenderer LMask;
	public bool RMaskFlag;
	public LineRenderer RMask;
	
	public AIMoveCtrl truck;
	
	// Use this for initialization
	void Start () 
	{
		done = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		// ResetCarNow sets resetFloor, and it stays true for as long as carBody's flash animation
		// is playing.
		if(resetFloor && !upRoad.carBody.animation.isPlaying){
			resetFloor = false;
		}
		
		if (Application.platform == RuntimePlatform.Android) 
		{
			if(!stopMove)
			{
				AndroidRotateCar();
			}
		}
		else
		{
			// Only key-down and key-up edges change the state, so a held key keeps it. Releasing
			// any vertical key returns to NORMAL: holding W, then pressing and releasing S, leaves
			// NORMAL while W is still down. In a frame with both a press and a release, the press
			// wins.
			if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
			{
				ChangeVState(VERTICALSTATE.ACCELERATE);
			}		
			else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
			{
				ChangeVState(VERTICALSTATE.BARKING);
			}
			else if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow))
			{
				ChangeVState(VERTICALSTATE.NORMAL);
			}
			
			if ( Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
			{
				ChangeHState(HORIZONTALSTATE.LEFT);
			}
			else if (( Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow)))
			{
				ChangeHState(HORIZONTALSTATE.RIGHT);
			}
			else if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow))
			{
				ChangeHState(HORIZONTALSTATE.FORWARD);
			}
			
			if(!stopMove)
			{
				RotateCar(hState);
			}
		}
		//===============
		if (vState == VERTICALSTATE.ACCELERATE )
		{
			AccelerateCar();
		}
		else if (vState == VERTICALSTATE.BARKING)
		{
			BarkingCar();
		}
		else
		{
			NormalState();
		}
		
		
		if(! stopMove)
		{
			// The root moves to where subBody was pushed, then subBody's local offset is zeroed,
			// so the child keeps its world position and the next frame starts from zero offset.
			this.transform.position = subBody.transform.position;
			subBody.transform.localPosition = Vector3.zero;
		}
		
		// The count check guards the index below. At most one passed point is dropped per frame,
		// and it is kept in prePath.
		if(flRoad.pathList.Count <=0)
		{
			return;
		}
		if(flRoad.PassPathCol())
		{
			flRoad.prePath = flRoad.pathList[0];
			flRoad.pathList.RemoveAt(0);
		}
		if(flRoad.pathList.Count <=0)
		{
			return;
		}
		
	}

	/// <summary>
	/// The car moves speed·deltaTime along forward, and the same distance is added to sumDistance.
	/// For example, speed 30 and deltaTime 0.02 move 0.6, add 1.2 to the score and 0.02 to
	/// above100SumDis. Speed 20 adds 0.4 to the score, and speeds under 14 add nothing.
	/// </summary>
	public void MoveCar()
	{
		this.transform.position += speed * Time.deltaTime * this.transform.forward;
		LevelController.sumDistance += speed * Time.deltaTime;
		
		if (speed >= 27.8f)
		{
			LevelController.above100SumDis += Time.deltaTime;
			LevelController.score += speed * Time.deltaTime * 2f;
		}
		else if (speed >= 14f)
		{
			LevelController.score += speed * Time.deltaTime;
		}
		
		// Thresholds are checked from index 3 downward, so the first one exceeded sets levelNum.
		// levelDistance needs at least four entries.
		if (LevelController.sumDistance > LevelController.levelDistance[3])
		{
			LevelController.levelNum = 4;
		}
		else if (LevelController.sumDistance > LevelController.levelDistance[2])
		{
			LevelController.levelNum = 3;
		}
		else if (LevelController.sumDistance > LevelController.levelDistance[1])
		{
			LevelController.levelNum = 2;
		}
		else if (LevelController.sumDistance > LevelController.levelDistance[0])
		{
			LevelController.levelNum = 1;
		}
		else
		{
			LevelController.levelNum = 0;
		}
	}
	
	/// <summary>
	/// Tilt steering. Positive acceleration.y lowers the yaw, both through the -30 factor and
	/// through the -40 rotation below.
	/// </summary>
	public void AndroidRotateCar()
	{
		float angle;
		//重力感应
		Vector3 accArrow = Input.acceleration;
		
		Vector3 eularAngAcc;
		Vector3 eularAngBark;
		// Positive tilt stops while the yaw is already between 300 and 325, and negative tilt
		// stops while it is between 35 and 60. Either case returns before floatQueue is updated or
		// the car rotated.
		if(accArrow.y > 0)
		{		
			eularAngAcc = this.transform.eulerAngles;
			if(eularAngAcc.y < 325 && eularAngAcc.y > 300)
			{
				return;
			}
		}
		
		if(Input.acceleration.y < 0)
		{
			eularAngBark = this.transform.eulerAngles;
			if(eularAngBark.y > 35 && eularAngBark.y < 60)
			{
				return;
			}
		}
		angle = Input.acceleration.y ;
		

		// With adjCar set, a tilt toward a limit that is on feeds 0 into floatQueue, and other
		// tilts are fed rotateCurve-weighted. If neither limit is set, no sample is fed this
		// frame. If both are set, two samples are fed.
		if(adjCar)
		{
			if(leftLimit)
			{
				if(Input.acceleration.y > 0)
				{
					floatQueue.update(0, Time.deltaTime);
				}
				else
				{
					floatQueue.update(rotateCurve.Evaluate(angle) * angle , Time.deltaTime);
				}
			}
			if(rightLimit)
			{
				if(Input.acceleration.y < 0)
				{
					floatQueue.update(0, Time.deltaTime);
				}
				else
				{
					floatQueue.update(rotateCurve.Evaluate(angle) * angle , Time.deltaTime);
				}
			}
		}
		else
		{
			floatQueue.update(rotateCurve.Evaluate(angle) * angle , Time.deltaTime);
		}
		
		float sv = floatQueue.smoothValue;
		// On other road types the yaw is set absolutely: smoothValue 0.5 gives yaw -15, which is
		// 345. On LEFT, RIGHT and DIVIDE roads the car instead turns by raw tilt each frame,
		// -40·y·deltaTime·rotateSensitive·1.5 degrees. curRoad must not be null here.
		if ((curRoad.roadType != ROADTYPE.LEFT) && (curRoad.roadType != ROADTYPE.RIGHT) && (curRoad.roadType != ROADTYPE.DIVIDE))
		{
			this.transform.rotation = Quaternion.Euler(this.transform.eulerAngles.x, sv*-1 * 30 , this.transform.eulerAngles.z);
		}
		else
		{
			transform.Rotate(Vector3.up,-40* Input.acceleration.y * Time.deltaTime * rotateSensitive * 1.5f ); 
		}
		
		
		
		
	}
	
	public void RotateCar(HORIZONTALSTATE newState)
	{
		if(newState == HORIZONTALSTATE.LEFT)
		{
			// LEFT stops once the yaw (offset by 1) lies in (320, 330), that is a true yaw of 319
			// to 329. RIGHT stops when the yaw is in (30, 60).
			if((this.transform.eulerAngles.y+1+360)%360 < 330 && ((this.transform.eulerAngles.y+1+360)%360) > 320)
			{
				return;
			}
		}
		if(newState == HORIZONTALSTATE.RIGHT)
		{
			if((this.transform.eulerAngles.y+360)%360 > 30 && (this.transform.eulerAngles.y+360)%360 < 60)
			{
				return;
			}
		}
		// With adjCar set, on other road types this transform eases toward curRoad's rotation by a
		// factor of deltaTime·5 every frame, whatever the key state.
		if((adjCar) && curRoad.roadType != ROADTYPE.DIVIDE && curRoad.roadType != ROADTYPE.LEFT && curRoad.roadType != ROADTYPE.RIGHT){
			this.transform.rotation = Quaternion.Lerp(this.transform.rotation , curRoad.transform.rotation, Time.deltaTime * 5 );
		}
		// Steering turns upRoad, not this transform, at 10·rotateSensitive degrees per second, or
		// 1.5 times that on LEFT or DIVIDE roads. An active limit flag blocks turning in that
		// direction.
		if (newState == HORIZONTALSTATE.LEFT)
		{
			if (leftLimit) return;
			if (curRoad == null) return;

			var curRoadType = curRoad.roadType;
			if(curRoadType == ROADTYPE.LEFT|| curRoadType == ROADTYPE.DIVIDE)
			{
				upRoad.transform.Rotate(Vector3.up,-10f * Time.deltaTime* rotateSensitive * 1.5f );
			}
			else
			{
				upRoad.transform.Rotate(Vector3.up,-10f * Time.deltaTime * rotateSensitive );
			}
		}
		else if (newState == HORIZONTALSTATE.RIGHT)
		{
			if (rightLimit) return;
			if (curRoad == null) return;
			
			var curRoadType = curRoad.roadType;
			if(curRoadType == ROADTYPE.LEFT|| curRoadType == ROADTYPE.DIVIDE)
			{
				upRoad.transform.Rotate(Vector3.up, 10f * Time.deltaTime * rotateSensitive  * 1.5f);
			}
			else
			{
				upRoad.transform.Rotate(Vector3.up, 10f * Time.deltaTime * rotateSensitive );
			}
		}
		else
		{
			// With no turn key, on other road types upRoad's rotation is set to a blend from this
			// transform's rotation toward curRoad's.
			if (curRoad == null) return;
			
			var curRoadType = curRoad.roadType;
			if((curRoadType != ROADTYPE.DIVIDE) && (curRoadType != ROADTYPE.LEFT) && (curRoadType != ROADTYPE.RIGHT)){
				upRoad.transform.rotation = Quaternion.Lerp(this.transform.rotation , curRoad.transform.rotation, Time.deltaTime * 5);
			}
		}
	}
	
	/// <summary>
	/// switchAcc plays only on frames where speed/maxSpeed falls within 0.0005 of 0.2, 0.5 or 0.8.
	/// With maxSpeed 50, the first band is speed 9.975 to 10.025.
	/// </summary>
	public void AccelerateCar()
	{
		if(Mathf.Abs(speed/maxSpeed - 0.2f) < 0.0005f)
		{
			if(bodyani != null)
			{
				bodyani.animation.Play("switchAcc");
			}
		}
		else if(Mathf.Abs(speed/maxSpeed - 0.5f) < 0.0005f)
		{
			if(bodyani != null)
			{
				bodyani.animation.Play("switchAcc");
			}
		}
		else if(Mathf.Abs(speed/maxSpeed - 0.8f) < 0.0005f)
		{
			if(bodyani != null)
			{
				bodyani.animation.Play("switchAcc");
			}
		}
		
		// Setting both mask flags makes the next braking frame re-anchor the skid lines.
		if(redLight != null)
		redLight.enabled = false;
		if(rotateSelf != null)
		{
			rotateSelf.AccRotate();
		}
		RMaskFlag = true;
		LMaskFlag = true;
		
		// The new speed starts from the rigidbody's actual speed, so any slowdown from collisions
		// is kept. For example, velocity 20, maxSpeed 40, curve(0.5)=0.5, maxAccelerate 10 and
		// deltaTime 0.02 give 20.1. The velocity then points along upRoad's forward, so steering
		// upRoad redirects the motion.
		speed = upRoad.rigidbody.velocity.magnitude + curve.Evaluate(upRoad.rigidbody.velocity.magnitude/maxSpeed) * maxAccelerate * Time.deltaTime;
		upRoad.rigidbody.velocity = upRoad.transform.forward * speed ;
	}
	
	/// <summary>
	/// On the first braking frame with positive speed, point 0 of each skid line is anchored at its
	/// dust emitter and the flag is cleared. Later frames keep moving point 1 to the dust position
	/// plus one frame of travel.
	/// </summary>
	public void BarkingCar()
	{
		if(redLight != null)
		redLight.enabled = true;
		
		
		if(rotateSelf != null)
		rotateSelf.BarkingRotate();
		
		if(speed > 0)
		{
			if(RMask != null && RMaskFlag)
			{
				RMaskFlag = false;
				RMask.SetPosition(0, RDust.transform.position);
			}
			if(LMask != null && LMaskFlag)
			{
				LMaskFlag = false;
				LMask.SetPosition(0 , LDust.transform.position);
			}
		}
		if(!RMaskFlag)
		{
			RMask.SetPosition(1,RDust.transform.position + this.transform.forward * speed * Time.deltaTime);
		}
		if(!LMaskFlag)
		{
			LMask.SetPosition(1,LDust.transform.position + this.transform.forward * speed * Time.deltaTime);
		}
		// Braking removes maxAccelerate·bakingrate·deltaTime only while speed is at least 16. With
		// 10, 2 and 0.02 that is 0.4 per frame, so braking alone never brings speed far below 16.
		if(speed >= 16)
		{
			speed -= maxAccelerate * bakingrate * Time.deltaTime;
			upRoad.rigidbody.velocity = upRoad.transform.forward * speed;
		}
	}
	
	/// <summary>
	/// Coasting stops the dust and the brake light and re-arms the skid lines. Speed drops by 3 per
	/// second only while it is above 13, so coasting settles near 13.
	/// </summary>
	public void NormalState()
	{
		RMaskFlag = true;
		LMaskFlag = true;
		if(LDust != null)
		LDust.particleEmitter.emit = false;
		if(RDust != null)
		RDust.particleEmitter.emit = false;
		if(redLight != null)
		redLight.enabled = false;
		
		if(rotateSelf != null)
		rotateSelf.NormalRotate();
		
		if(speed > 13)
		{
			speed -= 3*Time.deltaTime;
			upRoad.rigidbody.velocity = upRoad.transform.forward * speed;
		}
		
	}
	
	public void ChangeVState(VERTICALSTATE newState)
	{
		if (vState == newState) return;
		vState = newState;
	}
	
	public void ChangeHState(HORIZONTALSTATE newState)
	{
		if(hState == newState) return;
		hState = newState;
	}
	
	/// <summary>
	/// Full restart. It reactivates and detaches the car, places it at (0, 0.15, 0) facing +z,
	/// zeros every LevelController run statistic, hides fire and explosion, stops sparks, freezes Y
	/// position and rotation, turns gravity off, sets speed to 8, restores the paint colours and
	/// clears the skid lines and floatQueue.
	/// </summary>
	public void ResetCar()
	{
		GlobalInf.isCrash = false;
		gameObject.SetActiveRecursively(true);
		enabled = true;
		this.transform.parent = null;
		this.transform.position = new Vector3(0, 0.15f, 0);
		this.transform.forward = new Vector3(0 , 0 , 1);
		LevelController.sumDistance = 0;
		LevelController.above100SumDis = 0;
		LevelController.overTake = 0;
		LevelController.score = 0;
		LevelController.dollorPurse = 0;
		LevelController.crashNum = 0;
		upRoad.fire.SetActiveRecursively(false);
		upRoad.Exploresion.SetActiveRecursively(false);
		upRoad.Exploresion.transform.localPosition = Vector3.zero;
		upRoad.leftSparks.emit = false;
		upRoad.rightSparks.emit = false;
		upRoad.allSparks.emit = false;
		upRoad.rigidbody.constraints  = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		upRoad.transform.localPosition = Vector3.zero;
		upRoad.transform.localRotation = Quaternion.identity;
		upRoad.rigidbody.velocity = Vector3.zero;
		upRoad.rigidbody.useGravity = false;
		speed = 8;
		hState = HORIZONTALSTATE.FORWARD;
		vState = VERTICALSTATE.NORMAL;
		upRoad.enabled = true;
		upRoad.collider.enabled = true;
		upRoad.carBodyRender.material.color = upRoad.mainColor;
		upRoad.carBodyRender.material.SetColor("_ReflectColor",upRoad.refectColor);
		
		LMask.SetPosition(0, Vector3.zero);
		LMask.SetPosition(1, Vector3.zero);
		RMask.SetPosition(0, Vector3.zero);
		RMask.SetPosition(1, Vector3.zero);
		floatQueue.reset();
		preRoad = null;
	}
	/// <summary>
	/// Respawns at flRoad's position and direction and keeps the run statistics. Unlike ResetCar it
	/// leaves vState unchanged and clears the crashed AI car's path. The flash animations it starts
	/// keep resetFloor true until carBody's animation ends.
	/// </summary>
	public void ResetCarNow()
	{
		
		GlobalInf.isCrash = false;
		enabled = true;
		if(upRoad.crashAICar != null)
		upRoad.crashAICar.carRoot.pathList.Clear();
		speed = 8;
		this.transform.position = flRoad.transform.position + new Vector3(0, 0.15f, 0);
		 this.transform.forward = flRoad.transform.forward;
		upRoad.fire.SetActiveRecursively(false);
		upRoad.leftSparks.emit = false;
		upRoad.rightSparks.emit = false;
		upRoad.allSparks.emit = false;
		upRoad.rigidbody.constraints  = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		upRoad.carBodyRender.material.color = upRoad.mainColor;
		upRoad.carBodyRender.material.SetColor("_ReflectColor",upRoad.refectColor);
		
		upRoad.transform.localPosition = Vector3.zero;
		upRoad.transform.localRotation = Quaternion.identity;
		upRoad.rigidbody.velocity = Vector3.zero;
		upRoad.rigidbody.useGravity = false;
		hState = HORIZONTALSTATE.FORWARD;
		
		
		floatQueue.reset();
		
		preRoad = null;
		
		LMask.SetPosition(0, Vector3.zero);
		LMask.SetPosition(1, Vector3.zero);
		RMask.SetPosition(0, Vector3.zero);
		RMask.SetPosition(1, Vector3.zero);
		
		upRoad.carBody.animation.Play("flashSelf");
		upRoad.carShadow.animation.Play("flashSelfShadow");
		upRoad.wheels.animation.Play("wheelFlashSelf");
		resetFloor = true;
	}
	public void adjustRoad()
	{
	}
	
}
