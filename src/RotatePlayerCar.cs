/*
 * Each frame, pitches and rolls the car body and turns the front wheels from CtrlPlayerCar's
 * vState and hState. Euler x and z are first mapped to signed angles. Braking pitches toward 2
 * degrees and left or right rolls toward ±3 degrees. NORMAL, or FORWARD, eases the rotation back
 * to yaw only, while ACCELERATE leaves the pitch alone.
 */
using UnityEngine;

public class RotatePlayerCar : MonoBehaviour {
	float angle;
	float langle;
	public GameObject FLWheel;
	public GameObject FRWheel;
	public CtrlPlayerCar ctrlPlayerCar;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Euler angles come in the range 0 to 360, so values above 300 are read as negative: 350
		// becomes -10.
		if(transform.eulerAngles.x > 300)
		{
			angle = transform.eulerAngles.x - 360;
		}
		else
		{
			angle = transform.eulerAngles.x;
		}
		if(transform.eulerAngles.z > 300)
		{
			langle = transform.eulerAngles.z - 360;
		}
		else
		{
			langle = transform.eulerAngles.z;
		}
		if(ctrlPlayerCar.vState == VERTICALSTATE.ACCELERATE)
		{
		}
		else if(ctrlPlayerCar.vState == VERTICALSTATE.BARKING)
		{
			
			// Pitch rises by 30 degrees per second while it is under 2. At deltaTime 0.02 it steps
			// 0, 0.6, 1.2, 1.8, 2.4 and then stops, slightly past 2.
			if(angle < 2.0f)
			{
				transform.eulerAngles = new Vector3(transform.eulerAngles.x + 30f* Time.deltaTime, transform.eulerAngles.y, transform.eulerAngles.z);
			}
			
		}
		else
		{
			// Blends toward the same yaw with zero pitch and roll by a factor of 10·deltaTime, so
			// the roll is levelled as well.
			Quaternion q = Quaternion.Euler(new Vector3(0,transform.eulerAngles.y,0));
			transform.rotation = Quaternion.Lerp(transform.rotation , q, 10 * Time.deltaTime); 
		}
		
		// Roll changes by 30 degrees per second: LEFT lowers z until it reaches -3, and RIGHT
		// raises it until it reaches 3.
		if(ctrlPlayerCar.hState == HORIZONTALSTATE.LEFT)
		{
			if(langle > -3f)
			{
				transform.eulerAngles = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,transform.eulerAngles.z - 30* Time.deltaTime);
			}
		}
		else if(ctrlPlayerCar.hState == HORIZONTALSTATE.RIGHT)
		{
		
			if(langle < 3f)
			{
				transform.eulerAngles = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,transform.eulerAngles.z + 30*Time.deltaTime);
			}		
		}
		else
		{
			Quaternion q = Quaternion.Euler(new Vector3(0,transform.eulerAngles.y,0));
			transform.rotation = Quaternion.Lerp(transform.rotation , q, 10 * Time.deltaTime); 
			
		}
		
		RotateWheel(ctrlPlayerCar.hState);
	}
	/// <summary>
	/// Each wheel's local yaw blends toward -50, 50 or 0 degrees by a factor of deltaTime per
	/// frame, closing about that fraction of the remaining gap each time.
	/// </summary>
	void RotateWheel(HORIZONTALSTATE direction)
	{
		if (direction == HORIZONTALSTATE.LEFT)
		{
			FLWheel.transform.localRotation = Quaternion.Lerp(FLWheel.transform.localRotation, 
                         Quaternion.AngleAxis(-50, Vector3.up) ,Time.deltaTime);
			FRWheel.transform.localRotation = Quaternion.Lerp(FRWheel.transform.localRotation, 
                         Quaternion.AngleAxis(-50, Vector3.up) ,Time.deltaTime);
		}
		else if (direction == HORIZONTALSTATE.RIGHT)
		{
				FLWheel.transform.localRotation = Quaternion.Lerp(FLWheel.transform.localRotation, 
                         Quaternion.AngleAxis(50, Vector3.up), Time.deltaTime);
			FRWheel.transform.localRotation = Quaternion.Lerp(FRWheel.transform.localRotation, 
                         Quaternion.AngleAxis(50, Vector3.up), Time.deltaTime);
		}
		else
		{
			FLWheel.transform.localRotation = Quaternion.Lerp(FLWheel.transform.localRotation, 
                         Quaternion.AngleAxis(0, Vector3.up),Time.deltaTime);
			FRWheel.transform.localRotation = Quaternion.Lerp(FRWheel.transform.localRotation, 
                         Quaternion.AngleAxis(0, Vector3.up), Time.deltaTime);
		}
	}
}
