using UnityEngine;

public class Wave : MonoBehaviour {

	public Renderer wave;

	public float speed;

	private float random;

	private float xx ;

	void Start () {
	
	}
	
	void Update () 
	{
		random=speed*Time.deltaTime;
		xx+=random;
		if(xx>1) 
		{
			xx-=1;
		}
		wave.sharedMaterial.mainTextureOffset = new Vector2(0,xx);
	
	}
}
