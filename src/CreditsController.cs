/*
 * Closes the credits panel: Escape, or in TV mode also joystick button 1, becomes a click on
 * bt_close. Handling that click clears the options controller's creditsFlag, sets its listed
 * buttons back to Normal, destroys this object and unloads unused assets.
 */
using UnityEngine;

public class CreditsController : MonoBehaviour {
	
	public OptionController optCtl;
	public MyButton bt_close;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(!GlobalInf.isTVMode){
			if (Input.GetKeyDown(KeyCode.Escape)){
				bt_close.isClick = true;
			}
		}else{
			if (Input.GetKeyDown(KeyCode.Escape) ||
			    Input.GetKeyDown(KeyCode.JoystickButton1)) {
				bt_close.isClick = true;
			}
		}
			if(bt_close.isClick == true){
				bt_close.isClick = false;
			optCtl.creditsFlag = false;
			// The options buttons are set back to Normal so they respond again once the credits
			// panel is gone.
			optCtl.bt_chooseStyle0.state = ButtonState.Normal;
			optCtl.bt_chooseStyle1.state = ButtonState.Normal;
			optCtl.bt_credits.state = ButtonState.Normal;
			optCtl.bt_music.state = ButtonState.Normal;
			optCtl.bt_musicLine.state = ButtonState.Normal;
			optCtl.bt_return.state = ButtonState.Normal;
			optCtl.bt_sound.state = ButtonState.Normal;
			optCtl.bt_soundLine.state = ButtonState.Normal;
			Destroy(gameObject);
			Resources.UnloadUnusedAssets();
		}
	}
}
