/*
 * Per-car data component on each garage car prefab: scene references for body, shadow, lights and
 * wheels, the chosen color and wheel indices, upgrade levels with their per-level value lists, and
 * the unlock flag, money, prices and acceleration. PlayerCarList passes each instantiated copy,
 * with its index, to StoreDate.GetPlayerCarInfo.
 */
using UnityEngine;
using System.Collections.Generic;


public class PlayerCarInfo : MonoBehaviour
{


 	public GameObject car;
	public GameObject shadow;
	public PLAYER_CAR carType;
 	public Renderer color;
	public Renderer redLight;
	
	public Vector3  FLWheelPos;
	public Vector3  FRWheelPos;
	public Vector3  BLWheelPos;
	public Vector3  BRWheelPos;
	
	public GameObject leftLight;
	public GameObject rightLight;
	public WheelRotate wheelRotate;
	public int wheelIndex = 0;
	
	public int colorIndex = 0;
	public int speedVal=0;
	public int shiftVal=0;
	public int brakeVal=0;

	//Things in choose car
	public List<int> unLockColor;
	public List<int> unLockWheel;
 
	public List<int> speed;
	public List<int> shift;
	public List<int> braking;
	public int speedLevel = 0;
    public int shiftLevel = 0;
	public int brakeLevel = 0;
		
	/// <summary>
	/// PlayerCarList sets this to 1 for car 0 after the stored data is applied, so the first car
	/// always counts as unlocked.
	/// </summary>
	public int unLock=0;
	public int money = 0;
	public float accSpeed = 0.0f;
	
	public int wheelPrice = 0;
	public int colorPrice = 0;
	
	public int defaultColor=0;
	
	public GameObject wheels;




}
