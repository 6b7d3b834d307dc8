/*
 * Runs the TV controls tutorial as a state machine in couseState, which stays idle at -1 until it
 * is set to 0 elsewhere. Each step pauses the game with timeScale 0, shows one prompt panel and
 * the black overlay, and waits for its button or key. It then resumes, hides the panels and uses
 * Invoke with stateNum and ChangeStateNum to move to the next step one second later. The steps run
 * in this order: middle, right, left, view, crash, truck. The last confirmation destroys the
 * tutorial, sets FirstOpenGame and re-enables pausing.
 */
using UnityEngine;

public class TVCouseController : MonoBehaviour {
	public GameObject leftObj;
	public GameObject rightObj;
	public GameObject middleObj;
	public GameObject truckObj;
	public GameObject crashObj;
    public GameObject viewObj;
	public GUITexture leftBlack;
	public GUITexture rightBlack;
	public int couseState = -1;
	public float startTime;
	public GameObject wordMid;
	public GameObject wordLeft;
	public GameObject wordRight;
	public GameObject midPic;
	public GameObject brake;
	public GameObject acc;
	public ButtonController btCtl;
	public int stateNum=0;
	public MyButton bt_check;
	public MyButton bt_checkRight;
	public MyButton bt_checkLeft;
	public MyButton bt_crashOk;
	public MyButton bt_truckOk;
    public MyButton bt_checkView;
	public bool flashLeft = false;
	public bool flashRight = false;
	public bool flashRedDot = false;
	public GUITexture redDot;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Entry states 0, 3, 6, 20 and 9 set up a step and advance at once. States 2, 5, 8 and 22
		// do nothing and only hold the machine until ChangeStateNum fires.
		if (couseState == 0) {
			couseState = 1;
			Time.timeScale = 0;
			btCtl.blackFlag = true;
			StartMid();
			startTime = Time.realtimeSinceStartup;
		}
		if (couseState == 1) {
			// Either the button or a horizontal stick push past 0.7 in either direction clears the
			// first step.
			if(bt_check.isClick || Mathf.Abs(Input.GetAxis("Horizontal"))>0.7f){
				bt_check.isClick = false;
				couseState = 2;
				Time.timeScale = 1;
				CloseCourse();
				stateNum = 3;
				// Invoke runs on scaled time, so timeScale must be back at 1 first; at 0, the next
				// step would never arrive.
				Invoke("ChangeStateNum",1);
			}
			else if(Time.realtimeSinceStartup - startTime > 0.3f){
				flashLeft = !flashLeft;
				startTime = Time.realtimeSinceStartup;
				if(flashLeft)
					redDot.color = new Color(redDot.color.r,redDot.color.g,redDot.color.b,0.156f);
				else
					redDot.color = new Color(redDot.color.r,redDot.color.g,redDot.color.b,0.5f);
			}
		}
		if (couseState == 3) {
			Time.timeScale = 0;
			btCtl.blackFlag = true;
			StartRight();
			couseState = 4;
			startTime = Time.realtimeSinceStartup;
		}
		if (couseState == 4) {
			// GetKey is true for as long as the key is held, unlike the GetKeyDown checks in the
			// later steps.
			if(bt_checkRight.isClick || Input.GetKey(KeyCode.RightAlt)){
				bt_checkRight.isClick = false;
				couseState = 5;
				Time.timeScale = 1;
				CloseCourse();
				stateNum = 6;
				Invoke("ChangeStateNum",1);
			}
			
		}
		if (couseState == 6) {
			Time.timeScale = 0;
			btCtl.blackFlag = true;
			StartLeft();
			couseState = 7;
			startTime = Time.realtimeSinceStartup;
		}
		if (couseState == 7) {
			if(bt_checkLeft.isClick || Input.GetKey(KeyCode.LeftAlt)){
				bt_checkLeft.isClick = false;
				couseState = 8;
				Time.timeScale = 1;
				CloseCourse();
                stateNum = 20;
				Invoke("ChangeStateNum",1);
			}
		}
        if (couseState == 20)
        {
            Time.timeScale = 0;
            btCtl.blackFlag = true;
            StartView();
            couseState = 21;
            
        }
        if (couseState == 21)
        {
            if (bt_checkView.isClick || Input.GetKeyDown(KeyCode.JoystickButton5))
            {
                bt_checkView.isClick = false;
                couseState = 22;
                Time.timeScale = 1;
                CloseCourse();
                stateNum = 9;
                Invoke("ChangeStateNum", 1);
            }
        }
	
