using UnityEngine;

public class RoadMove : MonoBehaviour {
    private float random;

    private float xx = 0;

    public float speed;

    public Renderer wave;

	void Start () {
	
	}

    void Update () 
	{
		random =  speed * UnityEngine.Time.deltaTime;	
		xx += random;
		if(xx > 1)
		{
			xx -= 1;
		}
		wave.sharedMaterial.mainTextureOffset = new Vector2(xx,0);
	}
}
