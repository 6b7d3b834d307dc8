/*
 * Fades a LensFlare as the camera looks away from the light's direction, and scales it further by
 * the camera's pitch.
 */
using UnityEngine;

public class LightRay : MonoBehaviour 
{	
	private static Vector3 STANDARD_FOWARD;
	
	public Transform cameraTransform;
	public LensFlare lights;
	
	
	
	public float xLookAtEndAngle = 25.0f;
	public float xAlphaLerpEndAngle = 75.0f;
	
	public float yAlphaLerpStarAngle = 15.0f;
	public float yAlphaLerpEndAngle = 30.0f;

	public GameObject pivotHolder;
	public GameObject car;
	public bool isBack = false;
	
	public Vector3 lightForward;
		
	void Start () 
	{
		lightForward = Vector3.zero;
		// Uses the chosen car camera when GlobalInf provides one, and the main camera otherwise.
		cameraTransform = GlobalInf.chooseCarCam;
		
		if(cameraTransform == null){
			cameraTransform = Camera.main.transform;
		}
	}
	
	void Update () 
	{
		if(!isBack){
			lightForward = transform.parent.forward;	
		}else {
			lightForward = transform.parent.forward * (-1);	
		}
		// The static is shared by all instances, but it is rewritten here before each use.
		STANDARD_FOWARD = lightForward;
		Vector3 dir = -cameraTransform.transform.forward;
		float angle = Vector3.Angle(dir, STANDARD_FOWARD);
			
		
		float alpha = 1.0f;
		if(angle < xAlphaLerpEndAngle)	
		{
			// With the defaults 25 and 75, an angle of 25 or less gives 1, 50 gives 0.5, and 75 or
			// more gives 0.
			alpha = (angle - xLookAtEndAngle) / (xAlphaLerpEndAngle - xLookAtEndAngle);
			alpha = Mathf.Clamp01(1.0f - alpha);
			
			lights.brightness = alpha;
		}else 
			lights.brightness = 0.0f;
		
		////y -  15-30
		if(angle < xAlphaLerpEndAngle)	
		{
			float camAngleX = cameraTransform.transform.eulerAngles.x;
			
			// eulerAngles.x lies in 0–360, so a pitch of 22.5 halves the brightness, while an
			// upward pitch such as 350 turns it off.
			if(camAngleX < yAlphaLerpEndAngle){
				lights.brightness *= 
				Mathf.Clamp01(1.0f - (camAngleX - yAlphaLerpStarAngle) / (yAlphaLerpEndAngle - yAlphaLerpStarAngle));
			}else{
				lights.brightness = 0.0f;
			}
		}
		
	}
}
