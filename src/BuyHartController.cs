/*
 * Runs a popup that sells hart in one of three contexts, chosen each frame: a game with endUI, the
 * main menu with mainCtl, or car selection with chooseCarCtl. Each frame the close flag is checked
 * first. Escape sets it, and so does joystick button 1 in TV mode. The two buy buttons are checked
 * next: one adds a single hart for 250 money, the other sets hart to 5 for maxMoneyVal. A
 * successful purchase saves and raises the close flag, so the popup closes on the next frame. With
 * too little money the popup hands over to a payment step and destroys itself.
 */
using UnityEngine;

public class BuyHartController : MonoBehaviour {
	public MyButton bt_Hart0;
	public MyButton bt_Hart1;
	public MyButton bt_CloseBuyHart;
	public GameObject blackPix_hart;
	public EndUIController endUI;
	/// <summary>
	/// Resources path of the payment prefab; only the in-game handler uses it, while the main menu
	/// handler loads "UI/PaySence" directly.
	/// </summary>
	public string paySenceSource;
	public PaySenceController payCtl;
	/// <summary>
	/// True routes input to the endUI handler; otherwise a null mainCtl selects the car-selection
	/// handler.
	/// </summary>
	public bool inGame;
	public ChooseCarController chooseCarCtl;
	public MainMenuControl mainCtl;
	public PaySenceController paySence;
	public GUIText maxMoney;
	/// <summary>
	/// Price to fill hart up to 5; each single purchase recomputes it so the second button stays
	/// current.
	/// </summary>
	public int maxMoneyVal;

	void Awake()
	{

		if (GlobalInf.hart < 4)
		{
			// Charges 200 per missing hart: hart 2 gives (5 - 2) * 200 = 600, and hart 0 gives
			// 1000.
			maxMoneyVal = (5 - GlobalInf.hart) * 200;
			maxMoney.text = "" + maxMoneyVal;
		}
		else
		{
			// At hart 4 or more the price is fixed at 250.
			maxMoneyVal = 250;
			maxMoney.text = "" + maxMoneyVal;
		}
	}


