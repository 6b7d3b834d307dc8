using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// this class instance is contained by [class RoadPool].
///  Store the road info that current appeared.
///  Some of the Road is story line road, These I need count.
///  Not active enough.
/// </summary>
public class tempRoadInfo : MonoBehaviour {

	public List<RoadInfo> roadList;

	public bool hasDivide=false;

	public bool isNarrow=false;

	public int[] roadTypeCount; 

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
