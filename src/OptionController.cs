/*
 * Drives the options screen, whether opened from the main menu or from the pause menu (inGame).
 * Each setting is held in three places that must agree: PlayerPrefs, the GlobalInf fields and the
 * on-screen widgets. Reset loads the prefs and calls SetSound and SetMusic, which switch audio on
 * or off and start a half-second slide of each volume knob. Update then handles button presses,
 * slider drags and those slides. Update also handles returning to the previous screen and opening
 * credits.
 */
using UnityEngine;

public class OptionController : MonoBehaviour {
	public MyButton bt_chooseStyle0;
	public MyButton bt_chooseStyle1;
	public MyButton bt_sound;
	public MyButton bt_music;
	public MyButton bt_return;
	public MyButton bt_soundLine;
	public MyButton bt_musicLine;
    public MyButton bt_credits;

	public GameObject blueDot0;
	public GameObject blueDot1;
	public GameObject blackDot0;
	public GameObject blackDot1;
    public GameObject phoneBorder0;
    public GameObject phoneBorder1;
	public GUITexture soundBlueLine;
	public GUITexture musicBlueLine;
	public GameObject soundBlueBt;
	public GameObject musicBlueBt;
	public GameObject soundBt;
	public GameObject musicBt;
	public GameObject soundOff;
	public GameObject soundOn;
	public GameObject musicOff;
	public GameObject musicOn;
	/// <summary>
	/// Slider positions are fractions from 0 to 1, and the knob's viewport x is percent × 0.36 +
	/// 0.35.
	/// </summary>
	public float soundLinePercent = 0;
	public float musicLinePercent = 0;
	public bool inGame;
	public ButtonController btControl;

	public MainMenuControl mainCtrl;

	/// <summary>
	/// Slide state: the flag runs the slide, the temp value is the saved volume it slides to or
	/// from, the count goes from 0 to 1, and tp holds the last real time for paused frames.
	/// </summary>
	public bool lerpSoundFlag;
	public float soundTempPercent;
	public bool lerpMusicFlag;
	public float musicTempPercent;
    public float countSoundPercent = 0;
    public float tpSoundTime;
    public float countMusicPercent = 0;
    public float tpMusicTime;