		// The crash panel is shown without the black overlay, and no Invoke follows. The last two
		// steps advance only on confirmation.
		if (couseState == 9) {
			crashObj.SetActiveRecursively(true);
			Time.timeScale = 0;
			couseState = 10;
		}
		
		// State 11 is tested before state 10, so the JoystickButton0 press that leaves the crash
		// panel cannot also close the truck panel in the same frame.
		if (couseState == 11) {
			if(bt_truckOk.isClick || Input.GetKeyDown(KeyCode.JoystickButton0)){
				bt_truckOk.isClick = false;
				truckObj.SetActiveRecursively(false);
				couseState = 12;
				// Destroy is deferred to the end of the frame, so the lines after it still update
				// btCtl and PlayerPrefs.
				Destroy(gameObject);
				Resources.UnloadUnusedAssets();
				btCtl.courseFlag = false;
                PlayerPrefs.SetInt("FirstOpenGame", 1);
				btCtl.disablePause = false;
				Time.timeScale = 1;
			}
		}
		if (couseState == 10) {
			if(bt_crashOk.isClick || Input.GetKeyDown(KeyCode.JoystickButton0)){
				bt_crashOk.isClick = false;
				crashObj.SetActiveRecursively(false);
				truckObj.SetActiveRecursively(true);
				couseState = 11;
			}
		}
	}

	/// <summary>
	/// Each Start method shows exactly one panel and hides the other five.
	/// </summary>
	public void StartLeft(){
		leftObj.SetActiveRecursively(true);
		rightObj.SetActiveRecursively(false);
		middleObj.SetActiveRecursively(false);
		truckObj.SetActiveRecursively(false);
		crashObj.SetActiveRecursively(false);
        viewObj.SetActiveRecursively(false);
	}
	public void StartRight(){
		rightObj.SetActiveRecursively(true);
		leftObj.SetActiveRecursively(false);
		middleObj.SetActiveRecursively(false);
		truckObj.SetActiveRecursively(false);
		crashObj.SetActiveRecursively(false);
        viewObj.SetActiveRecursively(false);
	}
	public void StartMid(){
		leftObj.SetActiveRecursively(false);
		rightObj.SetActiveRecursively(false);
		middleObj.SetActiveRecursively(true);
		truckObj.SetActiveRecursively(false);
		crashObj.SetActiveRecursively(false);
        viewObj.SetActiveRecursively(false);
	}
    public void StartView()
    {
        leftObj.SetActiveRecursively(false);
        rightObj.SetActiveRecursively(false);
        middleObj.SetActiveRecursively(false);
        truckObj.SetActiveRecursively(false);
        crashObj.SetActiveRecursively(false);
        viewObj.SetActiveRecursively(true);
    }
	public void CloseCourse(){
		leftObj.SetActiveRecursively(false);
		middleObj.SetActiveRecursively(false);
		rightObj.SetActiveRecursively(false);
		truckObj.SetActiveRecursively(false);
		crashObj.SetActiveRecursively(false);
        viewObj.SetActiveRecursively(false);
		btCtl.blackFlag = false;
	}
	/// <summary>
	/// Called by Invoke; it copies the step queued in stateNum into couseState.
	/// </summary>
	public void ChangeStateNum(){
		couseState = stateNum;
	}
}
