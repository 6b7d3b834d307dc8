using UnityEngine;
using System.Collections.Generic;

public class PathList : MonoBehaviour {
	public List<GameObject> pathList;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
