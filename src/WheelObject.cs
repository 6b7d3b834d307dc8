using UnityEngine;

public class WheelObject : MonoBehaviour {
	public GameObject FLWheel;
	public GameObject FRWheel;
	public GameObject BLWheel;
	public GameObject BRWheel;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
