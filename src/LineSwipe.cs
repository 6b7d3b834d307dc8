/*
 * Sweeps a horizontal and a vertical line across the level map, bouncing each between fixed local
 * bounds, and keeps a dot at their crossing. LockToLevel switches to a half-second glide of both
 * lines onto a target's X and Z. backToSwipe resumes sweeping from wherever the lines then stand.
 */
using UnityEngine;

public class LineSwipe : MonoBehaviour {

	public GameObject horizontal;
	public GameObject vertical;
	public GameObject dot;
	public GameObject cam;
	public Vector3 horizontalSpeed;
	public Vector3 verticalSpeed;

	public bool lockState = false;
	public Transform target;
	public Vector3 hStartPos;
	public Vector3 hToPos;
	public Vector3 vStartPos;
	public Vector3 vToPos;
	public float lerpPercent;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!lockState)
		{
			
			horizontal.transform.position+=horizontalSpeed*Time.deltaTime;
			vertical.transform.position+=verticalSpeed*Time.deltaTime;
			// Bounds are tested on local position although the lines are moved in world space.
			if(horizontal.transform.localPosition.z<-26.15924f||horizontal.transform.localPosition.z>27.15431f)
			{
				horizontalSpeed*=-1;
				horizontal.transform.localPosition = new Vector3(horizontal.transform.localPosition.x,horizontal.transform.localPosition.y,Mathf.Clamp(horizontal.transform.localPosition.z,-26.15924f,27.15431f));
			}
			if(vertical.transform.localPosition.x<-41.69223f||vertical.transform.localPosition.x>46.36375f)
			{
				verticalSpeed*=-1;
				vertical.transform.localPosition = new Vector3(Mathf.Clamp(vertical.transform.localPosition.x,-41.69223f,46.36375f),vertical.transform.localPosition.y,vertical.transform.localPosition.z);
			}
		}
		else
		{
			
			
			horizontal.transform.position = Vector3.Lerp(hStartPos,hToPos,lerpPercent);
			vertical.transform.position = Vector3.Lerp(vStartPos,vToPos,lerpPercent);			
			lerpPercent+=Time.deltaTime*2;
			if(lerpPercent>=1)
			{
				// Clamped at 1, so the lines stay pinned on the target until backToSwipe.
				lerpPercent =1;
			}			
			
		}
		
		// The dot takes X from the vertical line and Z from the horizontal one, keeping its own Y.
		dot.transform.localPosition = new Vector3(vertical.transform.localPosition.x,dot.transform.localPosition.y,horizontal.transform.localPosition.z );
	
	}

	public void LockToLevel(Transform tar)
	{
		lockState =true;
		target = tar;
		hStartPos=horizontal.transform.position;
		vStartPos=vertical.transform.position;
		// Each line moves along one axis only: the horizontal line takes the target's Z, the
		// vertical line its X.
		hToPos=new Vector3(horizontal.transform.position.x,horizontal.transform.position.y,tar.position.z);
		vToPos=new Vector3(tar.position.x,vertical.transform.position.y,vertical.transform.position.z);
		lerpPercent=0;
	}
	
	public void backToSwipe()
	{
		lockState = false;
	}
		
}
