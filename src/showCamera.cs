/*
 * An orbit camera. While lockCamera is set, it eases yaw toward a fixed heading and pitch toward
 * 0. Otherwise touch drags, right-mouse drags or TV-mode axes turn it. After a release, the last
 * per-frame change keeps turning it and slowly dies away.
 */
using UnityEngine;

public class showCamera : MonoBehaviour {

	public float rotationX = 0F;
	public float rotationY = 0F;

	public float preRotationX=0f;
	public float preRotationY=0f;

	public float lerpRotationX=0f;
	public float lerpRotationY=0f;

	public float speedx=0.5f;
	public float speedy=0.5f;
	
	public float sensitivityX = 1f;
	public float sensitivityY = 1f;
	
	public GameObject target;

	public bool flag=false;

	public bool lockCamera=false;

	public float lerpPercent=0f;

	void Start () {
	
	}

	void Awake()
	{
		// Starts locked with the ease already complete, so nothing moves until lerpPercent is
		// lowered or the lock is cleared.
		lockCamera=true;
		lerpPercent=1;
	}
	
	// Update is called once per frame
	void Update () {
		rotationX=rotationX%360;

		if(lockCamera==true)
		{
			if(lerpPercent>=1) return;
			// The two yaw targets, 147.5 and -212.5, are 360 degrees apart, so they give the same
			// heading. Which one is used depends on the sign of the current yaw.
			if(rotationX>0f)
			{
			rotationX=Mathf.Lerp(lerpRotationX,147.5f,lerpPercent);
			rotationY=Mathf.Lerp(lerpRotationY,0,lerpPercent);
			}
			else
			{
			rotationX=Mathf.Lerp(lerpRotationX,-212.5f ,lerpPercent);
			rotationY=Mathf.Lerp(lerpRotationY,0,lerpPercent);
			}
			lerpPercent+=Time.deltaTime*1.5f;
			if(lerpPercent>=1)
				lerpPercent=1;
			transform.rotation= Quaternion.AngleAxis(rotationX, Vector3.up) ;
			transform.rotation*= Quaternion.AngleAxis(rotationY, Vector3.left);
		}
		else
		{
			if( Input.touchCount>0)
			{
				Touch touch=Input.GetTouch(0);
				
				if(touch.phase==TouchPhase.Moved)
				{
					preRotationX=rotationX;
					preRotationY=rotationY;
					rotationX += Input.GetTouch(0).deltaPosition.x * sensitivityX;
					rotationY += Input.GetTouch(0).deltaPosition.y * sensitivityY;
					speedx=rotationX-preRotationX;
					speedy=rotationY-preRotationY;
					flag=false;
				}
				
			}
			if( Input.touchCount>0)
			{
				if(Input.GetTouch(0).phase==TouchPhase.Ended)
				{
					flag=true;
				}
				
			}
				if( Input.GetMouseButton(1))
				{
					preRotationX=rotationX;
					preRotationY=rotationY;
					rotationX += Input.GetAxis("Mouse X") * sensitivityX;
					rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
					speedx=rotationX-preRotationX;
					speedy=rotationY-preRotationY;
					flag=false;
				}
			
			if(GlobalInf.isTVMode)
			{
				preRotationX=rotationX;
				preRotationY=rotationY;
				rotationX += Input.GetAxis("Horizontal") * sensitivityX*-1;
				rotationY += Input.GetAxis("Vertical") * sensitivityY;
				
			}
			if( Input.GetMouseButtonUp(1))
			{
				flag=true;
			}
			
			// Inertia adds the last delta each frame and shrinks it by one twentieth. For example,
			// a 20-degree flick adds 20, then 19, then 18.05, and so on.
			if(flag)
			{
				rotationX+=speedx;
				rotationY+=speedy;
				speedx-=speedx/20;
				speedy-=speedy/20;
				
			}
			
			doRotate();
		}
	}
	void doRotate()
	{
		//limit
		if(rotationY< -85)
		{rotationY=-85;}
		if(rotationY>0)
		{rotationY=0;}

		transform.rotation= Quaternion.AngleAxis(rotationX, Vector3.up) ;
		transform.rotation *= Quaternion.AngleAxis(rotationY, Vector3.left);
	}
}