	// Update is called once per frame
	void Update () {
		if (inGame)
		{
			HartButtonController();
		}
		else
		{
			if (mainCtl == null)
			{
				HartButtonControllers();
			}
			else
			{
				HartButtonControllersInMain();
			}
		}
	}
	
	
	public void HartButtonController()
	{
		if (!GlobalInf.isTVMode)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				bt_CloseBuyHart.isClick = true;
			}
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
			{
				bt_CloseBuyHart.isClick = true;
			}
		}
		
		// Checked before the buy buttons, so a close flag raised by a purchase below is handled
		// here on the following frame.
		if (bt_CloseBuyHart.isClick)
		{
			bt_CloseBuyHart.isClick = false;
			blackPix_hart.SetActiveRecursively(false);
			endUI.blackFlag = false;
			endUI.ReAbleBtn();
			// In TV mode, joystick focus goes back to the end screen: first to preBtn, then to the
			// entry popped from preBtnStack.
			if (GlobalInf.isTVMode == true)
			{
				endUI.joySitck.SetJoyStickBtn(endUI.joySitck.preBtn);	
			}
			Destroy(this.gameObject);
			Resources.UnloadUnusedAssets();
			gameObject.SetActiveRecursively(false);
			if (GlobalInf.isTVMode == true)
			{
				endUI.joySitck.SetJoyStickBtn(endUI.joySitck.preBtnStack.Pop());
				endUI.joySitck.preBtn = endUI.joySitck.curBtn;
			}
		}
		
		if (bt_Hart0.isClick)
		{
			bt_Hart0.isClick = false;
			// With 200 money, 200 - 250 = -50, so the payment screen opens instead of a purchase.
			if (GlobalInf.money - 250 < 0)
			{
				GameObject obj = (GameObject) Instantiate(Resources.Load(paySenceSource));
				payCtl = obj.GetComponent<PaySenceController>();
				payCtl.gameObject.SetActiveRecursively(true);
				// Marks the payment screen as in-game and for hart, and hands it the end screen
				// controller.
				payCtl.inGame = true;
				payCtl.continueFlag = false;
				payCtl.hartFlag = true;
				payCtl.endCtl = endUI;
				if (GlobalInf.isTVMode == true)
				{
					endUI.joySitck.SetJoyStickBtn(payCtl.bt_Moneys[0]);
				}
				Destroy(this.gameObject);
				Resources.UnloadUnusedAssets();
				return;
			}
			// Hart and money are written to PlayerPrefs and saved at once, and the end screen
			// money display is refreshed.
			GlobalInf.hart ++;
			PlayerPrefs.SetInt("hart", GlobalInf.hart);
			GlobalInf.money -= 250;
			endUI.moneyUI.SetMoney();
			PlayerPrefs.SetInt("money", GlobalInf.money);
			PlayerPrefs.Save();
			
			if (GlobalInf.hart < 4)
			{
				maxMoneyVal = (5 - GlobalInf.hart) * 200;
				maxMoney.text = "" + maxMoneyVal;
			}
			else
			{
				maxMoneyVal = 250;
				maxMoney.text = "" + maxMoneyVal;
			}
			bt_CloseBuyHart.isClick = true;
			endUI.hartUI.ShowHart();
			
		}
		
		if (bt_Hart1.isClick)
		{
			bt_Hart1.isClick = false;
			if (GlobalInf.money - maxMoneyVal < 0)
			{
				GameObject obj = (GameObject) Instantiate(Resources.Load(paySenceSource));
				payCtl = obj.GetComponent<PaySenceController>();
				payCtl.gameObject.SetActiveRecursively(true);
				payCtl.inGame = true;
				payCtl.continueFlag = false;
				payCtl.hartFlag = true;
				payCtl.endCtl = endUI;
				if (GlobalInf.isTVMode == true)
				{
					endUI.joySitck.SetJoyStickBtn(payCtl.bt_Moneys[0]);
				}
				Destroy(this.gameObject);
				Resources.UnloadUnusedAssets();
				return;
			}
			// Fills hart to 5 whatever the current count, charging the price computed for that
			// count.
			GlobalInf.hart = 5;
			GlobalInf.money -= maxMoneyVal;
			PlayerPrefs.SetInt("hart", GlobalInf.hart);
			PlayerPrefs.SetInt("money", GlobalInf.money);
			PlayerPrefs.Save();
			bt_CloseBuyHart.isClick = true;
			endUI.moneyUI.SetMoney();
			endUI.hartUI.ShowHart();
		}
	}
	
	public void HartButtonControllersInMain()
	{
		if (!GlobalInf.isTVMode)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				bt_CloseBuyHart.isClick = true;
			}
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
			{
				bt_CloseBuyHart.isClick = true;
			}
		}
		
		if (bt_CloseBuyHart.isClick)
		{
			bt_CloseBuyHart.isClick = false;
			// On close in the main menu, the menu's overlay is hidden and its black flag cleared.
			// The one-way, two-way and add-hart buttons return to Normal before the hart display
			// is refreshed.
			mainCtl.levelBuyHartBlackPic.SetActiveRecursively(false);
			mainCtl.chooseLevelBlackFlag = false;
			mainCtl.bt_OneWay.state = ButtonState.Normal;
			mainCtl.bt_TwoWay.state = ButtonState.Normal;
			mainCtl.bt_addHart.state = ButtonState.Normal;
			gameObject.SetActiveRecursively(false);
			mainCtl.hartUI.ShowHart();
			if (GlobalInf.isTVMode == true)
			{
				mainCtl.joyStick.SetJoyStickBtn(mainCtl.joyStick.preBtnStack.Pop());
				mainCtl.joyStick.preBtn = mainCtl.joyStick.curBtn;
			}
			Destroy(gameObject);
			Resources.UnloadUnusedAssets();
			
		}
		
		if (bt_Hart0.isClick)
		{
			bt_Hart0.isClick = false;
			if (GlobalInf.money - 250 < 0)
			{
				// The main menu payment screen gets inGame false and mainCtl, and no hart flag is
				// set.
				GameObject obj = (GameObject) Instantiate(Resources.Load("UI/PaySence"));
				paySence = obj.GetComponent<PaySenceController>();
				paySence.inGame = false;
				paySence.mainCtl = mainCtl;
				if (GlobalInf.isTVMode == true)
				{
					mainCtl.joyStick.SetJoyStickBtn(paySence.bt_Moneys[0]);
				}
				Destroy(this.gameObject);
				Resources.UnloadUnusedAssets();
				return;
			}
			// Unlike the in-game path, nothing is redrawn here; the menu's hart display is
			// refreshed only when the popup closes.
			GlobalInf.hart ++;
			GlobalInf.money -= 250;
			PlayerPrefs.SetInt("hart", GlobalInf.hart);
			PlayerPrefs.SetInt("money", GlobalInf.money);
			PlayerPrefs.Save();
			
			if (GlobalInf.hart < 4)
			{
				maxMoneyVal = (5 - GlobalInf.hart) * 200;
				maxMoney.text = "" + maxMoneyVal;
			}
			else
			{
				maxMoneyVal = 250;
				maxMoney.text = "" + maxMoneyVal;
			}
			bt_CloseBuyHart.isClick = true;
		}
		
		if (bt_Hart1.isClick)
		{
			bt_Hart1.isClick = false;
			if (GlobalInf.money - maxMoneyVal < 0)
			{
				GameObject obj = (GameObject) Instantiate(Resources.Load("UI/PaySence"));
				paySence = obj.GetComponent<PaySenceController>();
				paySence.inGame = false;
				paySence.mainCtl = mainCtl;
				if (GlobalInf.isTVMode == true)
				{
					mainCtl.joyStick.SetJoyStickBtn(paySence.bt_Moneys[0]);
				}
				Destroy(this.gameObject);
				Resources.UnloadUnusedAssets();
				return;
			}
			GlobalInf.hart = 5;
			GlobalInf.money -= maxMoneyVal;
			PlayerPrefs.SetInt("hart", GlobalInf.hart);
			PlayerPrefs.SetInt("money", GlobalInf.money);
			PlayerPrefs.Save();
			bt_CloseBuyHart.isClick = true;
		}
	}
	public void HartButtonControllers()
	{
		if (!GlobalInf.isTVMode)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				bt_CloseBuyHart.isClick = true;
			}
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
			{
				bt_CloseBuyHart.isClick = true;
			}
		}
		
		if (bt_CloseBuyHart.isClick)
		{
			bt_CloseBuyHart.isClick = false;
			// On close in car selection, every wheel and color button also has its isClick
			// cleared, and exitBlackFlag is set on the selection controller.
			chooseCarCtl.blackPix.SetActiveRecursively(false);
			chooseCarCtl.blackFlag = false;
			gameObject.SetActiveRecursively(false);
			for (int i = 0; i < chooseCarCtl.wheels.Count; ++i)
			{
				chooseCarCtl.wheels[i].isClick = false;
			}
			for (int i = 0; i < chooseCarCtl.colors.Count; ++i)
			{
				chooseCarCtl.colors[i].isClick = false;
			}
			Destroy(this.gameObject);
			Resources.UnloadUnusedAssets();
			chooseCarCtl.exitBlackFlag = true;
			if (GlobalInf.isTVMode == true)
			{
				chooseCarCtl.joyStick.SetJoyStickBtn(chooseCarCtl.joyStick.preBtnStack.Pop());
				chooseCarCtl.joyStick.preBtn = chooseCarCtl.joyStick.curBtn;
			}
		}
		
		if (bt_Hart0.isClick)
		{
			bt_Hart0.isClick = false;
			if (GlobalInf.money - 250 < 0)
			{
				// Here too little money spawns no payment screen; instead it raises the selection
				// screen's add-money click and removes its overlay.
				chooseCarCtl.bt_AddMoney.isClick = true;
				chooseCarCtl.blackPix.SetActiveRecursively(false);
				chooseCarCtl.blackFlag = false;
				if (GlobalInf.isTVMode == true)
				{
					chooseCarCtl.joyStick.SetJoyStickBtn(chooseCarCtl.joyStick.preBtnStack.Pop());
				}
				Destroy(this.gameObject);
				Resources.UnloadUnusedAssets();
				return;
			}
			GlobalInf.hart ++;
			// Only hart is written to PlayerPrefs here; money goes through chooseCarCtl.SaveMoney.
			GlobalInf.money -= 250;
			PlayerPrefs.SetInt("hart", GlobalInf.hart);
			chooseCarCtl.SaveMoney();
			chooseCarCtl.ShowHart();
			if (GlobalInf.hart < 4)
			{
				maxMoneyVal = (5 - GlobalInf.hart) * 200;
				maxMoney.text = "" + maxMoneyVal;
			}
			else
			{
				maxMoneyVal = 250;
				maxMoney.text = "" + maxMoneyVal;
			}
			bt_CloseBuyHart.isClick = true;
		}
		
		if (bt_Hart1.isClick)
		{
			bt_Hart1.isClick = false;
			if (GlobalInf.money - maxMoneyVal < 0)
			{
				chooseCarCtl.bt_AddMoney.isClick = true;
				chooseCarCtl.blackPix.SetActiveRecursively(false);
				chooseCarCtl.blackFlag = false;
				if (GlobalInf.isTVMode == true)
				{
					chooseCarCtl.joyStick.SetJoyStickBtn(chooseCarCtl.joyStick.preBtnStack.Pop());
				}
				Destroy(this.gameObject);
				Resources.UnloadUnusedAssets();
				return;
			}
			// Same fill rule as in the other contexts: hart becomes 5 for maxMoneyVal.
			GlobalInf.hart = 5;
			GlobalInf.money -= maxMoneyVal;
			PlayerPrefs.SetInt("hart", GlobalInf.hart);
			chooseCarCtl.SaveMoney();
			chooseCarCtl.ShowHart();
			bt_CloseBuyHart.isClick = true;
		}
	}
}
