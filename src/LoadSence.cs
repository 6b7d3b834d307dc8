/*
 * Runs the one-time global setup, guarded by the static flag, when the scene first wakes. It then
 * loads scene 1 after Platform.lanuchWaitTime seconds. Update clears loadFlag before loading
 * GlobalInf.nextSence, so each request triggers one load.
 */
using UnityEngine;

public class LoadSence : MonoBehaviour {

	//用来判断初始化是否已完成
	public	static bool flag;

	// Use this for initialization
	void Start () {
	}
	
	void Awake()
	{
		//只需执行一次
		if (!flag) {
			//加载静态的全局信息；
			GlobalDefine.init ();
			GlobalInf.soundFlag = PlayerPrefs.GetInt ("soundFlag", 1);
			GlobalInf.musicFlag = PlayerPrefs.GetInt ("musicFlag", 1);
			//加载分辨率信息
			Platform.init ();
			flag=true;
			GlobalInf.LEVELNUM = 5;
			// These arrays are sized by the LEVELNUM of 5 set just above.
			GlobalInf.highestScore = new int[GlobalInf.LEVELNUM];
			GlobalInf.highestScore2 = new int[GlobalInf.LEVELNUM];
			GlobalInf.highestDistance = new int[GlobalInf.LEVELNUM];
			GlobalInf.highestDistance2 = new int[GlobalInf.LEVELNUM];
			StoreDate.GetUnLockLevel();
			Invoke("Fun",Platform.lanuchWaitTime);
		}
	}
	
	public void Fun(){
		Platform.hasWaitFakeLoadingOver = true;
		Platform.disableFakeLoading();
		Application.LoadLevel(1);
	}
	// Update is called once per frame
	void Update () {
		if (GlobalInf.loadFlag) {
			GlobalInf.loadFlag=false;
			Application.LoadLevel(GlobalInf.nextSence);
		}
		}
}
