/*
 * Moves a train beside the road when GameControl requests one. Update places the train, loading it
 * from Resources by trainName if needed, at an offset from the second road segment. It then moves
 * the train each frame until it is more than 260 units from the player, destroys it and clears
 * hasATrain.
 */
using UnityEngine;

public class GameModeInfo : MonoBehaviour {
	
	public static GAMEMODE gameMode;
	public static GAMETYPE gameType;
	
	//获取所处路段的TempRoad的脚本组件
	public	 tempRoadInfo	tempRoad;

	public GameObject train;
	
	public CtrlPlayerCar playerCar;
	//获取子道路
	public SubRoadPool subRoadPool;

	public string trainName;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if (GameControl.needATrain&&GameControl.hasATrain==false) {
			if(train==null){
				train=Instantiate(Resources.Load(trainName)) as GameObject;
			}
			train.transform.position = new Vector3(tempRoad.roadList[1].transform.position.x-10.5f,tempRoad.roadList[1].transform.position.y+1.82f,tempRoad.roadList[1].transform.position.z-120);
			GameControl.hasATrain=true;
			GameControl.needATrain = false;
			subRoadPool.narrowCount = 0;
			AudioController.playSound(AudioName.effect_train);
		}
		if (GameControl.hasATrain==true) {
			// The train always travels 20 units per second faster than playerCar.speed.
			train.transform.position = train.transform.position+train.transform.forward*(playerCar.speed+20)*Time.deltaTime;
			if (Vector3.Distance(playerCar.transform.position,train.transform.position)>260) {
				train.SetActiveRecursively(false);
				GameControl.hasATrain=false;
				// After Destroy, Unity's null check treats train as null, so the next request
				// loads a fresh instance.
				Destroy(train);
				AudioController.stopSound(AudioName.effect_train);
				Resources.UnloadUnusedAssets();
			}
		}
	}
}
