/*
 * Rotates this object with a one-finger drag. A moving first touch adds its scaled pixel delta to
 * the stored yaw and pitch, and then doRotate rebuilds the rotation from them.
 */
using UnityEngine;

public class CameraFun : MonoBehaviour {

	float rotationX = 0F;
	float rotationY = 0F;
	
	public float sensitivityX = 1f;
	public float sensitivityY = 1f;
	
	public GameObject target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if( Input.touchCount>0)
		{
			Touch touch=Input.GetTouch(0);
			
			if(touch.phase==TouchPhase.Moved)
			{
				
				rotationX += Input.GetTouch(0).deltaPosition.x * sensitivityX;
				rotationY += Input.GetTouch(0).deltaPosition.y * sensitivityY;
				
				doRotate();
			}
			
		}
	}
	void doRotate()

	{
		// Yaw is set first. Pitch is then multiplied on, so it turns about the already-yawed left
		// axis.
		transform.rotation= Quaternion.AngleAxis(rotationX, Vector3.up) ;
		transform.rotation *= Quaternion.AngleAxis(rotationY, Vector3.left);
	}
}
