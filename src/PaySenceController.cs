/*
 * Runs the coin purchase panel. Each frame it starts billing for the first price button clicked
 * and, when Platform.currentActivity is null, credits the coins itself and saves them. When
 * GlobalInf.payDone is set, it refreshes the money displays of whichever controllers are linked.
 * Escape, plus joystick button 1 in TV mode, counts as a click on the close button. Closing hands
 * control back to the screen picked by which reference or flag is set (saleCtl first, then
 * mainCtl, buyMoneyFlag or chooseCarCtl outside a game, continueFlag or hartFlag in a game), then
 * destroys the panel.
 */
using UnityEngine;

public class PaySenceController : MonoBehaviour
{
    /// <summary>
    /// Index i of this array is passed to Platform.callBilling and also selects
    /// Platform.COINS_ADD[i], so both must follow this array's order.
    /// </summary>
    public MyButton[] bt_Moneys;

    public ChooseCarController chooseCarCtl;

    public MyButton bt_closePaySence;

    /// <summary>
    /// Picks the close path: false returns to a menu, true returns to the in-game continue or heart
    /// screen chosen by continueFlag and hartFlag.
    /// </summary>
    public bool inGame = false;

    public bool continueFlag = false;

    public bool hartFlag = false;

    public ButtonController btCtl;

    public EndUIController endCtl;

    public SaleController saleCtl;

    public MainMenuControl mainCtl;

    void Update()
    {
        for(int i = 0; i < bt_Moneys.Length; i++)
        {
            if(bt_Moneys[i].isClick)
            {
                bt_Moneys[i].isClick = false;
                Platform.callBilling(i); //开启内购
				if(Platform.currentActivity == null)
				{
	                // Coins are credited here only when there is no current activity; for example,
	                // clicking button 2 adds COINS_ADD[2] to GlobalInf.money.
	                GlobalInf.money += Platform.COINS_ADD[i];
	                if(inGame == false)
	                {
	                    // The first non-null menu controller wins; if only saleCtl is set, the new
	                    // total is only written to PlayerPrefs.
	                    if(chooseCarCtl != null)
	                    {
	                        chooseCarCtl.SaveMoney();
	                    }
	                    else if(mainCtl != null)
	                    {
	                        PlayerPrefs.SetInt("money", GlobalInf.money);
	                        PlayerPrefs.Save();
	                        // The main menu also gets its one-way and two-way buttons re-enabled
	                        // and its money label refreshed.
	                        mainCtl.bt_OneWay.state = ButtonState.Normal;
	                        mainCtl.bt_TwoWay.state = ButtonState.Normal;
	                        mainCtl.moneyUI.SetMoney();
	                    }
	                    else if(saleCtl != null)
	                    {
	                        PlayerPrefs.SetInt("money", GlobalInf.money);
	                        PlayerPrefs.Save();
	                    }
	                }
	                else
	                {
	                    PlayerPrefs.SetInt("money", GlobalInf.money);
	                    PlayerPrefs.Save();
	                }
                }
                // Stops the loop, so at most one price button is handled per frame and later
                // buttons are not examined this frame.
                break;
            }
        }

        if(GlobalInf.payDone)
        {
            // The flag is cleared first so each signal refreshes once; unlike the chain above,
            // every linked controller is refreshed, not just the first.
            GlobalInf.payDone = false;
            if(chooseCarCtl != null)
            {
                chooseCarCtl.SaveMoney();
            }

            if(mainCtl != null)
            {
                mainCtl.moneyUI.SetMoney();
            }

            if(endCtl != null)
            {
                endCtl.moneyUI.SetMoney();
            }
        }

        // The back key is routed through the close button's click flag, so one block below handles
        // every way of closing.
        if(!GlobalInf.isTVMode)
        {
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                bt_closePaySence.isClick = true;
            }
        }
        else
        {
            if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
            {
                bt_closePaySence.isClick = true;
            }
        }

