/*
 * Scrolls the wave texture vertically at speed units per second, wrapping the offset back below 1.
 */
using UnityEngine;

public class Wave : MonoBehaviour {

	public Renderer wave;

	public float speed;

	private float step;

	private float offset ;

	void Start () {
	
	}
	
	void Update () 
	{
		step=speed*Time.deltaTime;
		offset+=step;
		if(offset>1) 
		{
			offset-=1;
		}
		wave.sharedMaterial.mainTextureOffset = new Vector2(0,offset);
	
	}
}
