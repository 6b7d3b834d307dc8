/*
 * Runs the level-up screen shown over the end screen. On creation it adds a light effect and may
 * open a rate prompt. On back or continue it removes itself and hands control back to endUI,
 * either showing a feature view or restoring the joystick focus.
 */
using UnityEngine;

public class LevelUpUIController : MonoBehaviour {
	public EndUIController endUI;
	public MyButton bt_Continue;
	public GUIText levelUpMoney;
	public GUIText levelUpLevelNum;
	public GameObject goldenLight;
	public GUIText levelUpStage;
	public GameObject lockPic;
	public GameObject wordStage;
	public string lightSource;
	public JoyStickCtlMenu joyStick;
	// Use this for initialization
	void Start () {
	
	}
	
	void Awake(){
		
		if (!GlobalDefine.smallPhone) {
			// This step is skipped when GlobalDefine.smallPhone is set. The effect is parented to
			// the game camera so that it stays in front of the view.
			goldenLight = Instantiate(Resources.Load(lightSource)) as GameObject;
			goldenLight.transform.parent = GlobalInf.gameCam.transform;
			goldenLight.transform.localPosition = new Vector3(0,0,0.9373875f);
			goldenLight.transform.localRotation = Quaternion.identity;
		}
        AudioController.playSound(AudioName.effect_LevelUp);
        // The rate prompt appears only outside TV mode, only while rateFlag is still 0, and only
        // on reaching level 2 or 4.
        if (!GlobalInf.isTVMode && PlayerPrefs.GetInt("rateFlag", 0) == 0)
        {
            if (GlobalInf.playerLevel == 2 || GlobalInf.playerLevel == 4)
            {
                Instantiate(Resources.Load("UI/Rate"));
            }
        }
	}
	void Update(){
		
		if (!GlobalInf.isTVMode) {
				if (Input.GetKeyDown (KeyCode.Escape)) {
					// A just-closed small ad clears openAdFlag first, so this same press falls
					// through to Continue instead of trying to hide the ad again.
					if (GlobalInf.onFullScreenSmallClosed) {
						GlobalInf.onFullScreenSmallClosed = false;
						endUI.openAdFlag = false;
					}

					if (endUI.openAdFlag) {
						endUI.openAdFlag = false;
						Platform.hideFullScreenSmall ();
					} else
						bt_Continue.isClick = true;


				}
		} else {
			if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.JoystickButton1)) {
				if (GlobalInf.onFullScreenSmallClosed) {
					GlobalInf.onFullScreenSmallClosed = false;
					endUI.openAdFlag = false;
				}
				
				if (endUI.openAdFlag) {
					endUI.openAdFlag = false;
					Platform.hideFullScreenSmall ();
				} else
					bt_Continue.isClick = true;
			}
				
		}
		if (bt_Continue.isClick) {
			bt_Continue.isClick = false;
			// Destroy takes effect at the end of the frame, so the rest of this block still runs.
			Destroy (gameObject);
			Destroy(goldenLight);
			Resources.UnloadUnusedAssets();
			endUI.gameObject.SetActiveRecursively(true);
			endUI.newRecord.SetActiveRecursively(false);
			endUI.lvUpState = LEVELUPSTATE.COUNTDONE;
			endUI.moneyUI.SetMoney();
            if (!GlobalInf.isTVMode)
            {
                Platform.showFeatureView(FeatureViewPosType.MIDDLE_LONG);
            }
            else
            {
                // Pop throws if preBtnStack is empty, so in TV mode the button focused before this
                // screen must be on the stack.
                endUI.joySitck.SetJoyStickBtn(endUI.joySitck.preBtnStack.Pop());
            }

		}
	}
}
