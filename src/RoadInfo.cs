using UnityEngine;
using System.Collections.Generic;

public class RoadInfo : MonoBehaviour {

	//road end point
	public GameObject endPos;

	public ROADTYPE roadType;
	
	//other road end position		set for divide,left,right road
	public GameObject otherEndPos;

	//the paths to choose
	public List<GameObject> path;
	
	public ROADSTYLE roadStyle;

	public GameObject stone;

	public GameObject dam;
	
	public bool ChangeLvFlag;
	
	public bool changeFlag;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
