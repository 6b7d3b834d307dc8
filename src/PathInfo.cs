using UnityEngine;
using System.Collections.Generic;

public class PathInfo : MonoBehaviour {
	public List<AIMoveCtrl> aiCars;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void AddCar(AIMoveCtrl car){
		aiCars.Add(car);
		aiCars.Sort(campareDis);
	}
	
	static int campareDis(AIMoveCtrl X, AIMoveCtrl Y){
        Vector3 s = X.transform.position;
        return s.z.CompareTo(Y.transform.position.z);
	}
	
	public void RemoveCar(){
		aiCars.RemoveAt(0);
	}
}
