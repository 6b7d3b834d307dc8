/*
 * Runs a money drop in states 0 to 2. When the player car comes within 40 units, it shows this
 * pickup and plays the security car's DropMoney animation. Once that animation ends, it changes
 * that car's speed and detaches the pickup so it stays on the road.
 */
using UnityEngine;

public class DropMoney : MonoBehaviour {

	public CtrlPlayerCar playerCar;
	public LoadPath securiCar;
	public GameObject transformParent;

	public int state=0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(Vector3.Distance(playerCar.transform.position,transform.position)<40 && state==0)
		{
			this.gameObject.SetActiveRecursively(true);
			securiCar.animation.Play("DropMoney");
			state=1;
		}

		if(state==1 && !securiCar.animation.isPlaying)
		{
			// On a four-to-two section, the car stops when it is on path 0 or 3. Otherwise it
			// gains 20 speed.
			if(securiCar.ai.curRoad.roadType==ROADTYPE.FOUR_TWO
			   && (securiCar.ai.aiCar.pathNum==0 || securiCar.ai.aiCar.pathNum==3))
			{
					securiCar.ai.aiCar.speed=0;
			}else
			{
				securiCar.ai.aiCar.speed+=20;
			}
			transform.parent=null;
			state=2;
		}
	
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer==LayerMask.NameToLayer("PlayerCar"))
		{
			this.gameObject.SetActiveRecursively(false);
			GlobalInf.guiAnimi.moneyPos=transform.position;
			transform.parent=transformParent.transform;
			transform.localPosition=new Vector3(0,1.861345f,-1.162041f);
			LevelController.dollorPurse++;
			GlobalInf.guiAnimi.eatMoneyFlag=true;
			AudioController.playSound(AudioName.effect_PickMoney);

		}
	}
}
