/*
 * Copies the target's rotation and local scale, not position, each frame.
 */
using UnityEngine;

public class followTheLight : MonoBehaviour 
{
	
	public Transform target;
	
	void Start () {
		
	}
	
	void Update () 
	{
		transform.rotation = target.rotation;
		transform.localScale = target.localScale;
	}
}