        if(bt_closePaySence.isClick)
        {
            bt_closePaySence.isClick = false;
            // The sale screen's buttons and car model come back; in TV mode focus returns to
            // bt_buy and saleMoneyFlag is cleared so SaleController accepts the back key again.
            // The return skips the menu and in-game branches.
            if(saleCtl != null)
            {
                saleCtl.bt_buy.state = ButtonState.Normal;
                saleCtl.bt_Close.state = ButtonState.Normal;
                saleCtl.car.SetActiveRecursively(true);
                if(GlobalInf.isTVMode)
                {
                    saleCtl.joyStick.preBtn = saleCtl.joyStick.curBtn;
                    saleCtl.joyStick.SetJoyStickBtn(saleCtl.bt_buy);
                    saleCtl.saleMoneyFlag = false;
                }
                // Destroy is deferred to the end of the frame, so the panel is deactivated first
                // to hide it at once; UnloadUnusedAssets then releases assets no longer
                // referenced.
                gameObject.SetActiveRecursively(false);
                Destroy(gameObject);
                Resources.UnloadUnusedAssets();
                return ;
            }

            if(inGame == false)
            {
                if(mainCtl != null)
                {
                    mainCtl.chooseLevelBlackFlag = false;
                    mainCtl.levelBuyHartBlackPic.SetActiveRecursively(false);
                    // If the chosen level is still locked, the level-purchase buttons return and
                    // focus goes to the button popped from preBtnStack. Otherwise the play and
                    // heart buttons return, the stored focus is popped and discarded, and focus
                    // goes to bt_OneWay.
                    if(mainCtl.levels[mainCtl.choosedLevel].isLock)
                    {
                        mainCtl.bt_buyLevel.state = ButtonState.Normal;
                        mainCtl.bt_addMoney.state = ButtonState.Normal;
                        if(GlobalInf.isTVMode)
                        {
                            mainCtl.joyStick.SetJoyStickBtn(mainCtl.joyStick.preBtnStack.Pop());
                        }
                    }
                    else
                    {
                        mainCtl.bt_OneWay.state = ButtonState.Normal;
                        mainCtl.bt_TwoWay.state = ButtonState.Normal;
                        mainCtl.bt_addHart.state = ButtonState.Normal;
                        if(GlobalInf.isTVMode)
                        {
                            mainCtl.joyStick.preBtnStack.Pop();
                            mainCtl.joyStick.SetJoyStickBtn(mainCtl.bt_OneWay);
                        }
                    }
                    if(!GlobalInf.isTVMode)
                    {
                        Platform.showFeatureView(FeatureViewPosType.MIDDLE);
                    }
                }
                else if(GlobalInf.buyMoneyFlag == true)
                {
                    GlobalInf.buyMoneyFlag = false;
                    if(chooseCarCtl.switchState != MENUSWITCHSTATE.CHOOSECAR)
                    {
                        chooseCarCtl.rightBorder.animation.Play("rightBorderEnter");
                    }
                    chooseCarCtl.checkBuyController.gameObject.SetActiveRecursively(true);
                    if(GlobalInf.isTVMode)
                    {
                        chooseCarCtl.joyStick.SetJoyStickBtn(chooseCarCtl.joyStick.preBtnStack.Pop());
                    }
                }
                else
                {
                    // On the default car chooser path the dim overlay is removed, blackFlag is
                    // cleared and exitBlackFlag is set.
                    chooseCarCtl.blackPix.SetActiveRecursively(false);
                    chooseCarCtl.blackFlag = false;
                    chooseCarCtl.exitBlackFlag = true;
                    if(GlobalInf.isTVMode)
                    {
                        chooseCarCtl.joyStick.SetJoyStickBtn(chooseCarCtl.joyStick.preBtnStack.Pop());
                    }
                }
                gameObject.SetActiveRecursively(false);
                Destroy(gameObject);
                Resources.UnloadUnusedAssets();
            }
            else
            {
                // With continueFlag, the countdown animation resumes at btCtl.repaireAnimiTime
                // instead of zero; the repaireState assignment after Destroy still runs because
                // destruction is deferred.
                if(continueFlag == true)
                {
                    btCtl.nums.animation.Play("countNum");
                    btCtl.nums.animation["countNum"].time = btCtl.repaireAnimiTime;
                    btCtl.repaireSence.SetActiveRecursively(true);
                    gameObject.SetActiveRecursively(false);
                    if(GlobalInf.isTVMode)
                    {
                        btCtl.joyStick.SetJoyStickBtn(btCtl.joyStick.preBtnStack.Pop());
                    }
                    Destroy(gameObject);
                    Resources.UnloadUnusedAssets();
                    btCtl.repaireState = REPAIRESTATE.COUNT;
                }
                else if(hartFlag == true)
                {
                    endCtl.blackFlag = false;
                    endCtl.blackPix_hart.SetActiveRecursively(false);
                    endCtl.ReAbleBtn();
                    gameObject.SetActiveRecursively(false);
                    endCtl.moneyUI.SetMoney();
                    if(GlobalInf.isTVMode)
                    {
                        endCtl.joySitck.SetJoyStickBtn(endCtl.joySitck.preBtnStack.Pop());
                    }
                    Destroy(gameObject);
                    Resources.UnloadUnusedAssets();
                    if(!GlobalInf.isTVMode)
                    {
                        Platform.showFeatureView(FeatureViewPosType.MIDDLE_LONG);
                    }
                }
            }
        }
    }
}
