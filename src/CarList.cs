using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class carInfo
{
	public GameObject car;
	public CARTYPE carType;
	public Renderer color;
}
public class CarList : MonoBehaviour {

	public List<carInfo>  carList=new List<carInfo>();

	public int index=0;

	public bool switchFlag=false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
