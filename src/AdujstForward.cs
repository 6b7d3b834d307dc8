/*
 * Each frame, turns the object toward the road piece whose RoadInfo came from its last trigger on
 * the ChangeRoadCol layer, except on DIVIDE, LEFT or RIGHT pieces.
 */
using UnityEngine;

public class AdujstForward : MonoBehaviour {
	
	public RoadInfo curRoad;
	
	void Start () {
		
	}
	
	void Update () {
		if (curRoad==null)
		{
			return;
		}
	
		if (curRoad.roadType != ROADTYPE.DIVIDE && curRoad.roadType != ROADTYPE.LEFT && curRoad.roadType != ROADTYPE.RIGHT)
		  {
			transform.rotation = Quaternion.Lerp(transform.rotation, curRoad.transform.rotation, 5 * Time.deltaTime);	
			// Keeps the current speed but points the velocity along the new forward.
			rigidbody.velocity = transform.forward * rigidbody.velocity.magnitude;
		  }
	} 
	
	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("ChangeRoadCol"))
		{
			  curRoad = other.GetComponent<RoadInfo>();
		}
	}
}
