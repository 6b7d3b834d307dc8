/*
 * Counts overtakes: when a non-TRUCK AI car leaves this trigger while player.speed is at least
 * 28.8, overTakeFlag is set and LevelController.overTake goes up by one.
 */
using UnityEngine;

public class OvertakeCount : MonoBehaviour {
	public CtrlPlayerCar player;
	public bool overTakeFlag = false; 
	public LoadPath aiCar;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.layer == LayerMask.NameToLayer("AICar"))
		{
			aiCar = other.gameObject.GetComponent<LoadPath>();
			if(aiCar.ai.aiCar.carType != CARTYPE.TRUCK && player.speed >= 28.8)
			{
				overTakeFlag = true;
				LevelController.overTake += 1;
			}
		}
	}
}
