/*
 * A purchase-confirmation panel for car colors, wheels, stat upgrades, cars and levels. A caller
 * first runs InitialiseCheckBuy or InitialiseCheckBuyUpGrade, which stores the price, type and
 * target, positions the panel and shows the matching caption. Update then polls the button click
 * flags every frame. On yes, it either charges GlobalInf.money and unlocks the item (through
 * UnLockItem, or inline for levels) or sends the player to a money shop. The panel shares state
 * with chooseCarCtl and mainCtl through their public flags, and in TV mode it hands joystick focus
 * back by popping joyStick.preBtnStack.
 */
using UnityEngine;

public class CheckBuyController : MonoBehaviour {
	public     MyButton    bt_yes;
	public     MyButton    bt_cancel;
	public     MyButton    bt_back;
	
	public     GameObject    wordColor;
    public     GameObject    wordWheel;
    public     GameObject    wordCar;
	public 	   GameObject	 wordUpGrade;
	public 	   GameObject	 wordSence;
	
	public     GUIText       money_text;
	/// <summary>
	/// The price set by the Initialise methods and subtracted from GlobalInf.money on confirmation.
	/// </summary>
	public     int           moneyNum;
	
	public     GameObject    checkBuySence;
	
	public     LockButton    lockBtn;
	/// <summary>
	/// The index into chooseCarCtl.colors or wheels. It is only assigned for non-level purchases.
	/// </summary>
	public     int           unlockIndex;
	
	public     ChooseCarController chooseCarCtl;
	
	/// <summary>
	/// Chooses both the caption shown and the purchase path. UPGRADE is only assigned by
	/// InitialiseCheckBuyUpGrade.
	/// </summary>
	public     BUYTYPE       bType;
	/// <summary>
	/// Per UnLockItem's switch, 0 upgrades speed, 1 shift and 2 braking.
	/// </summary>
	public     int		     upType;
	
	/// <summary>
	/// The index into GlobalInf.unLockedLevel. Nothing here assigns it, so it must be set before a
	/// level purchase is confirmed.
	/// </summary>
	public 	   int 			 levelNum;
	public     MainMenuControl mainCtl;
	public     PaySenceController paySence;
	
	public     JoyStickCtlMenu	joyStick;
	
	/// <summary>
	/// Re-applies the caption when the panel is reactivated. Any type other than COLOR, WHEEL, CAR
	/// or LEVEL falls to the upgrade caption.
	/// </summary>
	void OnEnable(){
		if(bType == BUYTYPE.COLOR){
			
			wordColor.SetActiveRecursively(true);
            wordWheel.SetActiveRecursively(false);
            wordCar.SetActiveRecursively(false);
			wordUpGrade.SetActiveRecursively(false);
			wordSence.SetActiveRecursively(false);
		}
		else if(bType == BUYTYPE.WHEEL){
			
			wordColor.SetActiveRecursively(false);
            wordWheel.SetActiveRecursively(true);
            wordCar.SetActiveRecursively(false);
			wordUpGrade.SetActiveRecursively(false);
			wordSence.SetActiveRecursively(false);
		}
		else if(bType == BUYTYPE.CAR){
			wordColor.SetActiveRecursively(false);
            wordWheel.SetActiveRecursively(false);
            wordCar.SetActiveRecursively(true);
			wordUpGrade.SetActiveRecursively(false);
			wordSence.SetActiveRecursively(false);
		}
		else if(bType == BUYTYPE.LEVEL){
			wordColor.SetActiveRecursively(false);
            wordWheel.SetActiveRecursively(false);
            wordCar.SetActiveRecursively(false);
			wordUpGrade.SetActiveRecursively(false);
			wordSence.SetActiveRecursively(true);
		}
		else {
			wordColor.SetActiveRecursively(false);
            wordWheel.SetActiveRecursively(false);
            wordCar.SetActiveRecursively(false);
			wordUpGrade.SetActiveRecursively(true);
			wordSence.SetActiveRecursively(false);
		}
	}
	
