/*
 * Handles the rate prompt. Rate opens the platform rating, stores rateFlag as 1 in PlayerPrefs and
 * then closes the same way as Later. Later, Escape or TV joystick button 1 destroys the prompt and
 * restores the level-up screen's joystick focus in TV mode.
 */
using UnityEngine;

public class RateController : MonoBehaviour 
{
	public bool inGame = false;
	
	public MyButton bt_later;
	
	public MyButton bt_Rate;
	
	public LevelUpUIController lvUpCtl;

	public MainMenuControl mainCtl;

	void Start () 
	{
	
	}
	
	void Update () 
	{
		if(!GlobalInf.isTVMode)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				bt_later.isClick = true;
			}
		}
		else
		{
			if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
			{
				bt_later.isClick = true;
			}
		}
		if(bt_Rate.isClick == true)
		{
			bt_Rate.isClick = false;
			bt_later.isClick = true;
			Platform.rating();
			PlayerPrefs.SetInt("rateFlag",1);
		}
		
		if(true == bt_later.isClick)
		{
			bt_later.isClick = false;
			if(GlobalInf.isTVMode)
			{
				lvUpCtl.joyStick.SetJoyStickBtn(lvUpCtl.joyStick.preBtnStack.Pop());
			}
			Destroy(gameObject);
			Resources.UnloadUnusedAssets();
		}
	}
}
