/*
 * Scrolls the wave renderer's shared material texture horizontally at speed per second, wrapping
 * the offset back below 1.
 */
using UnityEngine;

public class RoadMove : MonoBehaviour {
    private float step;

    private float offset = 0;

    public float speed;

    public Renderer wave;

	void Start () {
	
	}

    void Update () 
	{
		step =  speed * UnityEngine.Time.deltaTime;	
		offset += step;
		if(offset > 1)
		{
			offset -= 1;
		}
		wave.sharedMaterial.mainTextureOffset = new Vector2(offset,0);
	}
}
