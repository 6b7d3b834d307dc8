using UnityEngine;

public class ChangeRoadCol : MonoBehaviour {
	public RoadInfo curRoad;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
