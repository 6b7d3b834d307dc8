/*
 * Builds garage cars one at a time from prefab names in carNameList. GetPlayerCarInfo instantiates
 * one under this object and passes its PlayerCarInfo to StoreDate. It then moves the current car
 * into preCar, so RemovePlayerCarInfo can destroy the car shown before.
 */
using UnityEngine;
using System.Collections.Generic;


public class PlayerCarList : MonoBehaviour
{
	public int index = 0;
	public bool switchFlag = false;
	public List<PlayerCarInfo> carList = new List<PlayerCarInfo>();
	public string[] carNameList;
	public PlayerCarInfo car;
	public PlayerCarInfo preCar;
	
	void Start ()
	{
	}


	void Update ()
	{
			
	}

 
    /// <summary>
    /// carList must already hold at least n+1 entries, because slot n is overwritten rather than
    /// added. The unlock for car 0 is applied after StoreDate, so stored data cannot relock it.
    /// </summary>
    public PlayerCarInfo GetPlayerCarInfo(int n)
	{
		GameObject _car = Instantiate(Resources.Load("preferbChooseCar/"+carNameList[n])) as GameObject;
		_car.transform.parent=this.transform;
		_car.transform.localPosition=Vector3.zero;
		carList[n] = _car.GetComponent<PlayerCarInfo>();
		StoreDate.GetPlayerCarInfo(carList[n],n);
		if(n==0){carList[n].unLock=1;}
		preCar = car;
		car= carList[n];
		return carList[n];
		
	}
	
	
	public void RemovePlayerCarInfo()
	{
		Destroy(preCar.gameObject);//主动destroy动态资源
		Resources.UnloadUnusedAssets();//清理消除没有用到的资源
		
	}
	
	public void RemovePlayerCar()
	{
		Destroy(car.gameObject);//主动destroy动态资源
		Resources.UnloadUnusedAssets();//清理消除没有用到的资源
	}
}
