/*
 * Pans the level-map camera rig by one-finger or right-mouse drag, keeps it moving after release,
 * and can glide a separate camera object to a target. Dragging adds the scaled delta to posX/posY
 * and keeps that frame's step as speed. After release that step keeps being added while it shrinks
 * by a twentieth each frame. doRotate clamps both values, with a wider X range on small phones,
 * and writes them to this transform. lockCamera halts input, inertia and that write, but not the
 * glide.
 */
using UnityEngine;

public class ChooseLevelCamMove : MonoBehaviour {

	public float speedx =0;
	public float speedy =0;
	
	public float posX;
	public float posY;
	
	public float prePosX;
	public float prePosY;
	public float sensitivityX;
	public float sensitivityY;	
	
	public float lerpPosX;
	public float lerpPosY;
	public bool flag=false;

	public bool lockCamera=false;

	public GameObject cam;

	public Vector3 camStartPos;
	public bool lerpCam=false;
	public float lerpPercent = 0.0f;
	public Vector3 target;
	public Vector3 startPos;

	
	// Use this for initialization
	void Start () {
		
	}
	void Awake(){
	
	}

	
	// Update is called once per frame
	void Update () {
		
		if(lerpCam)
		{
			// At 2 per second a glide from 0 lasts about half a second; Update never resets
			// lerpPercent, so callers set it, camStartPos and target before raising lerpCam.
			lerpPercent+=Time.deltaTime*2;
			cam.transform.position = Vector3.Lerp(camStartPos,target,lerpPercent);
			if(lerpPercent>=1)
			{
				lerpCam =false;
			}
		}

		if(lockCamera)
		{
			return;
		}
		
		if(Input.touchCount > 0) {
			Touch touch = Input.GetTouch(0);
			if(touch.phase == TouchPhase.Moved)
			{
				prePosX = posX;
				prePosY = posY;
				posX+=Input.GetTouch(0).deltaPosition.x*sensitivityX;
				posY+=Input.GetTouch(0).deltaPosition.y*sensitivityY;
				
				speedx = posX-prePosX;
				speedy = posY-prePosY;
				
				flag = false;
			}
		}
		
		
		// handleInput 4 touchend
		if(Input.touchCount > 0)//if the touch number is larger than 0 
		{
			if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				flag = true;
			}
		}	
		
		
		// mouse input
		if(Input.GetMouseButton(1)) {
			prePosX = posX;
			prePosY = posY;
			posX+=Input.GetAxis("Mouse X")*sensitivityX;
			posY+=Input.GetAxis("Mouse Y")*sensitivityY;
	
			speedx = posX-prePosX;
			speedy = posY-prePosY;
			flag = false;
		}
		
		if(Input.GetMouseButtonUp(1)){
			flag=true;
		}

		if(flag){
			posX += speedx;
			posY += speedy;
			// Example: a release speed of 0.2 becomes 0.19, then 0.1805, shrinking each frame
			// without reaching exactly zero.
			speedx-=speedx/20;
			speedy-=speedy/20;
		
		}
		
		doRotate();
	}
	
	void doRotate()
	{
		if (posY > 1.405113f) posY = 1.405113f;
		if (posY < -1.049753f) posY = -1.049753f;
		
		if(GlobalDefine.smallPhone)
		{
			if (posX < -5.441828f) posX = -5.441828f;
			if (posX > 10) posX = 10;
		}
		else
		{
			if (posX < -3.267349f) posX = -3.267349f;
			if (posX > 2.925438f) posX = 2.925438f;			
		}
		
		
		
		// posY drives local Z, while Y keeps the current world Y.
		transform.localPosition=new Vector3(posX , transform.position.y, posY);
	}
}
