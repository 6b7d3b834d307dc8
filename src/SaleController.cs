/*
 * Runs the timed sale popup. Every frame it shows the remaining sale time from Platform, maps the
 * back key to the close button, and handles buying or closing. Buying spends 50000 coins, unlocks
 * a car and starts play from the main menu. Without enough coins it disables itself and opens the
 * PaySence panel, which keeps a reference back here and restores it on close. Closing returns the
 * main menu to its normal state and destroys the popup.
 */
using UnityEngine;

public class SaleController : MonoBehaviour 
{
	public GUIText hour;
	
	public GUIText min;
	
	public GUIText sec;
	
	public MyButton bt_buy;
	
	public MyButton bt_Close;
	
	public int t;
	
	public int temp;
	
	public MainMenuControl mainCtl;
	
	public GameObject backLight;
	
	public GameObject car;
	
	public JoyStickCtlMenu joyStick;

	/// <summary>
	/// Set in TV mode while the pay panel is open, so the back key does not close this popup
	/// underneath it; PaySenceController clears it.
	/// </summary>
	public bool saleMoneyFlag = false;

	void Start () 
	{
	}
	
	void Awake()
	{
		if(GlobalDefine.smallPhone)
		{
			backLight.SetActiveRecursively(false);
		}
	}

	void Update () 
	{
		SetSaleTime();
		if(!GlobalInf.isTVMode)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				bt_Close.isClick = true;
			}
		}
		else
		{
			if(Input.GetKeyDown(KeyCode.Escape) ||Input.GetKeyDown(KeyCode.JoystickButton1))
			{
				if(!saleMoneyFlag)
				{
					bt_Close.isClick = true;
				}
			}
		}
		if(bt_buy.isClick == true)
		{
			bt_buy.isClick = false;
			// Needs strictly more than 50000; with exactly 50000 coins the pay panel opens
			// instead.
			if(GlobalInf.money - 50000 > 0)
			{
                AudioController.playSound(AudioName.effect_UnlockCar);
			    GlobalInf.money -= 50000;
			    PlayerPrefs.SetInt("money",GlobalInf.money);
                StoreDate.SetCarUnlock(6,7);
                mainCtl.mainBlackFLag = false;
                mainCtl.optblack.SetActiveRecursively(false);
                mainCtl.menuState = MENUSWITCHSTATE.BEGINEND;
                Destroy(gameObject);
                Resources.UnloadUnusedAssets();
                // Setting bt_Play.isClick makes the main menu run its play handling as if the
                // player had clicked it.
                mainCtl.bt_Play.isClick = true;
                PlayerPrefs.SetInt("carIndex",6);
                mainCtl.bt_Play.state = ButtonState.Normal;
                if(GlobalInf.isTVMode)
                {
                    mainCtl.bt_MoreGames.state = ButtonState.Normal;
                    mainCtl.bt_Options.state = ButtonState.Normal;
                }
                mainCtl.bt_rate.state = ButtonState.Normal;
                mainCtl.bt_Sale.state = ButtonState.Normal;
			    PlayerPrefs.Save();
			}
			else
			{
				bt_buy.state = ButtonState.Disable;
				bt_Close.state = ButtonState.Disable;
				car.SetActiveRecursively(false);
				// The new panel's saleCtl is pointed here so its close path restores these buttons
				// and the car.
				GameObject paySenceObj = Instantiate(Resources.Load("UI/PaySence")) as GameObject;
				PaySenceController paySenceCtl = paySenceObj.GetComponent<PaySenceController>();
				paySenceCtl.saleCtl = this;
				if(GlobalInf.isTVMode)
				{
					joyStick.SetJoyStickBtn(paySenceCtl.bt_Moneys[0]);
					joyStick.preBtn = joyStick.curBtn;
					saleMoneyFlag = true;
				}
			}
		}
		if(bt_Close.isClick == true)
		{
			bt_Close.isClick = false;
			gameObject.SetActiveRecursively(false);
			mainCtl.mainBlackFLag = false;
            mainCtl.optblack.SetActiveRecursively(false);
            mainCtl.menuState = MENUSWITCHSTATE.BEGINEND;
            Destroy(gameObject);
            Resources.UnloadUnusedAssets();
            mainCtl.bt_Play.state = ButtonState.Normal;
            if(!GlobalInf.isTVMode)
            {
                mainCtl.bt_MoreGames.state = ButtonState.Normal;
                mainCtl.bt_Options.state = ButtonState.Normal;
            }
            mainCtl.bt_rate.state = ButtonState.Normal;
            mainCtl.bt_Sale.state = ButtonState.Normal;
            if(GlobalInf.isTVMode)
            {
                joyStick.SetJoyStickBtn(joyStick.preBtnStack.Pop());
            }
		}
	}
	
	public void SetSaleTime()
	{
		// A result of -1 leaves the previous text. For example, t=3725 shows 01, 02 and 05; hours
		// do not wrap, so t=360000 shows 100.
		t = Platform.getRemainSaleTime();
		if(t != -1)
		{
			temp = t / 3600;
			if(temp < 10)
			{
				hour.text = "0" + temp;
			}
			else
			{
				hour.text = string.Empty + temp;
			}			
			
			temp = t / 60 % 60;
			if(temp < 10)
			{
				min.text = "0" + temp;
			}
			else
			{
				min.text = string.Empty + temp;
			}
			
			temp = t % 60 ;
			if(temp < 10)
			{
				sec.text = "0" + temp;
			}
			else
			{
				sec.text = string.Empty + temp;
			}
		}
	}
}
