/*
 * Runs a guided tutorial as a state machine in Update, driven by couseState; nothing happens while
 * it stays at its initial -1, and setting it to 0 starts the sequence. Each show state pauses the
 * game with Time.timeScale = 0, raises the ButtonController's blackFlag and activates one panel.
 * The matching wait state resumes time on its button click, hides every panel through CloseCourse,
 * and schedules ChangeStateNum one second later to jump to the next show state held in stateNum.
 * After the crash and truck panels are dismissed, the object destroys itself and records
 * FirstOpenGame.
 */
using UnityEngine;

public class CouseController : MonoBehaviour {
	
	public GameObject leftObj;
	public GameObject rightObj;
	public GameObject middleObj;
	public GameObject truckObj;
	public GameObject crashObj;
	public GUITexture leftBlack;
	public GUITexture rightBlack;
	public float startTime;
	/// <summary>
	/// States: 0/3/6 show a panel, 1/4/7 wait for a click, 2/5/8 idle during the one-second delay,
	/// 9 to 11 handle the crash and truck panels, 12 is finished.
	/// </summary>
	public int couseState = -1;
	public GameObject wordMid;
	public GameObject wordLeft;
	public GameObject wordRight;
	public GameObject midPic;
	public GameObject brake;
	public GameObject acc;
	public ButtonController btCtl;
	
	/// <summary>
	/// Target state that ChangeStateNum copies into couseState once the Invoke delay ends.
	/// </summary>
	public int stateNum = 0;
	public MyButton bt_check;
	public MyButton bt_checkRight;
	public MyButton bt_checkLeft;
	public MyButton bt_crashOk;
	public MyButton bt_truckOk;
	
	public bool flashLeft = false;
	public bool flashRight = false;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// show
		if(couseState == 0){
			// Advancing before StartMid makes this show block run on one frame only.
			couseState = 1;
			Time.timeScale = 0;
			btCtl.blackFlag = true;
			StartMid();
		}
		// wait for click bt_check
		if(couseState == 1 && bt_check.isClick == true){
			bt_check.isClick = false;
			couseState = 2;
			Time.timeScale = 1;
			CloseCourse();
			stateNum = 3;
			// Invoke counts scaled time, so this one-second delay only elapses because timeScale
			// was set back to 1 above.
			Invoke("ChangeStateNum",1f);
		}
		// show
		if(couseState == 3){
			Time.timeScale = 0;
			btCtl.blackFlag = true;
			StartRight();
			couseState = 4;
			// Blink timer baseline; it uses realtimeSinceStartup because scaled time is frozen
			// while timeScale is 0.
			startTime = Time.realtimeSinceStartup;
		}
		// wait for click bt_checkRight
		if(couseState == 4){
			if(bt_checkRight.isClick == true){
				bt_checkRight.isClick = false;
				couseState = 5;
				Time.timeScale = 1;
				CloseCourse();
				stateNum = 6;
				Invoke("ChangeStateNum",1f);
			}
			else{
				// Every 0.3 real seconds the overlay alpha toggles between 0.156 and 0.31;
				// flashLeft is the toggle for both the right and the left step.
				if((Time.realtimeSinceStartup - startTime) > 0.3f){
					flashLeft = ! flashLeft;
					startTime =  Time.realtimeSinceStartup;
					if(flashLeft){
						rightBlack.color = new Color(rightBlack.color.r,rightBlack.color.g,rightBlack.color.b,0.156f);
					}
					else{
						rightBlack.color = new Color(rightBlack.color.r,rightBlack.color.g,rightBlack.color.b,0.31f);
					}
				}
			}
		}
		if(couseState == 6){
			Time.timeScale = 0;
			btCtl.blackFlag = true;
			StartLeft();
			couseState = 7;
			startTime = Time.realtimeSinceStartup;
		}
		if(couseState == 7){
			if(bt_checkLeft.isClick == true){
				bt_checkLeft.isClick = false;
				couseState = 8;
				Time.timeScale = 1;
				CloseCourse();
				stateNum = 9;
				Invoke("ChangeStateNum",1f);

			}
			else{
				if((Time.realtimeSinceStartup - startTime) >0.3f){
					flashLeft = ! flashLeft;
					startTime =  Time.realtimeSinceStartup;
					if(flashLeft){
						leftBlack.color = new Color(leftBlack.color.r,leftBlack.color.g,leftBlack.color.b,0.156f);
					}
					else{
						leftBlack.color = new Color(leftBlack.color.r,leftBlack.color.g,leftBlack.color.b,0.31f);
					}
				}
			}
		}
		if(couseState == 9){
			// The crash panel pauses time but, unlike the earlier steps, does not set blackFlag.
			crashObj.SetActiveRecursively(true);
			Time.timeScale = 0;
			couseState = 10;
		}
		if(couseState == 10 && bt_crashOk.isClick == true){
			bt_crashOk.isClick = false;
			crashObj.SetActiveRecursively(false);
			truckObj.SetActiveRecursively(true);
			couseState = 11;
		}
		if(couseState == 11 && bt_truckOk.isClick == true){
			bt_truckOk.isClick = false;
			truckObj.SetActiveRecursively(false);
			couseState = 12;
			// Destroy is deferred to the end of the frame, so the cleanup lines below still run.
			Destroy(gameObject);
			Resources.UnloadUnusedAssets();
			btCtl.courseFlag = false;
			PlayerPrefs.SetInt("FirstOpenGame",1);
			btCtl.disablePause = false;
			Time.timeScale = 1;
			GlobalInf.popSale = true;
		}
			
		
	}
	/// <summary>
	/// Each Start method activates one tutorial panel and deactivates the other four.
	/// </summary>
	public void StartLeft(){
		//show
		leftObj.SetActiveRecursively(true);
		rightObj.SetActiveRecursively(false);
		middleObj.SetActiveRecursively(false);
		truckObj.SetActiveRecursively(false);
		crashObj.SetActiveRecursively(false);
	}
	public void StartRight(){
		//show
		rightObj.SetActiveRecursively(true);
		leftObj.SetActiveRecursively(false);
		middleObj.SetActiveRecursively(false);
		truckObj.SetActiveRecursively(false);
		crashObj.SetActiveRecursively(false);
	}
	public void StartMid(){
		leftObj.SetActiveRecursively(false);
		rightObj.SetActiveRecursively(false);
		middleObj.SetActiveRecursively(true);
		truckObj.SetActiveRecursively(false);
		crashObj.SetActiveRecursively(false);
	}
	public void CloseCourse(){
		leftObj.SetActiveRecursively(false);
		middleObj.SetActiveRecursively(false);
		rightObj.SetActiveRecursively(false);
		truckObj.SetActiveRecursively(false);
		crashObj.SetActiveRecursively(false);
		// Clearing blackFlag returns control of the black overlay to the ButtonController.
		btCtl.blackFlag = false;

	}
	/// <summary>
	/// Called by name through Invoke, one second after a wait state is left.
	/// </summary>
	public void ChangeStateNum(){
		couseState = stateNum;
	}
}
