using UnityEngine;

public class Line : MonoBehaviour {
    public AIMoveCtrl[] line = new AIMoveCtrl[4];
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public AIMoveCtrl GetFastestCar()
    {
        int index = 0;
        for(int i = 1;i < 4;i++)
        {
            if(line[i].transform.position.z > line[index].transform.position.z)
            {
                index = i;
            }
        }
        return line[index];
    }
}
