using UnityEngine;
using System.Collections.Generic;

public class WheelInfo : MonoBehaviour {
	public List<WheelObject> wheelList;
	public List<WheelObject> tempWheelList;
	public int tempIndex = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void NextIndex(){
		tempIndex++;
		tempIndex %= 2;
	}
}
