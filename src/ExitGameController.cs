/*
 * Runs the quit-confirmation dialog. Reset lays it out for three cases: a touch device where the
 * platform shows a small full-screen panel, a touch device without one, or TV mode with More Games
 * hidden. In the first case the background is hidden and this object is registered as
 * Platform.exitGame. Update turns Escape, and on TV also joystick button 1, into a No click, then
 * acts on the click flags. CloseExitUI hides the dialog and returns control to the main menu.
 */
using UnityEngine;

public class ExitGameController : MonoBehaviour {

	public GameObject buttom;
	public GameObject word;
	public MyButton bt_Yes;
	public MyButton bt_No;
	public MyButton bt_MoreGame;
	public MainMenuControl	mainCtl;
	// Use this for initialization
	void Start () {
	
	}
	
	public void Reset()
	{
		if(!GlobalInf.isTVMode)
		{
			if(Platform.willShowFullScreenSamll())
			{
				buttom.SetActiveRecursively(false);
				
				Platform.showFullScreenSmallExit();
				word.transform.localPosition=new Vector3(0.085f,0.6f,5);
				bt_Yes.transform.localPosition=new Vector3(-0.05f,-0.3f,6);
				bt_No.transform.localPosition=new Vector3(0.05f,-0.3f,6);
				bt_MoreGame.transform.localPosition=new Vector3(0.0f,-0.3f,6);
				Platform.exitGame=this;
				
			}
			else
			{
				buttom.SetActiveRecursively(true);
				
				word.transform.localPosition=new Vector3(0.085f,0.3f,5);
				bt_Yes.gameObject.transform.localPosition=new Vector3(0.0f,0,6);
				bt_No.gameObject.transform.localPosition=new Vector3(0.0f,0,6);	
				bt_MoreGame.gameObject.transform.localPosition=new Vector3(0.0f,0,6);				
				
			}
		}
		else
		{
			buttom.SetActiveRecursively(true);
			
			word.transform.localPosition=new Vector3(0.085f,0.3f,5);
			bt_Yes.transform.localPosition=new Vector3(0.05f,0,6);
			bt_No.transform.localPosition=new Vector3(-0.06f,0,6);
			bt_MoreGame.gameObject.SetActiveRecursively(false);				
			
		}
	}

	
	void Update () {
		if(!GlobalInf.isTVMode)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				bt_No.isClick = true;
			}			
		}
		else
		{
			if(Input.GetKeyDown(KeyCode.Escape)||Input.GetKeyDown(KeyCode.JoystickButton1))
			{
				bt_No.isClick = true;
			}	
		}
			
		
		if(bt_No.isClick)
		{
			// Each click flag is cleared before acting so the action runs once per press.
			bt_No.isClick=false;
			CloseExitUI();
		}
		if(bt_Yes.isClick)
		{
			bt_Yes.isClick = false;
			Application.Quit();
		}
		if(!GlobalInf.isTVMode)
		{
			if(bt_MoreGame.isClick)
			{
				bt_MoreGame.isClick =false;
				Platform.showMoreGames();
			}			
		}
	}
	
	public void CloseExitUI()
	{	
		mainCtl.mainBlackFLag = false;
		mainCtl.optblack.SetActiveRecursively(false);
		Platform.hideFullScreenSmall();
		this.gameObject.SetActiveRecursively(false);
		mainCtl.bt_Play.state=ButtonState.Normal;
		mainCtl.bt_rate.state=ButtonState.Normal;
		mainCtl.bt_Sale.state=ButtonState.Normal;
		if(!GlobalInf.isTVMode)
		{
			mainCtl.bt_Options.state = ButtonState.Normal;
			mainCtl.bt_MoreGames.state=ButtonState.Normal;
		}
		else
		{
			// On TV, focus returns to the button popped from preBtnStack. preBtn is set to the
			// dialog's focused button first so SetJoyStickBtn dims it, then to the restored button
			// so later stick moves start from there.
			mainCtl.joyStick.preBtn = mainCtl.joyStick.curBtn;
			mainCtl.joyStick.SetJoyStickBtn(mainCtl.joyStick.preBtnStack.Pop());
			mainCtl.joyStick.preBtn = mainCtl.joyStick.curBtn;				
		}
		
		
	}
}
