/*
 * Tilts the car body toward small pitch and roll limits and eases it back, one step per call.
 * eulerAngles runs from 0 to 360, so readings above 300 are folded to negative angles.
 */
using UnityEngine;

public class rotateCarSelf : MonoBehaviour {
	private int state;
	private float angle;
	private int left = 0;
	private float langle = 0;

	public GameObject FLWheel;
	public GameObject FRWheel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void AccRotate(){
		float zrotate;
		// A pitch of 358 reads as -2, still above -2.5, so it drops at 30 degrees per second.
		// Below -2.55 it snaps to -2.5, and between the two it stays put.
		if(transform.eulerAngles.x > 300){
			zrotate = transform.eulerAngles.x - 360;
		}else{
			zrotate = transform.eulerAngles.x;
		}
			
		if( zrotate > -2.5f){
			transform.eulerAngles = new Vector3(transform.eulerAngles.x - 30*Time.deltaTime, 
												transform.eulerAngles.y,
												transform.eulerAngles.z);
		}else if(zrotate <= -2.55f){
			transform.eulerAngles = new Vector3( -2.5f,
												transform.eulerAngles.y,
												transform.eulerAngles.z);
		}
	}
	
	public void BarkingRotate(){
		float zrotate;
		if(transform.eulerAngles.x > 300){
			zrotate = transform.eulerAngles.x - 360;
		}else{
			zrotate = transform.eulerAngles.x;
		}
		
		// Mirror of AccRotate: pitch rises to 3 and snaps back to 3 beyond 3.05.
		if( zrotate < 3f){
			transform.eulerAngles = new Vector3(transform.eulerAngles.x + 30*Time.deltaTime, transform.eulerAngles.y, transform.eulerAngles.z);
		}else if(zrotate >= 3.05f){
			transform.eulerAngles = new Vector3( 3f,transform.eulerAngles.y, transform.eulerAngles.z);
		}
	}
	
	public void NormalRotate(){
		Quaternion vtemp = Quaternion.Euler(new Vector3(0,transform.eulerAngles.y,transform.eulerAngles.z));
		// A t of 10*deltaTime moves a fixed share of the remaining angle each frame (0.2 at 50
		// fps), so pitch eases toward zero.
		transform.rotation = Quaternion.Lerp(transform.rotation,vtemp,10*Time.deltaTime);
	}
	public void LeftRotate(){
		if(transform.eulerAngles.z > 300){
			langle = transform.eulerAngles.z - 360;
		}else{
			langle = transform.eulerAngles.z;
		}
		
		// Roll falls at 30 degrees per second while above -3, with no snap-back, so a single step
		// can pass the limit.
		if( langle > -3f){
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z - 30*Time.deltaTime);
		}
	}
	
	public void RightRotate(){
		if(transform.eulerAngles.z > 300){
			langle = transform.eulerAngles.z - 360;
		}else{
			langle = transform.eulerAngles.z;
		}
		
		// Same for rightward roll, up to 3 degrees.
		if( langle < 3f){
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z  +30*Time.deltaTime);
		}
	}
	
	public void ForwardRotate(){
		// Eases roll back to zero as NormalRotate does for pitch.
		Quaternion vtemp = Quaternion.Euler(new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,0));
		transform.rotation = Quaternion.Lerp(transform.rotation,vtemp,10*Time.deltaTime);	
	}
	
	/// <summary>
	/// The front-left target is -50 degrees about up for direction 1, +50 for direction 2 and 0
	/// otherwise; each call covers 2*deltaTime of the remaining way.
	/// </summary>
	private void RotateWheel(int direction){

		// Yaw
		if (direction == 1)
		{
			
			FLWheel.transform.localRotation =  Quaternion.Lerp(FLWheel.transform.localRotation, Quaternion.AngleAxis(-50, Vector3.up), Time.deltaTime * 2);
			FRWheel.transform.localRotation =  Quaternion.Lerp(FLWheel.transform.localRotation, Quaternion.AngleAxis(-50, Vector3.up), Time.deltaTime * 2);
		
		}
		else if (direction == 2)
		{
		
			FLWheel.transform.localRotation =  Quaternion.Lerp(FLWheel.transform.localRotation, Quaternion.AngleAxis(50, Vector3.up), Time.deltaTime * 2);
			FRWheel.transform.localRotation =  Quaternion.Lerp(FLWheel.transform.localRotation, Quaternion.AngleAxis(-50, Vector3.up), Time.deltaTime * 2);
		
		}
		else
		{
			FLWheel.transform.localRotation =  Quaternion.Lerp(FLWheel.transform.localRotation, Quaternion.AngleAxis(0, Vector3.up), Time.deltaTime * 2);
			FRWheel.transform.localRotation =  Quaternion.Lerp(FLWheel.transform.localRotation, Quaternion.AngleAxis(0, Vector3.up), Time.deltaTime * 2);
		}
	}
}