	// Update is called once per frame
	void Update () {

		// Escape, and in TV mode also joystick button 1, only raise the cancel flag, so the cancel
		// branch below handles it in the same frame.
		if (!GlobalInf.isTVMode) {
			if (Input.GetKeyDown(KeyCode.Escape))
				{
					bt_cancel.isClick = true;
				}
		} else {
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1)) // key board -- Esc    joy stick -- button 1
			{
				bt_cancel.isClick = true;
			}	
		}
		
		
		 if(bt_yes.isClick){
			bt_yes.isClick = false;
			if(bType != BUYTYPE.LEVEL)
			{
				// Clears any click on the other-view button that landed in the same frame as the
				// purchase.
				chooseCarCtl.bt_OtherViewCar.isClick = false;
			
				// The check uses >= 0, so an exact balance succeeds: with money 100 and price 100,
				// 0 is left and the item unlocks. The level path uses > 0 instead, where the same
				// numbers open the shop.
				if(GlobalInf.money - moneyNum >= 0){
					GlobalInf.money -= moneyNum;
	                chooseCarCtl.SaveMoney();
					if(GlobalInf.isTVMode){
						// Focus returns to the button that opened the panel before the panel is
						// hidden.
						joyStick.SetJoyStickBtn(joyStick.preBtnStack.Pop());
					}
					UnLockItem();
					checkBuySence.SetActiveRecursively(false);
					chooseCarCtl.blackPix.SetActiveRecursively(false);
					chooseCarCtl.exitBlackFlag = true;
					AudioController.playSound(AudioName.effect_ConsumeMoney);
				}
				else {
					// With too little money, this clicks chooseCarCtl's add-money button and sets
					// buyMoneyFlag. The right border exit animation plays only outside the
					// CHOOSECAR state.
					chooseCarCtl.blackFlag = false;
					chooseCarCtl.bt_AddMoney.isClick = true;
					GlobalInf.buyMoneyFlag = true;
					if(chooseCarCtl.switchState != MENUSWITCHSTATE.CHOOSECAR){
						chooseCarCtl.rightBorder.animation.Play("rightBorderExit");
					}
					checkBuySence.SetActiveRecursively(false);
				}
			}
			else{
				
				if(GlobalInf.money - moneyNum > 0){
					// Both the level unlock and the new balance are persisted, through StoreDate
					// and the "money" PlayerPrefs key.
					GlobalInf.unLockedLevel[levelNum] = 1;
					GlobalInf.money -= moneyNum;
					PlayerPrefs.SetInt("money", GlobalInf.money);
					StoreDate.SetUnLockLevel();
					// Moves the main menu on to the level and restores the buttons and heart UI
					// that the purchase had disabled.
					mainCtl.menuState = MENUSWITCHSTATE.MOVETOLEVEL;
					mainCtl.chooseLevelBlackFlag = false;
					mainCtl.chooseLevelCam.lerpPercent = 1.0f;
					mainCtl.levelBuyHartBlackPic.SetActiveRecursively(false);
					mainCtl.levelLockFlag = false;
					mainCtl.bt_OneWay.state = ButtonState.Normal;
					mainCtl.bt_TwoWay.state = ButtonState.Normal;
					mainCtl.moneyUI.gameObject.SetActiveRecursively(false);
					mainCtl.hartUI.gameObject.SetActiveRecursively(true);
					mainCtl.hartUI.ShowHart();
					mainCtl.bt_addHart.state = ButtonState.Normal;
					
					if(GlobalInf.isTVMode){
						joyStick.preBtnStack.Pop();   // bt_buyLevel
						joyStick.SetJoyStickBtn(joyStick.preBtnStack.Pop());   // the stage button: DECIDELEVEL pushes it again
			        }
				}
				else{
					// set shop sence
					GameObject sence = 
						GameObject.
						Instantiate(Resources.Load("UI/PaySence")) as GameObject;
					// The PaySence prefab is loaded and instantiated from Resources. Setting
					// inGame to false and wiring mainCtl tell it that it was opened from the menu,
					// and in TV mode focus starts on its first money button.
					paySence = sence.GetComponent<PaySenceController>();
					paySence.inGame = false;
					paySence.mainCtl = mainCtl;
					if(GlobalInf.isTVMode){
						joyStick.SetJoyStickBtn(paySence.bt_Moneys[0]);
					}
				}
				// Hides the panel whether the level was bought or the shop was opened.
				checkBuySence.SetActiveRecursively(false);
			}
		}
		
		// Cancel and back share one branch, but bt_back's flag is only cleared in the non-level
		// path.
		if(bt_cancel.isClick || bt_back.isClick){
			bt_cancel.isClick = false;
			if(bType != BUYTYPE.LEVEL)
			{
				bt_back.isClick = false;
				chooseCarCtl.blackFlag = false;
				chooseCarCtl.bt_OtherViewCar.isClick = false;
				checkBuySence.SetActiveRecursively(false);
				// Only a cancelled car purchase shows the lock picture again.
				if(bType == BUYTYPE.CAR)
					chooseCarCtl.lockCarPic.SetActiveRecursively(true);
				chooseCarCtl.blackPix.SetActiveRecursively(false);
				chooseCarCtl.exitBlackFlag = true;
				if(GlobalInf.isTVMode){
					// preBtn is set to the cancel button before focus is restored from the stack.
					joyStick.preBtn = bt_cancel;
					joyStick.SetJoyStickBtn(joyStick.preBtnStack.Pop());
				}
			}
			else{
				mainCtl.chooseLevelBlackFlag = false;
				mainCtl.levelBuyHartBlackPic.SetActiveRecursively(false);
				checkBuySence.SetActiveRecursively(false);
				mainCtl.bt_buyLevel.state = ButtonState.Normal;
				mainCtl.bt_addMoney.state = ButtonState.Normal;
				mainCtl.bt_addHart.state = ButtonState.Normal;
				if(GlobalInf.isTVMode){
					joyStick.preBtn = bt_cancel;
					joyStick.SetJoyStickBtn(joyStick.preBtnStack.Pop());
				}
			}
		}
	}
	
	/// <summary>
	/// btn and index are only kept for non-level types, and chooseCarCtl is not touched for levels.
	/// CAR and LEVEL place the panel at (0.22, 0.1, 0) and the other types at the origin. If
	/// UPGRADE is passed here, the captions are left as they were.
	/// </summary>
	public void InitialiseCheckBuy(int money, BUYTYPE type, LockButton btn = null, int index = 0){
		if(type != BUYTYPE.LEVEL)
		{
			chooseCarCtl.blackPix.SetActiveRecursively(true);
			
			unlockIndex = index;
			lockBtn = btn;
		}
		bType = type;
		moneyNum = money;
		this.transform.position = Vector3.zero;
		
		if(bType == BUYTYPE.COLOR){
			
			wordColor.SetActiveRecursively(true);
            wordWheel.SetActiveRecursively(false);
            wordCar.SetActiveRecursively(false);
			wordUpGrade.SetActiveRecursively(false);
			wordSence.SetActiveRecursively(false);
		}
		else if(bType == BUYTYPE.WHEEL){
			wordColor.SetActiveRecursively(false);
            wordWheel.SetActiveRecursively(true);
            wordCar.SetActiveRecursively(false);
			wordUpGrade.SetActiveRecursively(false);
			wordSence.SetActiveRecursively(false);
		}
		else if(bType == BUYTYPE.CAR){
			this.transform.position = new Vector3(0.22f, 0.1f, 0.0f);
			wordColor.SetActiveRecursively(false);
            wordWheel.SetActiveRecursively(false);
            wordCar.SetActiveRecursively(true);
			wordUpGrade.SetActiveRecursively(false);
			wordSence.SetActiveRecursively(false);
		}
		else if(bType == BUYTYPE.LEVEL){
			this.transform.position = new Vector3(0.22f, 0.1f, 0.0f);
			wordColor.SetActiveRecursively(false);
            wordWheel.SetActiveRecursively(false);
            wordCar.SetActiveRecursively(false);
			wordUpGrade.SetActiveRecursively(false);
			wordSence.SetActiveRecursively(true);
		}
		
		// Concatenating with "" turns the int price into the label text.
		money_text.text = "" + money;
	}
	
	/// <summary>
	/// The upgrade variant. index becomes upType (0 to 2), the panel sits at the origin and
	/// wordSence is not changed.
	/// </summary>
	public void InitialiseCheckBuyUpGrade(int money, int index){
		chooseCarCtl.blackPix.SetActiveRecursively(true);
		moneyNum = money;
		this.transform.position = Vector3.zero;
			bType = BUYTYPE.UPGRADE;
			wordColor.SetActiveRecursively(false);
            wordWheel.SetActiveRecursively(false);
            wordCar.SetActiveRecursively(false);
			wordUpGrade.SetActiveRecursively(true);
			money_text.text = "" + money;
			upType = index;
	}
	
	/// <summary>
	/// UnLocks the item.
	/// </summary>
	public void UnLockItem(){
		
		// COLOR and WHEEL unlock the slot, refresh the lock display, record the index in the car's
		// unlock list and send an analytics event. They then reach the lockBtn click at the end,
		// while UPGRADE and CAR return early.
		if(bType == BUYTYPE.COLOR){
			chooseCarCtl.colors[unlockIndex].isLocked = false;
			chooseCarCtl.InitializeLock(chooseCarCtl.colors);
			chooseCarCtl.carList.car.unLockColor.Add(unlockIndex);
			Platform.flurryEvent_onColorBuy(chooseCarCtl.carList.index, unlockIndex);
		}
		else if(bType == BUYTYPE.WHEEL){
			chooseCarCtl.wheels[unlockIndex].isLocked = false;
			chooseCarCtl.InitializeLock(chooseCarCtl.wheels);
			chooseCarCtl.carList.car.unLockWheel.Add(unlockIndex);
			Platform.flurryEvent_onWheelBuy(chooseCarCtl.carList.index, unlockIndex);
		}
		else if(bType == BUYTYPE.UPGRADE){
			
			AudioController.playSound(AudioName.effect_UpgradeValue);
			switch(upType){
			case 0:
				chooseCarCtl.carList.car.speedLevel += 1;
                // The level is raised before indexing, so speedLevel + 1 must stay inside the
                // speed array. For example, going from level 1 to 2 with speed[1] = 80 and
                // speed[2] = 100 gives upSpeedPercent = 80 / 100 = 0.8.
                chooseCarCtl.carList.car.speedVal = chooseCarCtl.carList.car.speed[chooseCarCtl.carList.car.speedLevel];
                chooseCarCtl.upSpeedPercent = (float)chooseCarCtl.carList.car.speed[chooseCarCtl.carList.car.speedLevel - 1] 
	        							/ (float)chooseCarCtl.carList.car.speed[chooseCarCtl.carList.car.speedLevel];
				Platform.flurryEvent_onHandlingBuy(chooseCarCtl.carList.index, 0);
				break;
				
			case 1:
				chooseCarCtl.carList.car.shiftLevel += 1;
                chooseCarCtl.carList.car.shiftVal = chooseCarCtl.carList.car.shift[chooseCarCtl.carList.car.shiftLevel];
                chooseCarCtl.upShiftPercent = (float)chooseCarCtl.carList.car.shift[chooseCarCtl.carList.car.shiftLevel - 1] 
	        							/ (float)chooseCarCtl.carList.car.shift[chooseCarCtl.carList.car.shiftLevel];
				Platform.flurryEvent_onHandlingBuy(chooseCarCtl.carList.index, 1);
				break;
				
			case 2:
				chooseCarCtl.carList.car.brakeLevel += 1;
                chooseCarCtl.carList.car.brakeVal = chooseCarCtl.carList.car.braking[chooseCarCtl.carList.car.brakeLevel];
                chooseCarCtl.upBrakePercent = (float)chooseCarCtl.carList.car.braking[chooseCarCtl.carList.car.brakeLevel - 1] 
	        							/ (float)chooseCarCtl.carList.car.braking[chooseCarCtl.carList.car.brakeLevel];
				Platform.flurryEvent_onHandlingBuy(chooseCarCtl.carList.index, 2);
				break;
			}
			chooseCarCtl.blackFlag = false;
			// needToStore marks the car data for saving by chooseCarCtl, and CountUpVal recomputes
			// the car's values from the new levels.
			chooseCarCtl.needToStore = true;
			chooseCarCtl.CountUpVal(chooseCarCtl.carList.car);
			return;
		}
		else if(bType == BUYTYPE.CAR){
			AudioController.playSound(AudioName.effect_UnlockCar);
			// The unlocked car is written through StoreDate and flushed with PlayerPrefs.Save.
			chooseCarCtl.carList.car.unLock = 1;
			chooseCarCtl.InitBuyBtn();
			chooseCarCtl.blackFlag = false;
			StoreDate.SetPlayerCarInfo(chooseCarCtl.carList.car, chooseCarCtl.carList.index);
			Platform.flurryEvent_onBuyCar(chooseCarCtl.carList.index);
			chooseCarCtl.moneyLabel.animation.Play("moneyExit");
			PlayerPrefs.Save();
			return;
		}
		
		// Clicking the stored LockButton lets its own handler react to the unlock, so lockBtn must
		// be non-null for COLOR and WHEEL purchases.
		lockBtn.isClick = true;
		chooseCarCtl.blackFlag = false;
	}

}
