/*
 * The race HUD on the game UI root: score, speed, distance and level texts, pause with its menu and
 * options, the camera view and control style, the tutorial start, and after a crash the repair
 * countdown and then the end screen. The end screen hides this root while it is up.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour {
	public GameController gameController;
	public JoyStickCtlMenu joyStick;
	public GUIText level;
	public GUIText scoreVal;
	public GUIText speedVal;
	public GUIText distanceVal;
	public bool blueFlag;
	public bool blackFlag;
	public GameObject blackPix;

	public MyButton bt_Pause;
	public MyButton bt_Resume;
	public MyButton bt_Options;
	public GameObject pauseSence;
	public bool pauseFlag;
	public bool disablePause;
	public bool optFLag;
	public bool optOpen;
	public string animiName = "";
	public float animiStartTime;

	public bool courseFlag;
	public TVCouseController tvCouseCtl;
	public CouseController couseCtl;

	public REPAIRESTATE repaireState = REPAIRESTATE.NONE;
	public GameObject repaireSence;
	public MyButton bt_Repaire;
	public GameObject nums;
	public float repaireAnimiTime;
	public int repairePrice;
	public bool repaireOnceFlag = true;
	public GameObject endUIPreferb;
	public bool stopMoveLittleCar;

	public GameObject steerBtns;
	public Vector3[] viewPos;
	public int viewStyle;

	void Awake () {
		// Registers itself as GlobalInf.btCtl so other code can reach the HUD; if several exist,
		// the last to wake wins.
		GlobalInf.btCtl = this;
	}

	void Start () {
		// A tutorial run disables pause and starts the TV or touch tutorial at state 0.
		if(courseFlag){
			disablePause = true;
			if(GlobalInf.isTVMode){
				tvCouseCtl.gameObject.SetActiveRecursively(true);
				tvCouseCtl.couseState = 0;
			}
			else{
				couseCtl.gameObject.SetActiveRecursively(true);
				couseCtl.couseState = 0;
			}
		}
	}

	void Update () {
		if(blackPix.active != blackFlag)
			blackPix.SetActiveRecursively(blackFlag);
		if(animiName != ""){
			// The clip's time is set from real time on every frame, since timeScale 0 would freeze
			// it. Once the clip stops playing, the driving ends.
			pauseSence.animation[animiName].time = Time.realtimeSinceStartup - animiStartTime;
			if(!pauseSence.animation.isPlaying)
				animiName = "";
		}
		// options over the pause menu: wait for its return, then give the pause menu the focus back
		if(optOpen){
			if(!optFLag){
				optOpen = false;
				if(GlobalInf.isTVMode)
					joyStick.SetJoyStickBtn(bt_Options);
			}
			// While options are open, the HUD texts and all input handling below are skipped.
			return;
		}
		scoreVal.text = "" + (int)LevelController.score;
		distanceVal.text = "" + (int)LevelController.sumDistance;
		// Speed is scaled by 3.6, as from metres per second to km/h; a speed of 20 shows 72.
		speedVal.text = "" + (int)(gameController.playerCar.speed * 3.6f);
		// a new difficulty step puts the blue checkpoint on the road ahead; ChangeLevel runs there
		if(!blueFlag && LevelController.levelN + 1 > int.Parse(level.text)){
			blueFlag = true;
			gameController.playerCar.upRoad.SetBluePix();
		}
		if(!GlobalInf.isCrash && !pauseFlag && Input.GetKeyDown(KeyCode.JoystickButton5)){
			// Cycles through the views, wrapping back to 0 after the last, and saves the choice.
			SetView((viewStyle + 1) % viewPos.Length);
			PlayerPrefs.SetInt("viewStyle",viewStyle);
		}

		// Since && binds tighter than ||, Escape works in any mode but joystick button 1 only in
		// TV mode. Both just raise a click flag, handled below in the same frame.
		if(Input.GetKeyDown(KeyCode.Escape) || GlobalInf.isTVMode && Input.GetKeyDown(KeyCode.JoystickButton1)){
			if(pauseFlag)
				bt_Resume.isClick = true;
			else
				bt_Pause.isClick = true;
		}
		if(bt_Pause.isClick){
			bt_Pause.isClick = false;
			// The click is cleared even when pause is refused: disabled for the tutorial, already
			// paused or crashed.
			if(!disablePause && !pauseFlag && !GlobalInf.isCrash){
				pauseFlag = true;
				Time.timeScale = 0;
				AudioController.pauseSounds();
				blackFlag = true;
				pauseSence.SetActiveRecursively(true);
				pauseSence.animation.Play("pauseEnter");
				PlayAnimi("pauseEnter",Time.realtimeSinceStartup);
				if(GlobalInf.isTVMode)
					joyStick.SetJoyStickBtn(bt_Resume);
			}
		}
		if(bt_Resume.isClick){
			bt_Resume.isClick = false;
			// Resume runs whenever clicked, with no check on pauseFlag.
			pauseFlag = false;
			Time.timeScale = 1;
			AudioController.resumeSounds();
			blackFlag = false;
			pauseSence.SetActiveRecursively(false);
			if(GlobalInf.isTVMode)
				joyStick.SetJoyStickBtn(null);
		}
		if(bt_Options.isClick){
			bt_Options.isClick = false;
			optFLag = true;
			optOpen = true;
			pauseSence.SetActiveRecursively(false);
			// A fresh options screen is built from Resources on each click. Update then waits for
			// optFLag to be cleared.
			GameObject optObj = Instantiate(Resources.Load("UI/Options")) as GameObject;
			OptionController optCtl = optObj.GetComponent<OptionController>();
			optCtl.btControl = this;
			optCtl.inGame = true;
			optCtl.Reset();
			if(GlobalInf.isTVMode)
				joyStick.SetJoyStickBtn(optCtl.bt_chooseStyle0);
		}

		// crash: one repair offer a run, counted down by the nums clip, then the end screen
		if(GlobalInf.repaireFlag){
			GlobalInf.repaireFlag = false;
			// Only the first crash of a run offers repair; later ones go straight to EXIT.
			if(repaireOnceFlag){
				repaireOnceFlag = false;
				repaireSence.SetActiveRecursively(true);
				nums.animation.Play("countNum");
				repaireState = REPAIRESTATE.COUNT;
				if(GlobalInf.isTVMode)
					joyStick.SetJoyStickBtn(bt_Repaire);
			}
			else{
				repaireState = REPAIRESTATE.EXIT;
			}
		}
		if(repaireState == REPAIRESTATE.COUNT){
			if(bt_Repaire.isClick){
				bt_Repaire.isClick = false;
				repaireSence.SetActiveRecursively(false);
				// With enough money, the price is paid and saved, and the car is reset on the
				// spot. Otherwise the coin store opens.
				if(GlobalInf.money >= repairePrice){
					GlobalInf.money -= repairePrice;
					PlayerPrefs.SetInt("money",GlobalInf.money);
					PlayerPrefs.Save();
					repaireState = REPAIRESTATE.NONE;
					gameController.playerCar.ResetCarNow();
					if(GlobalInf.isTVMode)
						joyStick.SetJoyStickBtn(null);
				}
				else{
					// the coin store holds the count; closing it resumes from repaireAnimiTime
					repaireAnimiTime = nums.animation["countNum"].time;
					repaireState = REPAIRESTATE.START;
					GameObject payObj = Instantiate(Resources.Load("UI/PaySence")) as GameObject;
					PaySenceController payCtl = payObj.GetComponent<PaySenceController>();
					payCtl.inGame = true;
					payCtl.continueFlag = true;
					payCtl.btCtl = this;
					if(GlobalInf.isTVMode){
						joyStick.preBtnStack.Push(bt_Repaire);
						joyStick.SetJoyStickBtn(payCtl.bt_Moneys[0]);
					}
				}
			}
			else if(!nums.animation.isPlaying){
				repaireState = REPAIRESTATE.EXIT;
			}
		}
		// EXIT is handled in the same frame it is set, hiding the repair panel and putting up the
		// end screen over the black cover.
		if(repaireState == REPAIRESTATE.EXIT){
			repaireState = REPAIRESTATE.NONE;
			repaireSence.SetActiveRecursively(false);
			gameController.GameOver();
			stopMoveLittleCar = true;
			blackFlag = true;
			blackPix.SetActiveRecursively(true);
			GameObject endObj = Instantiate(endUIPreferb) as GameObject;
			endObj.active = true;
			EndUIController endCtl = endObj.GetComponent<EndUIController>();
			if(GlobalInf.isTVMode)
				joyStick.SetJoyStickBtn(endCtl.bt_Restart);
			endCtl.Reset();
		}
	}

	// runs a pauseSence clip on real time, since timeScale is 0 while paused
	public void PlayAnimi(string anim, float startRealtime){
		animiName = anim;
		animiStartTime = startRealtime;
	}

	public void ChangeLevel(){
		// Adds one to the shown level, the number the checkpoint check compares against.
		level.text = "" + (int.Parse(level.text) + 1);
	}

	public void SetControlStyle(){
		// Style 1 shows the steering buttons; the default, 0, hides them.
		GlobalInf.controlStyle = PlayerPrefs.GetInt("controlStyle",0);
		steerBtns.SetActiveRecursively(GlobalInf.controlStyle == 1);
	}

	public void SetView(int view){
		viewStyle = view;
		// Both camera anchors move to the same offset, so view must be a valid index into viewPos.
		gameController.flRoad.camFollowRoad.transform.localPosition = viewPos[view];
		gameController.flRoad.camFollowCar.transform.localPosition = viewPos[view];
	}
}