    public bool creditsFlag;
    public CreditsController creditCtl;
	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// Setting isClick instead of running the style code directly makes the next Update apply the
	/// saved style exactly as a tap would.
	/// </summary>
	public void Reset(){
		GlobalInf.controlStyle = PlayerPrefs.GetInt ("controlStyle", 0);
		if (GlobalInf.controlStyle == 0)
			bt_chooseStyle0.isClick = true;
		else
			bt_chooseStyle1.isClick = true;
		
		GlobalInf.soundVal = PlayerPrefs.GetInt ("soundVal", 100);
		// The slider takes the saved value only while the channel is on; otherwise it keeps its
		// current percent.
		if (GlobalInf.soundFlag == 1)
			soundLinePercent = GlobalInf.soundVal / 100.0f;
		GlobalInf.musicVal = PlayerPrefs.GetInt ("musicVal", 100);
		if (GlobalInf.musicFlag == 1)
			musicLinePercent = GlobalInf.musicVal / 100.0f;
		
		SetSound ();
		SetMusic ();
		
	}
	// Update is called once per frame
	void Update () {
        // While credits are open, every option button is disabled and Escape is ignored. creditCtl
        // is given a reference back to this controller.
        if (bt_credits.isClick)
        {
            bt_credits.isClick = false;
            creditsFlag = true;
            bt_chooseStyle0.state = ButtonState.Disable;
            bt_chooseStyle1.state = ButtonState.Disable;
            bt_credits.state = ButtonState.Disable;
            bt_music.state = ButtonState.Disable;
            bt_musicLine.state = ButtonState.Disable;
            bt_return.state = ButtonState.Disable;
            bt_sound.state = ButtonState.Disable;
            bt_soundLine.state = ButtonState.Disable;
            GameObject creditsObj = Instantiate(Resources.Load("UI/Credits")) as GameObject;
            creditCtl = creditsObj.GetComponent<CreditsController>();
            creditCtl.optCtl = this;
        }
        if (Input.GetKeyDown(KeyCode.Escape) && !creditsFlag)
        {
            bt_return.isClick = true;
        }
		// Each style button shows its own blue dot and border, hides the other's, and saves the
		// choice. When opened in game, it also applies the style to the running race at once.
		if (bt_chooseStyle0.isClick) {
			bt_chooseStyle0.isClick = false;
			blueDot0.SetActiveRecursively(true);
			blueDot1.SetActiveRecursively(false);
			blackDot0.SetActiveRecursively(false);
			blackDot1.SetActiveRecursively(true);
            phoneBorder0.SetActiveRecursively(true);
            phoneBorder1.SetActiveRecursively(false);
			GlobalInf.controlStyle = 0;
			PlayerPrefs.SetInt ("controlStyle",GlobalInf.controlStyle);
            if (inGame) btControl.SetControlStyle();
		}
		if (bt_chooseStyle1.isClick) {
			bt_chooseStyle1.isClick = false;
			blueDot1.SetActiveRecursively(true);
			blueDot0.SetActiveRecursively(false);
			blackDot1.SetActiveRecursively(false);
			blackDot0.SetActiveRecursively(true);
            phoneBorder1.SetActiveRecursively(true);
            phoneBorder0.SetActiveRecursively(false);
			GlobalInf.controlStyle = 1;
			PlayerPrefs.SetInt ("controlStyle",GlobalInf.controlStyle);
            if (inGame) btControl.SetControlStyle();
		}
		if (bt_sound.isClick) {
			bt_sound.isClick = false;
			// The modulo alternates the value between 0 and 1.
			GlobalInf.soundFlag = PlayerPrefs.GetInt ("soundFlag",1);
			GlobalInf.soundFlag = (GlobalInf.soundFlag + 1) % 2;
			PlayerPrefs.SetInt ("soundFlag",GlobalInf.soundFlag);
			SetSound();
		}
		if (bt_music.isClick) {
			bt_music.isClick = false;
			GlobalInf.musicFlag = PlayerPrefs.GetInt ("musicFlag",1);
			GlobalInf.musicFlag = (GlobalInf.musicFlag + 1) % 2;
			PlayerPrefs.SetInt ("musicFlag",GlobalInf.musicFlag);
			SetMusic();
		}
		// Dragging works only while the channel is on. Android reads the first touch and other
		// platforms read the mouse. The x is clamped to 280 to 568 times screenScale.x pixels
		// before it becomes a viewport x.
		if (bt_soundLine.isTouchEnter && GlobalInf.soundFlag == 1) {
			Vector2 touchPos;
			if(Application.platform == RuntimePlatform.Android)
			{
				Touch touch = Input.GetTouch(0);
				touchPos = touch.position;
			}
			else
			{
				touchPos = (Vector2)Input.mousePosition;
			}
			if(touchPos.x > 568 * GlobalDefine.screenScale.x)touchPos = new Vector2(568 * GlobalDefine.screenScale.x,touchPos.y);
			if(touchPos.x < 280 * GlobalDefine.screenScale.x)touchPos = new Vector2(280 * GlobalDefine.screenScale.x,touchPos.y);
			soundBlueBt.transform.position = new Vector3(touchPos.x/Screen.width,soundBlueBt.transform.position.y,soundBlueBt.transform.position.z);
			// Worked example: a knob at x 0.53 gives (0.53 − 0.35) / 0.36 = 0.5. The bar is then
			// 145 × screenScale.x pixels wide, soundVal is 50 and the effect volume is 0.5.
			soundLinePercent = (soundBlueBt.transform.position.x - 0.35f)/0.36f;
			soundBlueLine.pixelInset = new Rect(0,0,290 * soundLinePercent * GlobalDefine.screenScale.x,soundBlueLine.pixelInset.height);
			// The cast truncates, so a percent of 0.499 is saved as 49.
			GlobalInf.soundVal = (int)(100 * soundLinePercent);
			PlayerPrefs.SetInt("soundVal",GlobalInf.soundVal);
            AudioController.setEffectVolume(soundLinePercent);
		}
		// Works the same as the sound slider, but is also disabled when GlobalDefine.smallPhone is
		// set.
		if (bt_musicLine.isTouchEnter && GlobalInf.musicFlag == 1 && !GlobalDefine.smallPhone) {
			Vector2 touchPos;
			if(Application.platform == RuntimePlatform.Android)
			{
				Touch touch = Input.GetTouch(0);
				touchPos = touch.position;
			}
			else
			{
				touchPos = (Vector2)Input.mousePosition;
			}
			if(touchPos.x > 568 * GlobalDefine.screenScale.x)touchPos = new Vector2(568 * GlobalDefine.screenScale.x,touchPos.y);
			if(touchPos.x < 280* GlobalDefine.screenScale.x)touchPos = new Vector2(280 * GlobalDefine.screenScale.x,touchPos.y);
			musicBlueBt.transform.position = new Vector3(touchPos.x/Screen.width,musicBlueBt.transform.position.y,musicBlueBt.transform.position.z);
			musicLinePercent = (musicBlueBt.transform.position.x - 0.35f)/0.36f;
			musicBlueLine.pixelInset = new Rect(0,0,290 * musicLinePercent * GlobalDefine.screenScale.x,musicBlueLine.pixelInset.height);
			GlobalInf.musicVal = (int)(100 * musicLinePercent);
			PlayerPrefs.SetInt("musicVal",GlobalInf.musicVal);
            AudioController.setMusicVolume(musicLinePercent);
		}

		// In game, this reopens the pause menu and clears btControl's options flag. From the main
		// menu, it restores mainCtrl's view. Both paths then destroy this screen and free unused
		// assets.
		if (bt_return.isClick) {
			bt_return.isClick = false;
			if (inGame){
				btControl.pauseSence.SetActiveRecursively(true);
				btControl.pauseSence.animation.Play("pauseEnter");
				btControl.PlayAnimi("pauseEnter",Time.realtimeSinceStartup);
				btControl.optFLag = false;
				gameObject.SetActiveRecursively(false);
                Platform.showFeatureView(FeatureViewPosType.MIDDLE);
			}else{
				mainCtrl.optFlag = false;
				mainCtrl.optblack.SetActiveRecursively(false);
				mainCtrl.line.animation.Play("lineEnter");
				gameObject.SetActiveRecursively(false);
			}
			Destroy(gameObject);
			Resources.UnloadUnusedAssets();
		}
		// Sound-off slide: the knob moves from the saved value to 0 over half a second, as the
		// count rises at 2 per second.
		if (lerpSoundFlag && GlobalInf.soundFlag == 0) {
			soundLinePercent = Mathf.Lerp (soundTempPercent, 0, countSoundPercent);
			soundBlueBt.transform.position = new Vector3(soundLinePercent* 0.36f + 0.35f,soundBlueBt.transform.position.y,soundBlueBt.transform.position.z);
            soundBlueLine.pixelInset = new Rect(0, 0, 290 * soundLinePercent * GlobalDefine.screenScale.x, 13f * GlobalDefine.screenScale.y);
			// When the game is paused, timeScale and deltaTime are 0, so elapsed real time since
			// tpSoundTime is used instead. SetSound seeds tpSoundTime, so the first paused step
			// does not jump.
			if(Time.timeScale != 0)countSoundPercent += Time.deltaTime * 2;
            else{
                countSoundPercent += (Time.realtimeSinceStartup - tpSoundTime) * 2;
                tpSoundTime = Time.realtimeSinceStartup;
            }
			if(countSoundPercent >= 1){
				soundLinePercent = Mathf.Lerp (soundTempPercent, 0, 1);
				lerpSoundFlag = false;
			}
		}
		// Sound-on slide from 0 back to the saved value. With soundVal 80 at count 0.5, the
		// percent is 0.4 and the knob x is 0.494.
		if (lerpSoundFlag && GlobalInf.soundFlag == 1) {
			soundLinePercent = Mathf.Lerp (0, soundTempPercent, countSoundPercent);
			soundBlueBt.transform.position = new Vector3(soundLinePercent* 0.36f + 0.35f,soundBlueBt.transform.position.y,soundBlueBt.transform.position.z);
			soundBlueLine.pixelInset = new Rect(0,0,290 * soundLinePercent * GlobalDefine.screenScale.x,13f * GlobalDefine.screenScale.y);
            if (Time.timeScale != 0) countSoundPercent += Time.deltaTime * 2;
            else
            {
                countSoundPercent += (Time.realtimeSinceStartup - tpSoundTime) * 2;
                tpSoundTime = Time.realtimeSinceStartup;
            }
			if(countSoundPercent >= 1){
				soundLinePercent = Mathf.Lerp (0, soundTempPercent, 1);
				lerpSoundFlag = false;
			}
		}
		
		// The music slides mirror the sound slides, with their own counter and timestamp.
		if (lerpMusicFlag && GlobalInf.musicFlag == 0) {
			musicLinePercent = Mathf.Lerp (musicTempPercent, 0, countMusicPercent);
			musicBlueBt.transform.position = new Vector3(musicLinePercent* 0.36f + 0.35f,musicBlueBt.transform.position.y,musicBlueBt.transform.position.z);
			musicBlueLine.pixelInset = new Rect(0,0,290 * musicLinePercent * GlobalDefine.screenScale.x,13f * GlobalDefine.screenScale.y);
            if(Time.timeScale != 0)countMusicPercent += Time.deltaTime * 2;
            else{
                countMusicPercent += (Time.realtimeSinceStartup - tpMusicTime) * 2;
                tpMusicTime = Time.realtimeSinceStartup;
            }
			if(countMusicPercent >= 1){
				musicLinePercent = Mathf.Lerp (musicTempPercent, 0, 1);
				lerpMusicFlag = false;
			}
		}
		if (lerpMusicFlag && GlobalInf.musicFlag == 1) {
			musicLinePercent = Mathf.Lerp (0, musicTempPercent, countMusicPercent);
			musicBlueBt.transform.position = new Vector3(musicLinePercent* 0.36f + 0.35f,musicBlueBt.transform.position.y,musicBlueBt.transform.position.z);
			musicBlueLine.pixelInset = new Rect(0,0,290 * musicLinePercent * GlobalDefine.screenScale.x,13f * GlobalDefine.screenScale.y);
            if (Time.timeScale != 0) countMusicPercent += Time.deltaTime * 2;
            else
            {
                countMusicPercent += (Time.realtimeSinceStartup - tpMusicTime) * 2;
                tpMusicTime = Time.realtimeSinceStartup;
            }
			if(countMusicPercent >= 1){
				musicLinePercent = Mathf.Lerp (0, musicTempPercent, 1);
				lerpMusicFlag = false;
			}
		}
	}
	/// <summary>
	/// Reloads the sound flag from PlayerPrefs, defaulting to on. It then shows the matching icon,
	/// moves the toggle knob, turns effects on or off and restarts the slide toward soundVal. Reset
	/// and the sound button both call it.
	/// </summary>
	public void SetSound()
	{
		GlobalInf.soundFlag = PlayerPrefs.GetInt ("soundFlag",1);
		if (GlobalInf.soundFlag == 1) {
			soundOn.SetActiveRecursively (true);
			soundOff.SetActiveRecursively (false);
			soundBt.transform.localPosition = new Vector3 (0.795f, -0.02f, 4f);
            AudioController.turnOnEffect();
		} else {
			soundOn.SetActiveRecursively (false);
			soundOff.SetActiveRecursively (true);
			soundBt.transform.localPosition = new Vector3 (0.84f, -0.02f, 4f);
            AudioController.turnOffEffect();
		}
		soundTempPercent = GlobalInf.soundVal / 100.0f;
		lerpSoundFlag = true;
		countSoundPercent = 0;
        tpSoundTime = Time.realtimeSinceStartup;

		
	}
	/// <summary>
	/// Works the same as SetSound, for music. Outside a race, switching music on also starts the
	/// menu track before unmuting.
	/// </summary>
	public void SetMusic()
	{
		GlobalInf.musicFlag = PlayerPrefs.GetInt ("musicFlag",1);
		if (GlobalInf.musicFlag == 1) {
			musicOn.SetActiveRecursively (true);
			musicOff.SetActiveRecursively (false);
			musicBt.transform.localPosition = new Vector3 (0.795f, -0.02f, 4f);
            if (!inGame)
            {
                AudioController.playMusic(AudioName.music_Menu);
            }
            AudioController.turnOnMusic();
		} else {
			musicOn.SetActiveRecursively (false);
			musicOff.SetActiveRecursively (true);
			musicBt.transform.localPosition = new Vector3 (0.84f, -0.02f, 4f);
            AudioController.turnOffMusic();
			
		}
		musicTempPercent = GlobalInf.musicVal / 100.0f;
		lerpMusicFlag = true;
		countMusicPercent = 0;
        // Seeds the real-time clock, so a slide started while the game is paused measures from
        // now.
        tpMusicTime = Time.realtimeSinceStartup;

	}
}
