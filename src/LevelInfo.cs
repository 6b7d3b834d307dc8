/*
 * Data holder for one level marker: number, lock state, best score and its lock icon, dot and ring
 * objects.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour {
		
	
	public int levelNum = 0;
	public bool isLock;
	public int hightestScorce = 0;
	public GameObject lockIcon;
	public GameObject dot;
	public GameObject outCircle;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}	
}
