/*
 * Holds a RoadInfo reference and a list of path GameObjects; Start and Update do nothing.
 */
using UnityEngine;
using System.Collections.Generic;


public class LoadPathCol : MonoBehaviour
{
    public RoadInfo road;
    // 道路上的预制
    // 路径
    public List<GameObject> dividePath;
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
    
}
