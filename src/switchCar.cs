using UnityEngine;
using System.Collections.Generic;

public class switchCar : MonoBehaviour {

	public PlayerCarList cList;

	public bool left=false;

	public GameObject buttom;

	public GameObject cam;

	public List<GameObject> colorButton;

	public Rect rc;

	// Use this for initialization
	void Start () {
		
		 
	}
	
	// Update is called once per frame
	void Update () {
	 
	}
}
