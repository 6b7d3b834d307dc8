/*
 * Runs the car-selection menu. Initialize reads hearts, money, experience, level and the saved car
 * index from PlayerPrefs, shows that car with its wheels and dust, and schedules the UI reveals
 * through Invoke. Update then works every frame as a state machine over switchState (choose,
 * switch, upgrade, view and the steps between them) and switchUpGradeState (the upgrade, paint and
 * wheel panels), finishing a step only once its animation has stopped. Input arrives as isClick
 * flags on MyButton objects, which Update reads and clears. While blackFlag is true a popup owns
 * input and these buttons stay disabled. Stat bars grow through SetLine on percent counters that
 * advance each frame, and colour or wheel changes set needToStore so the car is saved once at the
 * end of the frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChooseCarController : MonoBehaviour {

    /// <summary>
    /// Starting at 2 keeps each per-stat bar animation in the blackFlag-gated part of Update idle.
    /// Setting one of these below 1 restarts that bar's growth at twice Time.deltaTime per frame,
    /// so from 0 it takes about half a second.
    /// </summary>
    public float upSpeedPercent = 2f;
    public float upShiftPercent = 2f;
    public float upBrakePercent = 2f;

    /// <summary>
    /// Scene roots swapped when Play is pressed: this one is deactivated and chooseLevel is
    /// activated.
    /// </summary>
    public GameObject chooseCarSence;
    public GameObject chooseLevel;

    /// <summary>
    /// Joystick focus targets used in TV mode when the upgrade, paint or wheel tab becomes the
    /// active panel.
    /// </summary>
    public MyButton bt_choosedUpGrade;
    public MyButton bt_choosedPaint;
    public MyButton bt_choosedWheel;

    public PlayerCarList carList;

    public MyButton bt_Play;
    public MyButton bt_Buy;
    public MyButton bt_Left;
    public MyButton bt_Right;
    public MyButton bt_ViewCar;
    public MyButton bt_OtherViewCar;
    public MyButton bt_BackChooseCar;
    public MyButton bt_UpGrade;
    public MyButton bt_UpGradeValue;
    public MyButton bt_Paint;
    public MyButton bt_Wheel;
    public MyButton bt_AddMoney;
    /// <summary>
    /// Shows GlobalInf.money. Initialize and SaveMoney write to it.
    /// </summary>
    public GUIText money;
    public PaySenceController paySence;
    public GameObject blackPix;
    public GameObject blackScreen;
    /// <summary>
    /// True while a popup (pay screen, heart purchase or purchase confirmation) is open. Update
    /// checks it before handling the choose-screen and panel buttons, and disables those buttons
    /// while it is set.
    /// </summary>
    public bool blackFlag;
    public MyButton bt_AddHart;
    /// <summary>
    /// Heart icons. ShowHart and CountHartTime index entries 0 to 4, so the list needs at least
    /// five.
    /// </summary>
    public List<GameObject> harts;
    public BuyHartController buyHartSence;

    /// <summary>
    /// Price labels. InitializeWheel and InitializePaint index them in step with wheels and colors,
    /// so each array must be at least as long as its list.
    /// </summary>
    public GUIText[] wheelPrice;
    public GUIText[] colorPrice;
    public GameObject[] colorsParent;
    public bool firstColorFlag = false;

    /// <summary>
    /// Index of the car shown before the latest switch. The Left and Right handlers set it just
    /// before they move carList.index.
    /// </summary>
    public int preIndex;
    /// <summary>
    /// Scratch colour reused for both the main colour and the reflection colour of every paint
    /// slot.
    /// </summary>
    private Color tpColor;

    public GameObject carDust;
    /// <summary>
    /// Dust particle systems. DelayEmitDust and DelayStopDust use entries 0 to 3.
    /// </summary>
    public List<ParticleSystem> newDust;

    public showCamera mainCamera;
    public GameObject cam;
    /// <summary>
    /// Main menu state. The CHOOSETO*, UPGRADETO* and SWITCHCAR values are transitions that Update
    /// finishes once the matching animation stops.
    /// </summary>
    public MENUSWITCHSTATE switchState;
    /// <summary>
    /// Holds the wheel prefabs (wheelList) and the live instances (tempWheelList, indexed by
    /// tempIndex). Initialize fills slots 0 and 1, and LoadWheel and ChangeWheel work on the slot
    /// at tempIndex.
    /// </summary>
    public WheelInfo wheelInfo;

    public MainMenuControl mainMenu;

    public GameObject upLine;
    public GameObject downLeft;
    public GameObject downRight;
    public GameObject switchCarButton;
    public GameObject L1;
    public GameObject R1;
    /// <summary>
    /// One-frame request set by the view button handler and read later in the same Update, after
    /// the back-button handling.
    /// </summary>
    public bool viewCarFlag = false;
    public GameObject upGradeNormalBtn;
    public GameObject attribute;
    public GameObject rightBorder;
    public GameObject color;
    public GameObject upGrade;
    public GameObject wheel;
    public GameObject square;

    /// <summary>
    /// The colour and wheel buttons. Update reads slots 0 to 8 directly and CountColorMap loops to
    /// 9, so each list needs at least nine entries.
    /// </summary>
    public List<LockButton> colors;
    public List<LockButton> wheels;

    /// <summary>
    /// State of the right-hand panel. TOCOLOR, TOUPGRADE and TOWHEEL mean rightBorder is playing
    /// its exit animation, and the panel content changes once that animation ends.
    /// </summary>
    public UPGRADESTATE switchUpGradeState;

    public GameObject leftArrow0;
    public GameObject leftArrow1;
    public GameObject rightArrow0;
    public GameObject rightArrow1;
    public GameObject leftArrow;
    public GameObject rightArrow;
    /// <summary>
    /// Lets one arrow hint animation start at a time. It is cleared when an arrow starts playing
    /// and set again when a side button is touched.
    /// </summary>
    public bool arrowFlag = true;

    /// <summary>
    /// Page indicator circles, one per car. The dot is reparented to circles[carList.index] on
    /// every switch, so the list needs an entry for every car index.
    /// </summary>
    public List<GameObject> circles;
    public GameObject dot;
    public GUIText lv;
    public GameObject expLeft;
    public GUITexture expRight;

    /// <summary>
    /// Deferred save flag. Colour and wheel selections set it, and the last block of Update writes
    /// carList.car once and clears it.
    /// </summary>
    public bool needToStore;
    public CheckBuyController checkBuyController;

    /// <summary>
    /// Growth factor for the upgrade-panel bars. It goes from 0 to 1 at Time.deltaTime / 3 per
    /// frame, so a full grow takes about three seconds.
    /// </summary>
    public float upGradeLinePercent;
    public GUITexture speedLineY;
    public GUITexture speedLineG;
    public GUITexture shiftLineY;
    public GUITexture shiftLineG;
    public GUITexture brakeLineY;
    public GUITexture brakeLineG;

    /// <summary>
    /// Growth factor for the choose-screen bars. It advances by Time.deltaTime, so a full grow
    /// takes about one second, and lineAnimiFlag turns off at 1.
    /// </summary>
    public float cUpGradeLinePercent;
    public GUITexture cSpeedLineY;
    public GUITexture cSpeedLineG;
    public GUITexture cShiftLineY;
    public GUITexture cShiftLineG;
    public GUITexture cBrakeLineY;
    public GUITexture cBrakeLineG;
    public bool lineAnimiFlag = false;

    public GameObject hideObj;

    public MyButton bt_upgradeSpeed;
    public MyButton bt_upgradeShift;
    public MyButton bt_upgradeBrake;

    public GameObject speedGrayBtn;
    public GameObject shiftGrayBtn;
    public GameObject brakeGrayBtn;

    public bool speedUpFlag = false;
    public bool shiftUpFlag = false;
    public bool brakeUpFlag = false;
    public int preSpeedVal = 0;
    public int preShiftVal = 0;
    public int preBrakeVal = 0;

    /// <summary>
    /// Interpolation factor for the bars while switching cars. It goes from 0 to 1 at twice
    /// Time.deltaTime, about half a second, while switchCarLineFlag is set.
    /// </summary>
    public float switchPercent;
    public bool switchCarLineFlag;

    public GameObject moneyLabel;
    public GUIText carMoney;
    public GUIText speedUpVal;
    public GUIText shiftUpVal;
    public GUIText brakeUpVal;

    public GameObject upGradeLine1;
    public GameObject upGradeLine2;
    public GameObject upGradeLine3;

    /// <summary>
    /// Highest upgrade level for each stat. upGradePrice is indexed by the current level (0 to
    /// MAXUPLEVEL-1) when a stat is bought, so it needs at least MAXUPLEVEL entries.
    /// </summary>
    public int MAXUPLEVEL;
    public int[] upGradePrice;
    public GameObject lockCarPic;

    /// <summary>
    /// One-shot request, read at the top of Update, to put every menu button back to Normal and
    /// rebuild the upgrade buttons from the max flags.
    /// </summary>
    public bool exitBlackFlag = false;
    public string[] carListName;
    /// <summary>
    /// Set by a Left or Right switch so that, when the switch animation ends, the previous car's
    /// wheels are unparented and RemovePlayerCarInfo runs. It stays false after Initialize, so the
    /// first enter animation removes nothing.
    /// </summary>
    public bool removePreCarFlag = false;
    
    public bool maxSpeedFlag = false;
    public bool maxShiftFlag = false;
    public bool maxBrakeFlag = false;

    public GameObject hartLine0;
    public GameObject hartLine1;
    public GUIText hartMin;
    public GUIText hartSec;
    public GameObject hartCount;
    
    public JoyStickCtlMenu joyStick;
    
    public GameObject btnPlay;
	public GameObject btnBuy;
    public GameObject saleLabel;

    /// <summary>
    /// Heart count seen on the previous frame. CountHartTime compares against it to detect a drop
    /// from one heart to zero or a gain of exactly one.
    /// </summary>
    public int preaHart = 0;

    /// <summary>
    /// Resting positions of colorsParent entries. InitializePaint restores them before swapping
    /// slot 0 with the car's default colour, so swaps never pile up across switches.
    /// </summary>
    public Vector3[] defaultColorPos;
    public GUIText preTime;
    public GUIText nowTime;
    
    
    /// <summary>
    /// Prepares the menu when the scene is entered. It must run before Update, because Update reads
    /// carList.car, wheelInfo.tempWheelList and the dust objects straight away.
    /// </summary>
    public void Initialize() {

        removePreCarFlag = false;

        // Dust is hidden on small phones, and DelayEmitDust and DelayStopDust also skip their
        // particle systems there.
        if (GlobalDefine.smallPhone) {

            carDust.SetActiveRecursively(false);

        } else {

            carDust.SetActiveRecursively(true);
        }

        // Hearts default to 5 when nothing is saved. CountHart then adds Platform.getHarts() and
        // caps the total at 5.
        GlobalInf.hart = PlayerPrefs.GetInt("hart", 5);
        CountHart();

        GlobalInf.money = PlayerPrefs.GetInt("money", 500);
        GlobalInf.exp = PlayerPrefs.GetInt("exp", 0);
        GlobalInf.playerLevel = PlayerPrefs.GetInt("playerLevel", 1);

        // At or above the level cap the level is clamped and experience is pinned to the last
        // threshold. For example, with MAXLEVEL 10 the level becomes 10 and exp becomes expVal[9].
        if (GlobalInf.playerLevel >= LevelController.MAXLEVEL) {

            GlobalInf.playerLevel = LevelController.MAXLEVEL;
            GlobalInf.exp = LevelController.expVal[GlobalInf.playerLevel - 1];
        }

        lv.text = "" + GlobalInf.playerLevel;

        money.text = "" + GlobalInf.money;
        blackFlag = false;

        // With no saved value GetInt returns 0, so the first car is shown. GetPlayerCarInfo then
        // loads carList.car for that index.
        carList.index = PlayerPrefs.GetInt("carIndex");
        carList.GetPlayerCarInfo(carList.index);

        // Both lock states are rebuilt from the car's unlock lists before the saved colour is
        // clicked. Marking that colour's isClick makes the next Update apply its material, and no
        // paint sound plays because the panel is not in COLOR.
        InitializePaint();
        InitializeWheel();

        colors[carList.car.colorIndex].isClick = true;
        firstColorFlag = true;

        // Panels start hidden. Delay shows the bottom bars and top line after 0.5 s, and
        // DelayArrow shows the switch buttons after 1 s.
        rightBorder.SetActiveRecursively(false);
        viewCarFlag = false;
        downLeft.SetActiveRecursively(false);
        downRight.SetActiveRecursively(false);
        upLine.SetActiveRecursively(false);
        switchCarButton.SetActiveRecursively(false);

        moneyLabel.SetActiveRecursively(false);
        checkBuyController.gameObject.SetActiveRecursively(false);

        // Two wheel instances are made from the prefab at GlobalInf.wheelIndex and kept hidden.
        // LoadWheel chooses a slot through NextIndex, and ChangeWheel replaces that slot with the
        // car's own wheel prefab and activates it.
        WheelObject tp = Instantiate(wheelInfo.wheelList[GlobalInf.wheelIndex]) as WheelObject;
        wheelInfo.tempWheelList[0] = tp;
        wheelInfo.tempWheelList[0].gameObject.SetActiveRecursively(false);
        tp = Instantiate(wheelInfo.wheelList[GlobalInf.wheelIndex]) as WheelObject;
        wheelInfo.tempWheelList[1] = tp;
        wheelInfo.tempWheelList[1].gameObject.SetActiveRecursively(false);
        LoadWheel(carList.car);
        ChangeWheel(carList.car);

        carList.car.car.SetActiveRecursively(true);
        carList.car.car.animation.Play("chooseCarEnter");
        AudioController.playSound(AudioName.effect_playerCarEnter);

        // Dust begins half a second after the car's enter animation starts.
        Invoke("DelayEmitDust", 0.5f);

        

        // The car before the current one, wrapping around. With index 0 and 7 cars: (0 + 7 - 1) %
        // 7 = 6.
        preIndex = (carList.index + carList.carList.Count - 1) % carList.carList.Count;

        // Held until the car's enter animation stops. Update then stops the dust, starts the arrow
        // hints and moves to CHOOSECAR.
        switchState = MENUSWITCHSTATE.SWITCHCAR;

        SetCarDust();

        // The page dot sits at the origin of the current car's circle.
        dot.transform.parent = circles[carList.index].transform;
        dot.transform.localPosition = Vector3.zero;

        Invoke("Delay", 0.5f);

        Invoke("DelayArrow", 1f);

        if (!GlobalDefine.smallPhone) {

            hideObj.SetActiveRecursively(true);
        }
        // Large view-car hit area at (0.2, 0.3) with a 450 by 250 pixel inset. The return from the
        // upgrade panel restores this same layout, and entering the upgrade panel shrinks it.
        bt_OtherViewCar.gameObject.SetActiveRecursively(true);
        bt_OtherViewCar.transform.position = new Vector3(0.2f, 0.3f, 0f);

        bt_OtherViewCar.guiTexture.pixelInset = new Rect(0f, 0f, 450f, 250f);
    }

    /// <summary>
    /// Sizes the experience bar. Zero experience hides both bar parts.
    /// </summary>
    public void SetEXP() {

        if (GlobalInf.exp == 0) {

            expLeft.SetActiveRecursively(false);
            expRight.gameObject.SetActiveRecursively(false);

        } else {

            expLeft.SetActiveRecursively(true);
            expRight.gameObject.SetActiveRecursively(true);

            float scale = 0f;

            if (GlobalInf.playerLevel < LevelController.MAXLEVEL) {

                // The fraction of the next level's threshold. For example, exp 150 and
                // expVal[playerLevel] 300 give 0.5. The cast keeps the division from truncating to
                // 0.
                scale = (float)GlobalInf.exp / (float)LevelController.expVal[GlobalInf.playerLevel];

            } else {

                scale = 1;
            }

            // Width is scaled from an 800-pixel-wide design and height from 480 high. A scale of
            // 0.5 on a 1600-wide screen gives 0.5 × 115 × 2 = 115 pixels.
            expRight.pixelInset = new Rect(0f, 0f, (scale * 115f * (Screen.width / 800f)), (27f * (Screen.height / 480f)));
        }
    }

    /// <summary>
    /// Shows Play for an owned car (unLock 1) and Buy with the lock picture otherwise. The upgrade
    /// button is shown only for owned cars. In TV mode focus moves to the shown button, and the old
    /// focus is kept in preBtn.
    /// </summary>
    public void InitBuyBtn() {

        if (carList.car.unLock == 1) {

            if (GlobalInf.isTVMode) {

                joyStick.preBtn = joyStick.curBtn;
                joyStick.SetJoyStickBtn(bt_Play);
            }
            btnPlay.SetActiveRecursively(true);
            btnBuy.SetActiveRecursively(false);
            lockCarPic.SetActiveRecursively(false);

            bt_UpGrade.gameObject.SetActiveRecursively(true);
        } else {

            if (GlobalInf.isTVMode) {

                joyStick.preBtn = joyStick.curBtn;
                joyStick.SetJoyStickBtn(bt_Buy);
            }
            btnPlay.SetActiveRecursively(false);
            btnBuy.SetActiveRecursively(true);
            lockCarPic.SetActiveRecursively(true);

            bt_UpGrade.gameObject.SetActiveRecursively(false);

        }
    }

    /// <summary>
    /// Invoked 0.5 s after Initialize. It reveals the bottom bars, top line, experience and hearts,
    /// and restarts the choose-screen stat bars from zero.
    /// </summary>
    public void Delay() {
        downLeft.SetActiveRecursively(true);
        downRight.SetActiveRecursively(true);
        InitBuyBtn();
        upLine.SetActiveRecursively(true);
        SetEXP();
        upGradeNormalBtn.SetActiveRecursively(false);

        ShowHart();

        lineAnimiFlag = true;
        cUpGradeLinePercent = 0;
    }

    /// <summary>
    /// Invoked 1 s after Initialize. It shows the switch-car buttons, and L1 and R1 are hidden
    /// outside TV mode. For a locked car it shows the price label, and it shows the sale label only
    /// for index 6 while saleFlag is set.
    /// </summary>
    public void DelayArrow() {
        switchCarButton.SetActiveRecursively(true);

        if (!GlobalInf.isTVMode) {

            L1.gameObject.SetActiveRecursively(false);
            R1.gameObject.SetActiveRecursively(false);
        }

        saleLabel.SetActiveRecursively(false);

        if (carList.car.unLock == 1) {

            lockCarPic.SetActiveRecursively(false);

            if (GlobalInf.isTVMode) {

                joyStick.SetJoyStickBtn(bt_Play);
                joyStick.preBtn = bt_Play;
            }
        } else {

            lockCarPic.SetActiveRecursively(true);

            if (GlobalInf.isTVMode) {

                joyStick.SetJoyStickBtn(bt_Buy);
                joyStick.preBtn = bt_Buy;
            }

            if (GlobalInf.saleFlag && carList.index == 6) {

                saleLabel.SetActiveRecursively(true);

            } else {

                saleLabel.SetActiveRecursively(false);
            }

            carMoney.text = "" + carList.car.money;

            moneyLabel.animation.Play("moneyEnter");
        }

        // The camera swing starts once the reveal is done.
        cam.animation.Play("cameraSwing");
    }

    /// <summary>
    /// Advances wheelInfo's slot index and attaches that slot to the car root with zeroed local
    /// transform. Each wheel is then placed at the car's own offsets. ChangeWheel works on the same
    /// tempIndex afterwards, so it must be called after this.
    /// </summary>
    public void LoadWheel(PlayerCarInfo car) {

        wheelInfo.NextIndex();

        wheelInfo.tempWheelList[wheelInfo.tempIndex].transform.parent = car.car.transform;
        wheelInfo.tempWheelList[wheelInfo.tempIndex].transform.localPosition = Vector3.zero;
        wheelInfo.tempWheelList[wheelInfo.tempIndex].transform.localRotation = Quaternion.identity;

        wheelInfo.tempWheelList[wheelInfo.tempIndex].BLWheel.transform.localPosition = car.BLWheelPos;
        wheelInfo.tempWheelList[wheelInfo.tempIndex].FLWheel.transform.localPosition = car.FLWheelPos;
        wheelInfo.tempWheelList[wheelInfo.tempIndex].BRWheel.transform.localPosition = car.BRWheelPos;
        wheelInfo.tempWheelList[wheelInfo.tempIndex].FRWheel.transform.localPosition = car.FRWheelPos;

    }

    /// <summary>
    /// Invoked after a car enters. It starts the four dust systems except on small phones.
    /// </summary>
    public void DelayEmitDust() {

        if (!GlobalDefine.smallPhone) {

            for (int i = 0; i < 4; ++i) {

                newDust[i].Play();
            }
        }

    }

    /// <summary>
    /// Called when the switch animation ends, stopping the four dust systems started by
    /// DelayEmitDust.
    /// </summary>
    public void DelayStopDust() {

        if (!GlobalDefine.smallPhone) {

            for (int i = 0; i < 4; ++i) {

                newDust[i].Stop();
            }
        }

    }

    /// <summary>
    /// Refreshes the heart display. With zero hearts every icon is hidden and the countdown is
    /// shown.
    /// </summary>
    public void ShowHart() {

        if (GlobalInf.hart == 0) {

            for (int i = 0; i < 5; ++i) {

                harts[i].SetActiveRecursively(false);
            }

            hartLine0.SetActiveRecursively(false);
            hartLine1.SetActiveRecursively(true);

            hartCount.SetActiveRecursively(true);

        } else {

            hartLine0.SetActiveRecursively(true);
            hartLine1.SetActiveRecursively(false);

            hartCount.SetActiveRecursively(false);

            // Counts above five are clamped before the loop, so harts[0..4] are never overrun.
            if (GlobalInf.hart >= 5) {

                GlobalInf.hart = 5;
            }

            // All five icons are hidden first and then the first hart are shown. For example, 3
            // hearts leaves harts[0], harts[1] and harts[2] visible.
            for (int i = 0; i < 5; ++i) {

                harts[i].SetActiveRecursively(false);
            }

            for (int i = 0; i < GlobalInf.hart; ++i) {

                harts[i].SetActiveRecursively(true);
            }

            // The clamped count is persisted here.
            PlayerPrefs.SetInt("hart", GlobalInf.hart);
        }
    }

    /// <summary>
    /// Refreshes the money label and writes the amount to PlayerPrefs with an immediate Save.
    /// </summary>
    public void SaveMoney() {

        money.text = "" + GlobalInf.money;

        PlayerPrefs.SetInt("money", GlobalInf.money);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Opens the pay popup when add-money is clicked. The button is disabled every frame while any
    /// popup holds blackFlag.
    /// </summary>
    public void MoneyButtonController() {

        if (!blackFlag) {

            if (bt_AddMoney.isClick) {

                bt_AddMoney.isClick = false;

                // The popup is instantiated from Resources and given this controller, and inGame
                // false marks it as opened from the menu.
                GameObject paySenceInstance = Instantiate(Resources.Load("UI/PaySence")) as GameObject;
                paySence = paySenceInstance.GetComponent<PaySenceController>();

                blackPix.SetActiveRecursively(true);

                if (GlobalInf.isTVMode) {

                    // In TV mode the current focus is pushed so the popup can hand it back, and
                    // focus moves to the first money option.
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(paySence.bt_Moneys[0]);
                }

                blackFlag = true;

                paySence.inGame = false;

                paySence.chooseCarCtl = this;
            }
        } else {

            bt_AddMoney.state = ButtonState.Disable;
        }
    }

    /// <summary>
    /// Opens the heart purchase popup in the same way as the pay popup. With five hearts the click
    /// is consumed and nothing opens.
    /// </summary>
    public void HartButtonController() {

        if (!blackFlag) {

            if (bt_AddHart.isClick) {

                bt_AddHart.isClick = false;

                if (GlobalInf.hart == 5) {

                    return;
                }

                GameObject buyHartInstance = Instantiate(Resources.Load("UI/BuyHartSence")) as GameObject;
                buyHartSence = buyHartInstance.GetComponent<BuyHartController>();

                buyHartSence.chooseCarCtl = this;

                blackPix.SetActiveRecursively(true);

                blackFlag = true;

                if (GlobalInf.isTVMode) {

                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(buyHartSence.bt_Hart0);
                }
            }
        } else {

            bt_AddHart.state = ButtonState.Disable;
        }
    }

    /// <summary>
    /// Runs every frame from Update. It adds Platform.getHarts() to the heart count and updates the
    /// display on transitions.
    /// </summary>
    public void CountHartTime() {

        GlobalInf.hart = Platform.getHarts() + GlobalInf.hart;
        
        // A drop from one heart to zero switches the display to the countdown.
        if (preaHart == 1 && GlobalInf.hart == 0) {

            hartLine0.SetActiveRecursively(false);
            hartLine1.SetActiveRecursively(true);

            hartCount.SetActiveRecursively(true);

            for (int i = 0; i < 5; ++i) {

                harts[i].SetActiveRecursively(false);
            }

        } else {

            // A gain of exactly one since the last frame switches back to icons, and ShowHart
            // redraws them.
            if (GlobalInf.hart - preaHart == 1) {

                hartLine0.SetActiveRecursively(true);
                hartLine1.SetActiveRecursively(false);

                hartCount.SetActiveRecursively(false);

                ShowHart();

            }
        }

        if (GlobalInf.hart == 0) {
            
            // Counts seconds as 600 minus the platform's remaining value. For example, 600 − 475 =
            // 125 shows "02" minutes and "05" seconds. Minutes always get a leading zero, and
            // seconds get one only below 10.
            int secdCount = 600 - Platform.getRemainHartTime();
            hartMin.text = "0" + secdCount / 60;

            if (secdCount % 60 < 10) {

                hartSec.text = "" + "0" + secdCount % 60;

            } else {
                
                hartSec.text = "" + secdCount % 60;
            }
        }

        // Remembered so next frame can detect the 1→0 drop or the +1 gain.
        preaHart = GlobalInf.hart;
    }

    /// <summary>
    /// Per-frame driver, in this order: hearts, popup restore, popup buttons, choose-screen input,
    /// stat bar animation, state transitions, panel and purchase input, view and back, panel
    /// transitions, and the deferred save. Several handlers return early, which skips every later
    /// section for that frame.
    /// </summary>
    void Update() {

        CountHartTime();
		
		// Handled once after a popup closes. Every menu button goes back to Normal, and each
		// upgrade button is rebuilt from its max flag.
		if(exitBlackFlag) {
			exitBlackFlag = false;
			
			bt_BackChooseCar.state = ButtonState.Normal;
			bt_Paint.state = ButtonState.Normal;
			bt_UpGradeValue.state = ButtonState.Normal;
			bt_Wheel.state = ButtonState.Normal;
			bt_ViewCar.state = ButtonState.Normal;
            bt_OtherViewCar.state = ButtonState.Normal;

            for (int i = 0; i < colors.Count; ++i) {

                colors[i].state = ButtonState.Normal;
            }
            
            for (int i = 0; i < wheels.Count; ++i) {
                
                wheels[i].state = ButtonState.Normal;
            }
			
			bt_AddHart.state = ButtonState.Normal;
			bt_AddMoney.state = ButtonState.Normal;
			
			bt_Left.state = ButtonState.Normal;
			bt_Right.state = ButtonState.Normal;
			bt_Buy.state = ButtonState.Normal;
			bt_Play.state = ButtonState.Normal;
			bt_UpGrade.state = ButtonState.Normal;

            //upgrade state

            if (!maxSpeedFlag) {

                bt_upgradeSpeed.state = ButtonState.Normal;

                if (switchState == MENUSWITCHSTATE.UPGRADECAR && switchUpGradeState == UPGRADESTATE.UPGRADE) {

                    bt_upgradeSpeed.gameObject.SetActiveRecursively(true);
                }

                speedGrayBtn.SetActiveRecursively(false);
            } else {

                bt_upgradeSpeed.gameObject.SetActiveRecursively(false);

                if (switchState == MENUSWITCHSTATE.UPGRADECAR && switchUpGradeState == UPGRADESTATE.UPGRADE) {

                    speedGrayBtn.SetActiveRecursively(true);
                }
            }

            if (!maxShiftFlag) {

                bt_upgradeShift.state = ButtonState.Normal;

                if (switchState == MENUSWITCHSTATE.UPGRADECAR && switchUpGradeState == UPGRADESTATE.UPGRADE) {

                    bt_upgradeShift.gameObject.SetActiveRecursively(true);
                }

                shiftGrayBtn.SetActiveRecursively(false);
            } else {

                bt_upgradeShift.gameObject.SetActiveRecursively(false);

                if (switchState == MENUSWITCHSTATE.UPGRADECAR && switchUpGradeState == UPGRADESTATE.UPGRADE) {

                    shiftGrayBtn.SetActiveRecursively(true);
                }
            }

            if (!maxBrakeFlag) {

                bt_upgradeBrake.state = ButtonState.Normal;

                if (switchState == MENUSWITCHSTATE.UPGRADECAR && switchUpGradeState == UPGRADESTATE.UPGRADE) {

                    bt_upgradeBrake.gameObject.SetActiveRecursively(true);
                }

                brakeGrayBtn.SetActiveRecursively(false);
            } else {

                bt_upgradeBrake.gameObject.SetActiveRecursively(false);

                if (switchState == MENUSWITCHSTATE.UPGRADECAR && switchUpGradeState == UPGRADESTATE.UPGRADE) {

                    brakeGrayBtn.SetActiveRecursively(true);
                }
            }

		}
		
		// Popup buttons are checked after the restore, so a button freed this frame can open a
		// popup in the same frame.
		HartButtonController();
		MoneyButtonController();

        //arrow

        if (!blackFlag) {

            // Choose-screen input is handled only outside SWITCHCAR. Clicks made during a switch
            // animation are discarded by the else branch below, so two switches cannot overlap.
            if (switchState != MENUSWITCHSTATE.SWITCHCAR) {

                // arrowFlag lets only one arrow animation start. The left arrow gets the first
                // chance and the right arrow plays only when the left one is busy.
                if (!leftArrow.animation.isPlaying && arrowFlag) {

                    arrowFlag = false;
                    leftArrow.animation.Play("arrowMove");
                }
                else if (!rightArrow.animation.isPlaying && arrowFlag) {

                    arrowFlag = false;
                    rightArrow.animation.Play("arrowMove");
                }

                // Touching a side button stops its hint animation, shows both arrow textures and
                // allows a new hint to start.
                if (bt_Left.isTouchEnter) {

                    leftArrow.animation.Stop();
                    arrowFlag = true;
                    leftArrow0.guiTexture.enabled = true;
                    leftArrow1.guiTexture.enabled = true;
                }

                if (bt_Right.isTouchEnter) {

                    arrowFlag = true;
                    rightArrow.animation.Stop();
                    rightArrow0.guiTexture.enabled = true;
                    rightArrow1.guiTexture.enabled = true;
                }

                // In TV mode joystick buttons 4 and 5 act as Left and Right, but only in
                // CHOOSECAR.
                if (GlobalInf.isTVMode) {

                    if (Input.GetKeyUp(KeyCode.JoystickButton4) && switchState == MENUSWITCHSTATE.CHOOSECAR) {

                        bt_Left.isClick = true;
                    }

                    if (Input.GetKeyUp(KeyCode.JoystickButton5) && switchState == MENUSWITCHSTATE.CHOOSECAR) {

                        bt_Right.isClick = true;
                    }
                }

                // Switches to the previous car. The current car plays its exit animation and loses
                // its lights, and a locked car's price label exits.
                if (bt_Left.isClick) {
                    
                    removePreCarFlag = true;
                    leftArrow.animation.Stop();
                    rightArrow.animation.Stop();
                    leftArrow0.guiTexture.enabled = false;
                    leftArrow1.guiTexture.enabled = false;
                    rightArrow0.guiTexture.enabled = false;
                    rightArrow1.guiTexture.enabled = false;
                    switchState = MENUSWITCHSTATE.SWITCHCAR;

                    bt_Left.isClick = false;

                    carList.car.car.animation.Play("chooseCarExit");

                    carList.car.leftLight.SetActiveRecursively(false);
                    carList.car.rightLight.SetActiveRecursively(false);

                    if (carList.car.unLock == 0) {

                        moneyLabel.animation.Play("moneyExit");
                    }

                    preIndex = carList.index;
                    // Wraps backwards: with 7 cars, index 0 becomes (0 + 7 − 1) % 7 = 6.
                    carList.index = (carList.index + carList.carList.Count - 1) % carList.carList.Count;

                    dot.transform.parent = circles[carList.index].transform;
                    dot.transform.localPosition = Vector3.zero;

                    // GetPlayerCarInfo replaces carList.car. The bars and the cleanup at the end
                    // of the switch read carList.preCar for the outgoing car.
                    carList.GetPlayerCarInfo(carList.index);

                    // The new car gets its wheels and enter animation while the old one is still
                    // leaving, and dust is reattached to the new car.
                    LoadWheel(carList.car);
                    ChangeWheel(carList.car);

                    carList.car.car.SetActiveRecursively(true);
                    carList.car.car.animation.Play("chooseCarEnter");
                    AudioController.playSound(AudioName.effect_playerCarEnter);
                    SetCarDust();

                    Invoke("DelayEmitDust", 0.5f);

                    // Lock states and prices are rebuilt for the new car. Clicking its saved
                    // colour makes the colour block below repaint it this frame.
                    InitializePaint();
                    InitializeWheel();

                    colors[carList.car.colorIndex].isClick = true;

                    // Starts the bar interpolation from the old car's values to the new car's over
                    // about half a second.
                    switchCarLineFlag = true;
                    switchPercent = 0;

                    InitBuyBtn();

                    if (carList.car.unLock == 0) {

                        // A locked car's price label re-enters 0.55 s later, after the old label's
                        // exit animation.
                        Invoke("MoneyLabelEnter", .55f);
                    }
                }

                // Mirror of the Left handler. Here the index steps forward: with 7 cars, index 6
                // becomes (6 + 7 + 1) % 7 = 0.
                if (bt_Right.isClick) {

                    removePreCarFlag = true;
                    switchState = MENUSWITCHSTATE.SWITCHCAR;

                    bt_Right.isClick = false;

                    carList.car.car.animation.Play("chooseCarExit");

                    carList.car.leftLight.SetActiveRecursively(false);
                    carList.car.rightLight.SetActiveRecursively(false);

                    if (carList.car.unLock == 0) {

                        moneyLabel.animation.Play("moneyExit");
                    }

                    preIndex = carList.index;
                    carList.index = (carList.index + carList.carList.Count + 1) % carList.carList.Count;

                    carList.GetPlayerCarInfo(carList.index);

                    LoadWheel(carList.car);
                    ChangeWheel(carList.car);

                    carList.car.car.SetActiveRecursively(true);
                    carList.car.car.animation.Play("chooseCarEnter");
                    AudioController.playSound(AudioName.effect_playerCarEnter);

                    dot.transform.parent = circles[carList.index].transform;
                    dot.transform.localPosition = Vector3.zero;

                    SetCarDust();

                    InitializePaint();
                    InitializeWheel();

                    colors[carList.car.colorIndex].isClick = true;

                    Invoke("DelayEmitDust", 0.5f);

                    switchCarLineFlag = true;
                    switchPercent = 0;

                    InitBuyBtn();

                    if (carList.car.unLock == 0) {

                        Invoke("MoneyLabelEnter", .55f);
                    }
                }

                // Starts a race with the current car. Car, colour and wheel choices are persisted
                // and copied into GlobalInf, and the menu hands over to the level scene.
                if (bt_Play.isClick) {

                    bt_Play.isClick = false;

                    PlayerPrefs.SetInt("carIndex", carList.index);
                    GlobalInf.colorIndex = carList.car.colorIndex;
                    GlobalInf.wheelIndex = carList.car.wheelIndex;
                    PlayerPrefs.SetInt("colorIndex", GlobalInf.colorIndex);
                    PlayerPrefs.SetInt("wheelIndex", GlobalInf.wheelIndex);

                    GlobalInf.carIndex = carList.index;

                    chooseCarSence.SetActiveRecursively(false);
                    chooseLevel.SetActiveRecursively(true);

                    // The player camera is reparented under the level-selection camera with zeroed
                    // local transform, and its animation is stopped.
                    mainMenu.playerCamera.transform.parent = mainMenu.chooseLevelCam.gameObject.transform;
                    mainMenu.playerCamera.transform.localPosition = Vector3.zero;
                    mainMenu.playerCamera.transform.localRotation = Quaternion.identity;

                    mainMenu.playerCamera.animation.Stop();

                    mainMenu.InitialLevelIcon();

                    mainMenu.levelCheck.SetActiveRecursively(false);
                    mainMenu.chooseLevelBlackPic.SetActiveRecursively(false);

                    mainMenu.hartUI.gameObject.SetActiveRecursively(false);
                    mainMenu.moneyUI.gameObject.SetActiveRecursively(false);

                    // Dust and the wheel object are unparented from the car before RemovePlayerCar
                    // runs.
                    carDust.transform.parent = null;
                    carList.car.wheels.transform.parent = null;
                    carList.RemovePlayerCar();

                    mainMenu.menuState = MENUSWITCHSTATE.CHOOSELEVEL;


                    if (GlobalInf.isTVMode) {

                        joyStick.SetJoyStickBtn(mainMenu.bt_chooseLevels[0]);
                    }

                    // Both score tables and both distance tables are loaded before the records are
                    // shown.
                    StoreDate.GetHighestScore();
                    StoreDate.GetHighestScore2();

                    StoreDate.GetHighestDistance();
                    StoreDate.GetHighestDistance2();

                    // Each of the five level records shows the larger of the two stored highest
                    // scores. On a tie highestScore2 is shown.
                    for (int i = 0; i < 5; ++i) {

                        if (GlobalInf.highestScore[i] > GlobalInf.highestScore2[i]) {

                            mainMenu.levelsRecord[i].text = "" + GlobalInf.highestScore[i];
                        } else {

                            mainMenu.levelsRecord[i].text = "" + GlobalInf.highestScore2[i];
                        }
                    }
                    // The chosen car's stats are copied into GlobalInf and the mode is set to
                    // ONE_WAY.
                    GlobalInf.speedVal = carList.car.speedVal;
                    GlobalInf.shiftVal = carList.car.shiftVal;
                    GlobalInf.brakeVal = carList.car.brakeVal;
                    GlobalInf.accSpeed = carList.car.accSpeed;
                    GlobalInf.game_Mode = GAMEMODE.ONE_WAY;
                    
                    blackScreen.SetActiveRecursively(true);

                    blackScreen.animation.Play("BlackPix");

                    // While FirstOpenGame is still unset (0), a hand hint is placed under the
                    // first level's name.
                    if(PlayerPrefs.GetInt("FirstOpenGame", 0) == 0) {

                        GameObject hand = Instantiate(Resources.Load("UI/Hand")) as GameObject;
                        hand.transform.parent = mainMenu.levelsName[0].transform;
                        hand.transform.localPosition = new Vector3(0f, 0.04f, 0f);
                    }
                }

                // Opens the purchase confirmation for a locked car. Car index 6 costs half while
                // saleFlag is set, using integer division: 3001 becomes 1500.
                if (bt_Buy.isClick) {

                    bt_Buy.isClick = false;

                    checkBuyController.gameObject.SetActiveRecursively(true);

                    if (GlobalInf.isTVMode) {

                        joyStick.preBtnStack.Push(joyStick.curBtn);
                        joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                        joyStick.preBtn = checkBuyController.bt_yes;
                    }

                    lockCarPic.SetActiveRecursively(false);

                    if (GlobalInf.saleFlag && carList.index == 6) {

                        checkBuyController.InitialiseCheckBuy(carList.car.money / 2, BUYTYPE.CAR, null, 0);

                    } else {

                        checkBuyController.InitialiseCheckBuy(carList.car.money, BUYTYPE.CAR, null, 0);
                    }

                    blackPix.SetActiveRecursively(true);

                    blackFlag = true;

                }

                // Enters the upgrade screen for owned cars only. For a locked car the return ends
                // this Update early.
                if(bt_UpGrade.isClick) {
					
					bt_UpGrade.isClick = false;
					
					if(carList.car.unLock != 1) {
						
						return;
					}

                    mainCamera.animation.Play("chooseToUpGrade");
                    downLeft.animation.Play("downLineLeftExit");
                    downRight.animation.Play("downLineRightExit");
                    
                    // The camera animation runs while the state is CHOOSETOUPGRADE, and the
                    // transition block below finishes the change once mainCamera stops. Resetting
                    // upGradeLinePercent makes the upgrade bars grow again.
                    switchUpGradeState = UPGRADESTATE.UPGRADE;
                    switchCarButton.SetActiveRecursively(false);
                    switchState = MENUSWITCHSTATE.CHOOSETOUPGRADE;
                    upGradeLinePercent = 0f;

                    Platform.flurryEvent_onUpgradePress();
                }

            } else {

                // During SWITCHCAR these clicks are dropped so they do not fire after the
                // animation ends.
                bt_Right.isClick = false;
                bt_Left.isClick = false;
                bt_Play.isClick = false;
                bt_Buy.isClick = false;
                bt_UpGrade.isClick = false;
            }

        } else {

            // While a popup is open these buttons are disabled, and exitBlackFlag is what restores
            // them.
            bt_Left.state = ButtonState.Disable;
            bt_Right.state = ButtonState.Disable;
            bt_Buy.state = ButtonState.Disable;
            bt_Play.state = ButtonState.Disable;
            bt_UpGrade.state = ButtonState.Disable;
        }

        //line
        if (switchUpGradeState == UPGRADESTATE.UPGRADE && upGradeLinePercent < 1f) {

            if (carList.car.speedLevel < MAXUPLEVEL) {

                SetLine(speedLineG, carList.car.speedVal * upGradeLinePercent);
                SetLine(speedLineY, (carList.car.speedVal - 10) * upGradeLinePercent);

            } else {

                speedLineG.gameObject.SetActiveRecursively(false);
                SetLine(speedLineY, carList.car.speedVal * upGradeLinePercent);
            }

            if (carList.car.shiftLevel < MAXUPLEVEL) {

                SetLine(shiftLineG, carList.car.shiftVal * upGradeLinePercent);
                SetLine(shiftLineY, (carList.car.shiftVal - 10) * upGradeLinePercent);

            } else {

                shiftLineG.gameObject.SetActiveRecursively(false);
                SetLine(shiftLineY, carList.car.shiftVal * upGradeLinePercent);
            }

            if (carList.car.brakeLevel < MAXUPLEVEL) {

                SetLine(brakeLineG, carList.car.brakeVal * upGradeLinePercent);
                SetLine(brakeLineY, (carList.car.brakeVal - 10) * upGradeLinePercent);

            } else {

                brakeLineG.gameObject.SetActiveRecursively(false);
                SetLine(brakeLineY, carList.car.brakeVal * upGradeLinePercent);
            }


            // A third of deltaTime per frame, so a full grow takes about three seconds.
            upGradeLinePercent += Time.deltaTime / 3f;
        }

        // Choose-screen bars, laid out the same way as the upgrade bars. They grow over about one
        // second and the flag clears at 1.
        if (lineAnimiFlag) {

            if (carList.car.speedLevel < MAXUPLEVEL) {

                cSpeedLineG.gameObject.SetActiveRecursively(true);
                SetLine(cSpeedLineG, carList.car.speedVal * cUpGradeLinePercent);
                SetLine(cSpeedLineY, (carList.car.speedVal - 10) * cUpGradeLinePercent);

            } else {

                cSpeedLineG.gameObject.SetActiveRecursively(false);
                SetLine(cSpeedLineY, carList.car.speedVal * cUpGradeLinePercent);
            }

            if (carList.car.shiftLevel < MAXUPLEVEL) {

                cShiftLineG.gameObject.SetActiveRecursively(true);
                SetLine(cShiftLineG, carList.car.shiftVal * cUpGradeLinePercent);
                SetLine(cShiftLineY, (carList.car.shiftVal - 10) * cUpGradeLinePercent);

            } else {

                cShiftLineG.gameObject.SetActiveRecursively(false);
                SetLine(cShiftLineY, carList.car.shiftVal * cUpGradeLinePercent);
            }

            if (carList.car.brakeLevel < MAXUPLEVEL) {

                cBrakeLineG.gameObject.SetActiveRecursively(true);
                SetLine(cBrakeLineG, carList.car.brakeVal * cUpGradeLinePercent);
                SetLine(cBrakeLineY, (carList.car.brakeVal - 10) * cUpGradeLinePercent);

            } else {

                cBrakeLineG.gameObject.SetActiveRecursively(false);
                SetLine(cBrakeLineY, carList.car.brakeVal * cUpGradeLinePercent);
            }

            cUpGradeLinePercent += Time.deltaTime;

            if (cUpGradeLinePercent >= 1) {

                lineAnimiFlag = false;
            }
        }

        // Bar interpolation during a switch. It overrides the grow animation by clearing
        // lineAnimiFlag, and each stat picks one of four cases by whether the old and new car are
        // maxed.
        if (switchCarLineFlag) {

            lineAnimiFlag = false;

            if (carList.car.speedLevel < MAXUPLEVEL) {

                cSpeedLineG.gameObject.SetActiveRecursively(true);
                // Green moves from the old value to the new. For example, old 50 and new 70 at
                // switchPercent 0.5 give 60.
                SetLine(cSpeedLineG, Mathf.Lerp( (float)(carList.preCar.speedVal), carList.car.speedVal, switchPercent ) );
                if (carList.preCar.speedLevel < MAXUPLEVEL) {

                    SetLine(cSpeedLineY, Mathf.Lerp((float)(carList.preCar.speedVal - 10), carList.car.speedVal - 10, switchPercent));

                } else {

                    // A maxed old car's yellow bar was drawn at full value, so it starts there and
                    // moves toward the new car's value minus 10.
                    SetLine(cSpeedLineY, Mathf.Lerp((float)carList.preCar.speedVal, carList.car.speedVal - 10, switchPercent));
                }
            } else {

                cSpeedLineG.gameObject.SetActiveRecursively(false);

                if (carList.preCar.speedLevel < MAXUPLEVEL) {

                    // The new car is maxed, so its yellow bar ends at the full value.
                    SetLine(cSpeedLineY, Mathf.Lerp((float)(carList.preCar.speedVal - 10), carList.car.speedVal, switchPercent));

                } else {

                    SetLine(cSpeedLineY, Mathf.Lerp((float)carList.preCar.speedVal, carList.car.speedVal, switchPercent));
                }
            }

            if (carList.car.shiftLevel < MAXUPLEVEL) {

                cShiftLineG.gameObject.SetActiveRecursively(true);
                SetLine(cShiftLineG, Mathf.Lerp((float)carList.preCar.shiftVal, carList.car.shiftVal, switchPercent));
                if (carList.preCar.shiftLevel < MAXUPLEVEL) {

                    SetLine(cShiftLineY, Mathf.Lerp((float)(carList.preCar.shiftVal - 10), carList.car.shiftVal - 10, switchPercent));

                } else {

                    SetLine(cShiftLineY, Mathf.Lerp((float)carList.preCar.shiftVal, carList.car.shiftVal - 10, switchPercent));
                }
            } else {

                cShiftLineG.gameObject.SetActiveRecursively(false);

                if (carList.preCar.shiftLevel < MAXUPLEVEL) {

                    SetLine(cShiftLineY, Mathf.Lerp((float)(carList.preCar.shiftVal - 10), carList.car.shiftVal, switchPercent));

                } else {

                    SetLine(cShiftLineY, Mathf.Lerp((float)carList.preCar.shiftVal, carList.car.shiftVal, switchPercent));
                }
            }

            if (carList.car.brakeLevel < MAXUPLEVEL) {

                cBrakeLineG.gameObject.SetActiveRecursively(true);
                SetLine(cBrakeLineG, Mathf.Lerp((float)carList.preCar.brakeVal, carList.car.brakeVal, switchPercent));
                if (carList.preCar.brakeLevel < MAXUPLEVEL) {

                    SetLine(cBrakeLineY, Mathf.Lerp((float)(carList.preCar.brakeVal - 10), carList.car.brakeVal - 10, switchPercent));

                } else {

                    SetLine(cBrakeLineY, Mathf.Lerp((float)carList.preCar.brakeVal, carList.car.brakeVal - 10, switchPercent));
                }
            } else {

                cBrakeLineG.gameObject.SetActiveRecursively(false);

                if (carList.preCar.brakeLevel < MAXUPLEVEL) {

                    SetLine(cBrakeLineY, Mathf.Lerp((float)(carList.preCar.brakeVal - 10), carList.car.brakeVal, switchPercent));

                } else {

                    SetLine(cBrakeLineY, Mathf.Lerp((float)carList.preCar.brakeVal, carList.car.brakeVal, switchPercent));
                }
            }

            // Twice deltaTime, so the interpolation ends in about half a second.
            switchPercent += Time.deltaTime * 2f;

            if (switchPercent >= 1) {

                switchCarLineFlag = false;
            }
        }

        //state
        if (switchState == MENUSWITCHSTATE.UPGRADETOCHOOSE && !mainCamera.animation.isPlaying) {

            switchCarButton.SetActiveRecursively(true);

            if (!GlobalInf.isTVMode) {

                L1.gameObject.SetActiveRecursively(false);
                R1.gameObject.SetActiveRecursively(false);
            }

            saleLabel.SetActiveRecursively(false);

            attribute.SetActiveRecursively(true);
            bt_UpGrade.gameObject.SetActiveRecursively(true);
            upGradeNormalBtn.SetActiveRecursively(false);
            downLeft.animation.Play("downLineLeftEnter");
            InitBuyBtn();
            downRight.animation.Play("downLineRightEnter");
            rightBorder.SetActiveRecursively(false);
            bt_OtherViewCar.gameObject.SetActiveRecursively(true);
            bt_OtherViewCar.transform.position = new Vector3(0.2f, 0.3f, 0f);
            bt_OtherViewCar.guiTexture.pixelInset = new Rect(0f, 0f, 450f, 250f);

            switchState = MENUSWITCHSTATE.CHOOSECAR;
        }

        // Finishes the entry into the upgrade screen once the camera stops. The upgrade panel
        // opens and CountUpVal sets each stat button from the car's levels.
        if (switchState == MENUSWITCHSTATE.CHOOSETOUPGRADE && !mainCamera.animation.isPlaying) {
            attribute.SetActiveRecursively(false);
            bt_UpGrade.gameObject.SetActiveRecursively(false);
            upGradeNormalBtn.SetActiveRecursively(true);
            bt_UpGradeValue.gameObject.SetActiveRecursively(false);
            
            if (GlobalInf.isTVMode) {
                
                joyStick.preBtn = joyStick.curBtn;
                joyStick.SetJoyStickBtn(bt_choosedUpGrade);
                joyStick.preBtn = bt_choosedUpGrade;
            }

            downLeft.animation.Play("downLineLeftEnter");
            downRight.animation.Play("downLineRightEnter");
            rightBorder.SetActiveRecursively(true);
            color.SetActiveRecursively(false);
            upGrade.SetActiveRecursively(true);
            wheel.SetActiveRecursively(false);
            square.SetActiveRecursively(false);
            rightBorder.animation.Play("rightBorderEnter");
            bt_OtherViewCar.gameObject.SetActiveRecursively(true);
            bt_OtherViewCar.transform.position = new Vector3(0.02f, 0.3f, 0f);
            bt_OtherViewCar.guiTexture.pixelInset = new Rect(0f, 0f, 380f, 250f);

            CountUpVal(carList.car);

            switchState = MENUSWITCHSTATE.UPGRADECAR;
        }

        // Finishes a switch once the new car's enter animation stops. The arrows resume, the dust
        // stops, and for Left and Right switches the previous car's wheels are unparented before
        // RemovePlayerCarInfo.
        if (switchState == MENUSWITCHSTATE.SWITCHCAR && !carList.car.car.animation.isPlaying) {

            leftArrow.animation.Play("arrowMove");
            rightArrow.animation.Play("arrowMove");
            DelayStopDust();
            switchState = MENUSWITCHSTATE.CHOOSECAR;

            if (removePreCarFlag) {

                carList.preCar.wheels.transform.parent = null;
                carList.RemovePlayerCarInfo();
                removePreCarFlag = false;
            }
        }

        // Panel, purchase, view and back input, skipped while a popup is open.
        if (!blackFlag) {



            // While the right panel is animating, tab clicks are dropped so a second panel change
            // cannot start mid-slide.
            if (rightBorder.animation.isPlaying) {

                bt_UpGradeValue.isClick = false;
                bt_Wheel.isClick = false;
                bt_Paint.isClick = false;
            }

            // paint button
            if (bt_Paint.isClick && 
				switchUpGradeState != UPGRADESTATE.COLOR && 
				switchUpGradeState != UPGRADESTATE.TOWHEEL &&
				switchUpGradeState != UPGRADESTATE.TOUPGRADE &&
				switchUpGradeState != UPGRADESTATE.TOCOLOR) {

                bt_Paint.isClick = false;
                bt_Paint.gameObject.SetActiveRecursively(false);
                bt_UpGradeValue.gameObject.SetActiveRecursively(true);
                bt_Wheel.gameObject.SetActiveRecursively(true);

                // The tab button is swapped for its chosen version, and in TV mode focus follows
                // it.
                if (GlobalInf.isTVMode) {

                    joyStick.preBtn = bt_Paint;
                    joyStick.SetJoyStickBtn(bt_choosedPaint);
                    joyStick.preBtn = bt_choosedPaint;
                }

                switchUpGradeState = UPGRADESTATE.TOCOLOR;
                rightBorder.animation.Play("rightBorderExit");
            } else {

                bt_Paint.isClick = false;
            }

            //upgrade button
            if (bt_UpGradeValue.isClick && 
				switchUpGradeState != UPGRADESTATE.UPGRADE && 
				switchUpGradeState != UPGRADESTATE.TOWHEEL &&
				switchUpGradeState != UPGRADESTATE.TOUPGRADE &&
				switchUpGradeState != UPGRADESTATE.TOCOLOR) {
                
                bt_UpGradeValue.isClick = false;
                bt_Paint.gameObject.SetActiveRecursively(true);
                bt_UpGradeValue.gameObject.SetActiveRecursively(false);
                bt_Wheel.gameObject.SetActiveRecursively(true);

                if (GlobalInf.isTVMode) {

                    joyStick.preBtn = bt_UpGradeValue;
                    joyStick.SetJoyStickBtn(bt_choosedUpGrade);
                    joyStick.preBtn = bt_choosedUpGrade;
                }

                upGradeLinePercent = 0f;

                switchUpGradeState = UPGRADESTATE.TOUPGRADE;
                rightBorder.animation.Play("rightBorderExit");
            } else {

                bt_UpGradeValue.isClick = false;
            }

            //change wheel buton
            if (bt_Wheel.isClick &&
				switchUpGradeState != UPGRADESTATE.WHEEL && 
				switchUpGradeState != UPGRADESTATE.TOWHEEL &&
				switchUpGradeState != UPGRADESTATE.TOUPGRADE &&
				switchUpGradeState != UPGRADESTATE.TOCOLOR) {

                bt_Wheel.isClick = false;
                bt_Paint.gameObject.SetActiveRecursively(true);
                bt_UpGradeValue.gameObject.SetActiveRecursively(true);
                bt_Wheel.gameObject.SetActiveRecursively(false);

                if (GlobalInf.isTVMode) {

                    joyStick.preBtn = bt_Wheel;
                    joyStick.SetJoyStickBtn(bt_choosedWheel);
                    joyStick.preBtn = bt_choosedWheel;
                }

                switchUpGradeState = UPGRADESTATE.TOWHEEL;
                rightBorder.animation.Play("rightBorderExit");
            } else {

                bt_Wheel.isClick = false;
            }



            // Buys one speed level. At max it sets maxSpeedFlag and ends Update for this frame.
            // Otherwise the confirmation opens with the price for the current level, so speedLevel
            // 2 costs upGradePrice[2], and 0 as the stat code.
            if (bt_upgradeSpeed.isClick) {
                
                bt_upgradeSpeed.isClick = false;

                if (carList.car.speedLevel == MAXUPLEVEL) {

                    maxSpeedFlag = true;

                    return;
                }

                checkBuyController.gameObject.SetActiveRecursively(true);

                if (GlobalInf.isTVMode) {

                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuyUpGrade(upGradePrice[carList.car.speedLevel], 0);
            }

            // Same purchase flow for shift, with stat code 1.
            if (bt_upgradeShift.isClick) {


                bt_upgradeShift.isClick = false;

                if (carList.car.shiftLevel == MAXUPLEVEL) {
                    
                    maxShiftFlag = true;

                    return;
                }

                checkBuyController.gameObject.SetActiveRecursively(true);
                
                if (GlobalInf.isTVMode) {

                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuyUpGrade(upGradePrice[carList.car.shiftLevel], 1);
            }

            // Same purchase flow for brake, with stat code 2.
            if (bt_upgradeBrake.isClick) {

                bt_upgradeBrake.isClick = false;

                if (carList.car.brakeLevel == MAXUPLEVEL) {

                    maxBrakeFlag = true;

                    return;
                }

                checkBuyController.gameObject.SetActiveRecursively(true);

                if (GlobalInf.isTVMode) {

                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuyUpGrade(upGradePrice[carList.car.brakeLevel], 2);
            }

            // Per-stat regrow, idle while upSpeedPercent is 1 or more. Green is shown again below
            // max and hidden at max.
            if (upSpeedPercent < 1f) {

                if (carList.car.speedLevel < MAXUPLEVEL) {

                    speedLineG.gameObject.SetActiveRecursively(true);
                    SetLine(speedLineG, carList.car.speedVal * upSpeedPercent);
                    SetLine(speedLineY, (carList.car.speedVal - 10) * upSpeedPercent);

                } else {

                    speedLineG.gameObject.SetActiveRecursively(false);
                    SetLine(speedLineY, carList.car.speedVal * upSpeedPercent);
                }

                upSpeedPercent += Time.deltaTime * 2f;
            }

            if (upShiftPercent < 1f) {

                if (carList.car.shiftLevel < MAXUPLEVEL) {

                    shiftLineG.gameObject.SetActiveRecursively(true);
                    SetLine(shiftLineG, carList.car.shiftVal * upShiftPercent);
                    SetLine(shiftLineY, (carList.car.shiftVal - 10) * upShiftPercent);

                } else {

                    shiftLineG.gameObject.SetActiveRecursively(false);
                    SetLine(shiftLineY, carList.car.shiftVal * upShiftPercent);
                }

                upShiftPercent += Time.deltaTime * 2f;
            }

            if (upBrakePercent < 1f) {

                if (carList.car.brakeLevel < MAXUPLEVEL) {

                    brakeLineG.gameObject.SetActiveRecursively(true);
                    SetLine(brakeLineG, carList.car.brakeVal * upBrakePercent);
                    SetLine(brakeLineY, (carList.car.brakeVal - 10) * upBrakePercent);

                } else {

                    brakeLineG.gameObject.SetActiveRecursively(false);
                    SetLine(brakeLineY, carList.car.brakeVal * upBrakePercent);
                }

                upBrakePercent += Time.deltaTime * 2f;
            }
            // green
            if (colors[0].isClick && !colors[0].isLocked) {

                colors[0].isClick = false;

                carList.car.colorIndex = 0;

                tpColor = new Color(87f / 255f, 255f / 255f, 0f / 255f, 255f / 255f);
				GlobalInf.mainColor = tpColor;
				
                carList.car.color.material.color = tpColor;

                tpColor = new Color(87f / 255f, 103f / 255f, 120f / 255f, 128f / 255f);
				GlobalInf.refectColor = tpColor;
				carList.car.color.material.SetColor ("_ReflectColor", tpColor);

                square.transform.parent = colors[carList.car.colorIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, 0f, 1f);

                needToStore = true;

                if (switchUpGradeState == UPGRADESTATE.COLOR) {

                    AudioController.playSound(AudioName.effect_PaintColor);
                }
            } else if (colors[0].isClick && colors[0].isLocked) {

                colors[0].isClick = false;

                checkBuyController.gameObject.SetActiveRecursively(true);
                
                if (GlobalInf.isTVMode) {
                    
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuy(carList.car.colorPrice, BUYTYPE.COLOR, colors[0], 0);

            } else {

                colors[0].isClick = false;
            }

            // blue
            if (colors[1].isClick && !colors[1].isLocked) {

                colors[1].isClick = false;

                carList.car.colorIndex = 1;

                tpColor = new Color(0f / 255f, 148f / 255f, 255f / 255f, 255f / 255f);
				GlobalInf.mainColor = tpColor;
				
                carList.car.color.material.color = tpColor;

				tpColor = new Color(72f / 255f, 67f / 255f, 50f / 255f, 128f / 255f);
				GlobalInf.refectColor = tpColor;
				carList.car.color.material.SetColor ("_ReflectColor", tpColor);

                square.transform.parent = colors[carList.car.colorIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, 0f, 1f);

                needToStore = true;

                if (switchUpGradeState == UPGRADESTATE.COLOR) {

                    AudioController.playSound(AudioName.effect_PaintColor);
                }
            } else if (colors[1].isClick && colors[1].isLocked) {

                colors[1].isClick = false;

                checkBuyController.gameObject.SetActiveRecursively(true);
                
                if (GlobalInf.isTVMode) {
                    
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuy(carList.car.colorPrice, BUYTYPE.COLOR, colors[1], 1);

            } else {

                colors[1].isClick = false;
            }

            // red
            if (colors[2].isClick && !colors[2].isLocked) {

                carList.car.colorIndex = 2;
                colors[2].isClick = false;

                tpColor = new Color(255f / 255f, 0f / 255f, 0f / 255f, 255f / 255f);
				GlobalInf.mainColor = tpColor;
				
                carList.car.color.material.color = tpColor;

				tpColor = new Color(45f / 255f, 24f / 255f, 93f / 255f, 128f / 255f);
				GlobalInf.refectColor = tpColor;
				carList.car.color.material.SetColor ("_ReflectColor", tpColor);

                square.transform.parent = colors[carList.car.colorIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, 0f, 1f);

                needToStore = true;

                if (switchUpGradeState == UPGRADESTATE.COLOR) {

                    AudioController.playSound(AudioName.effect_PaintColor);
                }
            } else if (colors[2].isClick && colors[2].isLocked) {

                colors[2].isClick = false;

                checkBuyController.gameObject.SetActiveRecursively(true);
                
                if (GlobalInf.isTVMode) {
                    
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuy(carList.car.colorPrice, BUYTYPE.COLOR, colors[2], 2);

            } else {

                colors[2].isClick = false;
            }

            //yellow
            if (colors[3].isClick && !colors[3].isLocked) {

                carList.car.colorIndex = 3;
                colors[3].isClick = false;

                tpColor = new Color(255f / 255f, 209f / 255f, 0f / 255f, 255f / 255f);
				GlobalInf.mainColor = tpColor;
                carList.car.color.material.color = tpColor;

				tpColor = new Color(88f / 255f, 70f / 255f, 129f / 255f, 129f / 255f);
				GlobalInf.refectColor = tpColor;
				carList.car.color.material.SetColor ("_ReflectColor", tpColor);

                square.transform.parent = colors[carList.car.colorIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, 0f, 1f);

                needToStore = true;

                if (switchUpGradeState == UPGRADESTATE.COLOR) {

                    AudioController.playSound(AudioName.effect_PaintColor);
                }
            } else if (colors[3].isClick && colors[3].isLocked) {

                colors[3].isClick = false;

                checkBuyController.gameObject.SetActiveRecursively(true);
                
                if (GlobalInf.isTVMode) {
                    
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuy(carList.car.colorPrice, BUYTYPE.COLOR, colors[3], 3);
            } else {

                colors[3].isClick = false;
            }

            // purple
            if (colors[4].isClick && !colors[4].isLocked) {

                carList.car.colorIndex = 4;
                colors[4].isClick = false;

                tpColor = new Color(238f / 255f, 0f / 255f, 255f / 255f, 255f / 255f);
				GlobalInf.mainColor = tpColor;
                carList.car.color.material.color = tpColor;

				tpColor = new Color(72f / 255f, 64f / 255f, 50f / 255f, 129f / 255f);
				GlobalInf.refectColor = tpColor;
				carList.car.color.material.SetColor ("_ReflectColor", tpColor);

                square.transform.parent = colors[carList.car.colorIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, 0f, 1f);

                needToStore = true;

                if (switchUpGradeState == UPGRADESTATE.COLOR) {

                    AudioController.playSound(AudioName.effect_PaintColor);
                }
            }else if (colors[4].isClick && colors[4].isLocked) {

                colors[4].isClick = false;

                checkBuyController.gameObject.SetActiveRecursively(true);
                
                if (GlobalInf.isTVMode) {
                    
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuy(carList.car.colorPrice, BUYTYPE.COLOR, colors[4], 4);
            } else {

                colors[4].isClick = false;
            }

            //cyan
            if (colors[5].isClick && !colors[5].isLocked) {

                carList.car.colorIndex = 5;
                colors[5].isClick = false;

                tpColor = new Color(0f / 255f, 255f / 255f, 223f / 255f, 255f / 255f);
				GlobalInf.mainColor = tpColor;
                carList.car.color.material.color = tpColor;

				tpColor = new Color(65f / 255f, 59f / 255f, 48f / 255f, 128f / 255f);
				GlobalInf.refectColor = tpColor;
				carList.car.color.material.SetColor ("_ReflectColor", tpColor);

                square.transform.parent = colors[carList.car.colorIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, 0f, 1f);

                needToStore = true;

                if (switchUpGradeState == UPGRADESTATE.COLOR) {

                    AudioController.playSound(AudioName.effect_PaintColor);
                }
            } else if (colors[5].isClick && colors[5].isLocked) {

                colors[5].isClick = false;

                checkBuyController.gameObject.SetActiveRecursively(true);
                
                if (GlobalInf.isTVMode) {
                    
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuy(carList.car.colorPrice, BUYTYPE.COLOR, colors[5], 5);
            } else {

                colors[5].isClick = false;
            }

            // orange
            if (colors[6].isClick && !colors[6].isLocked) {

                carList.car.colorIndex = 6;
                colors[6].isClick = false;

                tpColor = new Color(255f / 255f, 90f / 255f, 0f / 255f, 255f / 255f);
				GlobalInf.mainColor = tpColor;
                carList.car.color.material.color = tpColor;

				tpColor = new Color(105f / 255f, 105f / 255f, 105f / 255f, 128f / 255f);
				GlobalInf.refectColor = tpColor;
				carList.car.color.material.SetColor ("_ReflectColor", tpColor);

                square.transform.parent = colors[carList.car.colorIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, 0f, 1f);

                needToStore = true;

                if (switchUpGradeState == UPGRADESTATE.COLOR) {

                    AudioController.playSound(AudioName.effect_PaintColor);
                }
            } else if (colors[6].isClick && colors[6].isLocked) {

                colors[6].isClick = false;

                checkBuyController.gameObject.SetActiveRecursively(true);
                
                if (GlobalInf.isTVMode) {
                    
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuy(carList.car.colorPrice, BUYTYPE.COLOR, colors[6], 6);
            } else {

                colors[6].isClick = false;
            }

            //white
            if (colors[7].isClick && !colors[7].isLocked) {

                carList.car.colorIndex = 7;
                colors[7].isClick = false;

                tpColor = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
				GlobalInf.mainColor = tpColor;
                carList.car.color.material.color = tpColor;

				tpColor = new Color(52f / 255f, 64f / 255f, 70f / 255f, 129f / 255f);
				GlobalInf.refectColor = tpColor;
				carList.car.color.material.SetColor ("_ReflectColor", tpColor);

                square.transform.parent = colors[carList.car.colorIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, 0f, 1f);

                needToStore = true;

                if (switchUpGradeState == UPGRADESTATE.COLOR) {

                    AudioController.playSound(AudioName.effect_PaintColor);
                }
            } else if (colors[7].isClick && colors[7].isLocked) {

                colors[7].isClick = false;

                checkBuyController.gameObject.SetActiveRecursively(true);
                
                if (GlobalInf.isTVMode) {
                    
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuy(carList.car.colorPrice, BUYTYPE.COLOR, colors[7], 7);
            } else {

                colors[7].isClick = false;
            }

            // black
            if (colors[8].isClick && !colors[8].isLocked) {

                carList.car.colorIndex = 8;
                colors[8].isClick = false;

                tpColor = new Color(25f / 255f, 25f / 255f, 25f / 255f, 255f / 255f);
				GlobalInf.mainColor = tpColor;
                carList.car.color.material.color = tpColor;

				tpColor = new Color(68f / 255f, 73f / 255f, 76f / 255f, 129f / 255f);
				GlobalInf.refectColor = tpColor;
				carList.car.color.material.SetColor ("_ReflectColor", tpColor);

                square.transform.parent = colors[carList.car.colorIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, 0f, 1f);

                needToStore = true;

                if (switchUpGradeState == UPGRADESTATE.COLOR) {

                    AudioController.playSound(AudioName.effect_PaintColor);
                }
            } else if (colors[8].isClick && colors[8].isLocked) {

                colors[8].isClick = false;

                checkBuyController.gameObject.SetActiveRecursively(true);
                
                if (GlobalInf.isTVMode) {
                    
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuy(carList.car.colorPrice, BUYTYPE.COLOR, colors[8], 8);

            } else {

                colors[8].isClick = false;
            }

            // Wheel slot 0 has no purchase branch. A click while it is locked is just cleared.
            if (wheels[0].isClick && !wheels[0].isLocked) {

                wheels[0].isClick = false;

                carList.car.wheelIndex = 0;
                // ChangeWheel destroys the instance in the current slot and builds the chosen
                // prefab on this car. The selection square moves to this wheel, using a y offset
                // slightly lower than the colour square's.
                ChangeWheel(carList.car);

                square.transform.parent = wheels[carList.car.wheelIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, -0.006f, 1f);

                needToStore = true;

                AudioController.playSound(AudioName.effect_ChangeWheel);
            } else {

                wheels[0].isClick = false;
            }

            // Slots 1 to 8 also open the confirmation at the car's wheelPrice when locked, passing
            // the button and slot index.
            if (wheels[1].isClick && !wheels[1].isLocked) {

                wheels[1].isClick = false;

                carList.car.wheelIndex = 1;
                ChangeWheel(carList.car);

                square.transform.parent = wheels[carList.car.wheelIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, -0.006f, 1f);

                needToStore = true;

                AudioController.playSound(AudioName.effect_ChangeWheel);
            } else if (wheels[1].isClick && wheels[1].isLocked) {

                wheels[1].isClick = false;

                checkBuyController.gameObject.SetActiveRecursively(true);
                
                if (GlobalInf.isTVMode) {
                    
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuy(carList.car.wheelPrice, BUYTYPE.WHEEL, wheels[1], 1);
            } else {

                wheels[1].isClick = false;
            }

            if (wheels[2].isClick && !wheels[2].isLocked) {

                wheels[2].isClick = false;

                carList.car.wheelIndex = 2;
                ChangeWheel(carList.car);

                square.transform.parent = wheels[carList.car.wheelIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, -0.006f, 1f);

                needToStore = true;

                AudioController.playSound(AudioName.effect_ChangeWheel);
            }else if (wheels[2].isClick && wheels[2].isLocked) {

                wheels[2].isClick = false;

                checkBuyController.gameObject.SetActiveRecursively(true);
                if (GlobalInf.isTVMode) {
                    
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuy(carList.car.wheelPrice, BUYTYPE.WHEEL, wheels[2], 2);
            } else {

                wheels[2].isClick = false;
            }

            if (wheels[3].isClick && !wheels[3].isLocked) {

                wheels[3].isClick = false;

                carList.car.wheelIndex = 3;
                ChangeWheel(carList.car);

                square.transform.parent = wheels[carList.car.wheelIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, -0.006f, 1f);

                needToStore = true;

                AudioController.playSound(AudioName.effect_ChangeWheel);
            } else if (wheels[3].isClick && wheels[3].isLocked) {

                wheels[3].isClick = false;

                checkBuyController.gameObject.SetActiveRecursively(true);
                
                if (GlobalInf.isTVMode) {
                    
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuy(carList.car.wheelPrice, BUYTYPE.WHEEL, wheels[3], 3);
            } else {

                wheels[3].isClick = false;
            }

            if (wheels[4].isClick && !wheels[4].isLocked) {

                wheels[4].isClick = false;

                carList.car.wheelIndex = 4;
                ChangeWheel(carList.car);

                square.transform.parent = wheels[carList.car.wheelIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, -0.006f, 1f);

                needToStore = true;

                AudioController.playSound(AudioName.effect_ChangeWheel);
            }else if (wheels[4].isClick && wheels[4].isLocked) {

                wheels[4].isClick = false;

                checkBuyController.gameObject.SetActiveRecursively(true);
                
                if (GlobalInf.isTVMode) {
                    
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuy(carList.car.wheelPrice, BUYTYPE.WHEEL, wheels[4], 4);
            } else {

                wheels[4].isClick = false;
            }

            if (wheels[5].isClick && !wheels[5].isLocked) {

                wheels[5].isClick = false;

                carList.car.wheelIndex = 5;
                ChangeWheel(carList.car);

                square.transform.parent = wheels[carList.car.wheelIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, -0.006f, 1f);

                needToStore = true;

                AudioController.playSound(AudioName.effect_ChangeWheel);
            }else if (wheels[5].isClick && wheels[5].isLocked) {

                wheels[5].isClick = false;

                checkBuyController.gameObject.SetActiveRecursively(true);
                
                if (GlobalInf.isTVMode) {
                    
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuy(carList.car.wheelPrice, BUYTYPE.WHEEL, wheels[5], 5);
            } else {

                wheels[5].isClick = false;
            }

            if (wheels[6].isClick && !wheels[6].isLocked) {

                wheels[6].isClick = false;

                carList.car.wheelIndex = 6;
                ChangeWheel(carList.car);

                square.transform.parent = wheels[carList.car.wheelIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, -0.006f, 1f);

                needToStore = true;

                AudioController.playSound(AudioName.effect_ChangeWheel);
            } else if (wheels[6].isClick && wheels[6].isLocked) {

                wheels[6].isClick = false;

                checkBuyController.gameObject.SetActiveRecursively(true);
                
                if (GlobalInf.isTVMode) {
                    
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuy(carList.car.wheelPrice, BUYTYPE.WHEEL, wheels[6], 6);
            } else {

                wheels[6].isClick = false;
            }

            if (wheels[7].isClick && !wheels[7].isLocked) {

                wheels[7].isClick = false;

                carList.car.wheelIndex = 7;
                ChangeWheel(carList.car);

                square.transform.parent = wheels[carList.car.wheelIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, -0.006f, 1f);

                needToStore = true;

                AudioController.playSound(AudioName.effect_ChangeWheel);
            }else if (wheels[7].isClick && wheels[7].isLocked) {

                wheels[7].isClick = false;

                checkBuyController.gameObject.SetActiveRecursively(true);
                if (GlobalInf.isTVMode) {
                    
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuy(carList.car.wheelPrice, BUYTYPE.WHEEL, wheels[7], 7);
            } else {

                wheels[7].isClick = false;
            }

            if (wheels[8].isClick && !wheels[8].isLocked) {

                wheels[8].isClick = false;

                carList.car.wheelIndex = 8;
                ChangeWheel(carList.car);

                square.transform.parent = wheels[carList.car.wheelIndex].transform.parent;
                square.transform.localPosition = new Vector3(-0.007f, -0.006f, 1f);

                needToStore = true;

                AudioController.playSound(AudioName.effect_ChangeWheel);
            } else if (wheels[8].isClick && wheels[8].isLocked) {

                wheels[8].isClick = false;

                checkBuyController.gameObject.SetActiveRecursively(true);
                
                if (GlobalInf.isTVMode) {
                    
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(checkBuyController.bt_yes);
                }
                
                blackFlag = true;

                checkBuyController.InitialiseCheckBuy(carList.car.wheelPrice, BUYTYPE.WHEEL, wheels[8], 8);
            } else {

                wheels[8].isClick = false;
            }

			// The view request is accepted only in CHOOSECAR or UPGRADECAR. Joystick focus moves
			// to the back button and is locked there even outside TV mode. The switch itself
			// happens in the viewCarFlag block later this frame.
			if((bt_ViewCar.isClick || bt_OtherViewCar.isClick) &&
               (switchState == MENUSWITCHSTATE.CHOOSECAR || switchState == MENUSWITCHSTATE.UPGRADECAR)) {
                    
                bt_ViewCar.isClick = false;
                
                bt_OtherViewCar.isClick = false;
                
                joyStick.preBtn = joyStick.curBtn;
                joyStick.SetJoyStickBtn(bt_BackChooseCar);
                joyStick.lockCurBtn = true;
					
				viewCarFlag = true;
			}else{
				bt_ViewCar.isClick = false;
				bt_OtherViewCar.isClick = false;
				viewCarFlag = false;
			}

			// Escape, and in TV mode also joystick button 1, acts as the back button.
			if(!GlobalInf.isTVMode) {

				if(Input.GetKeyDown(KeyCode.Escape)) {

					bt_BackChooseCar.isClick = true;
				}
			} else {

				if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1)) {

					bt_BackChooseCar.isClick = true;
				}
			}

            if (bt_BackChooseCar.isClick) {

                bt_BackChooseCar.isClick = false;

                // Back goes one step up from the current state. The transition states have no
                // case, so back does nothing during them.
                switch (switchState) {

                    // Leaving free view: the camera lerps back from its current rotation with
                    // speed zeroed and input locked, and the choose layout comes back.
                    case MENUSWITCHSTATE.VIEWCAR:

                        mainCamera.lerpRotationX = mainCamera.rotationX;
                        mainCamera.lerpRotationY = mainCamera.rotationY;

                        mainCamera.lerpPercent = 0;
                        mainCamera.speedx = 0;
                        mainCamera.speedy = 0;

                        mainCamera.lockCamera = true;

                        switchState = MENUSWITCHSTATE.CHOOSECAR;
                        bt_BackChooseCar.transform.localPosition = new Vector3(0f, 0f, 1f);
                        upLine.animation.Play("upLineEnter");
                        SetEXP();
                        downLeft.animation.Play("downLineLeftEnter");
                        InitBuyBtn();
                        downRight.animation.Play("downLineRightEnter");
                        switchCarButton.SetActiveRecursively(true);

                        if (!GlobalInf.isTVMode) {

                            L1.gameObject.SetActiveRecursively(false);
                            R1.gameObject.SetActiveRecursively(false);
                        }

                        bt_OtherViewCar.gameObject.SetActiveRecursively(true);

                        saleLabel.SetActiveRecursively(false);

                        if (carList.car.unLock == 1) {

                            lockCarPic.SetActiveRecursively(false);

                        } else {

                            moneyLabel.animation.Play("moneyEnter");

                            if (GlobalInf.saleFlag && carList.index == 6) {

                                saleLabel.SetActiveRecursively(true);
                            }
                        }

                        // In TV mode focus returns to the view button, and preBtn is set to Play.
                        if (GlobalInf.isTVMode) {

                            joyStick.lockCurBtn = false;
                            joyStick.preBtn = joyStick.curBtn;
                            joyStick.SetJoyStickBtn(bt_ViewCar);
                            joyStick.preBtn = bt_Play;
                        }

                        break;
                        
                    // Leaving the upgrade screen: the camera animation runs backwards. The
                    // choose-screen bars restart from zero, and the panel state returns to NONE.
                    case MENUSWITCHSTATE.UPGRADECAR:

                        mainCamera.animation.Play("upGradeToChoose");
                        downLeft.animation.Play("downLineLeftExit");
                        downRight.animation.Play("downLineRightExit");
                        rightBorder.animation.Play("rightBorderExit");

                        bt_ViewCar.gameObject.SetActiveRecursively(true);

                        switchState = MENUSWITCHSTATE.UPGRADETOCHOOSE;

                        lineAnimiFlag = true;
                        cUpGradeLinePercent = 0f;

                        switchUpGradeState = UPGRADESTATE.NONE;
                        
                        if (GlobalInf.isTVMode) {
                            
                            joyStick.preBtn = joyStick.curBtn;
                            joyStick.SetJoyStickBtn(bt_Play);
                            joyStick.preBtn = bt_Play;
                        }

                        break;

                    // Leaving the menu. The car and its wheels are removed, both temporary wheel
                    // instances are destroyed and the car index is saved.
                    case MENUSWITCHSTATE.CHOOSECAR:

                        mainMenu.ReStart();

                        mainMenu.bt_Skip = true;

                        carDust.transform.parent = null;
                        carList.car.wheels.transform.parent = null;
                        carList.RemovePlayerCar();

                        chooseCarSence.SetActiveRecursively(false);

                        PlayerPrefs.SetInt("carIndex", carList.index);

                        Destroy(wheelInfo.tempWheelList[0].gameObject);
                        Destroy(wheelInfo.tempWheelList[1].gameObject);

                        cam.animation.Stop();

                        if (GlobalInf.isTVMode) {

                            joyStick.preBtn = joyStick.curBtn;
                            joyStick.SetJoyStickBtn(mainMenu.bt_Play);
                        }
                        
                        break;

                    // Leaving free view entered from the upgrade screen. The camera eases back and
                    // replays chooseToUpGrade, and the panel re-enters without the upgrade button.
                    case MENUSWITCHSTATE.UPGRADEVIEWCAR:

                        mainCamera.lerpRotationX = mainCamera.rotationX;
                        mainCamera.lerpRotationY = mainCamera.rotationY;

                        mainCamera.lerpPercent = 0;
                        mainCamera.speedx = 0;
                        mainCamera.speedy = 0;

                        mainCamera.lockCamera = true;

                        mainCamera.animation.Play("chooseToUpGrade");
                        upLine.animation.Play("upLineEnter");
                        SetEXP();
                        downLeft.animation.Play("downLineLeftEnter");
                        bt_UpGrade.gameObject.SetActiveRecursively(false);
                        downRight.animation.Play("downLineRightEnter");
                        rightBorder.animation.Play("rightBorderEnter");
                        bt_BackChooseCar.transform.localPosition = new Vector3(0f, 0f, 1f);

                        bt_OtherViewCar.gameObject.SetActiveRecursively(true);


                        switchState = MENUSWITCHSTATE.UPGRADECAR;
                        
                        if (GlobalInf.isTVMode) {

                            joyStick.lockCurBtn = false;
                            joyStick.preBtn = joyStick.curBtn;
                            joyStick.SetJoyStickBtn(bt_Play);
                            joyStick.preBtn = bt_Play;
                        }

                        break;
                }
            }

        } else {
			
			// While a popup is open, every panel, stat, colour and wheel button is disabled, and a
			// pending back press is dropped.
			bt_BackChooseCar.state = ButtonState.Disable;
			bt_Paint.state = ButtonState.Disable;
			bt_UpGradeValue.state = ButtonState.Disable;
			bt_Wheel.state = ButtonState.Disable;
			bt_ViewCar.state = ButtonState.Disable;
            bt_OtherViewCar.state = ButtonState.Disable;
			
			bt_upgradeSpeed.state = ButtonState.Disable;
            bt_upgradeBrake.state = ButtonState.Disable;
            bt_upgradeShift.state = ButtonState.Disable;
			
			bt_BackChooseCar.isClick = false;

            for (int i = 0; i < colors.Count; ++i) {

                colors[i].state = ButtonState.Disable;
            }
            
            for (int i = 0; i < wheels.Count; ++i) {
                
                wheels[i].state = ButtonState.Disable;
            }

        }
        // Finishes TOCOLOR once the right panel's exit animation stops. Lock icons are hidden for
        // unlocked colours, and the square marks the current colour.
        if (switchUpGradeState == UPGRADESTATE.TOCOLOR && !rightBorder.animation.isPlaying) {

            upGrade.SetActiveRecursively(false);
            color.SetActiveRecursively(true);

            InitializeLock(colors);

            wheel.SetActiveRecursively(false);
            rightBorder.animation.Play("rightBorderEnter");

            switchUpGradeState = UPGRADESTATE.COLOR;

            square.SetActiveRecursively(true);
            square.transform.parent = colors[carList.car.colorIndex].transform.parent;
            square.transform.localPosition = new Vector3(-0.007f, 0f, 1f);
        }

        // Finishes TOUPGRADE. The square is hidden, and CountUpVal sets the stat buttons from the
        // car's current levels.
        if (switchUpGradeState == UPGRADESTATE.TOUPGRADE && !rightBorder.animation.isPlaying) {

            upGrade.SetActiveRecursively(true);
            color.SetActiveRecursively(false);
            wheel.SetActiveRecursively(false);
            rightBorder.animation.Play("rightBorderEnter");

            switchUpGradeState = UPGRADESTATE.UPGRADE;
            square.SetActiveRecursively(false);

            CountUpVal(carList.car);
        }

        // Finishes TOWHEEL, marking the current wheel with the square.
        if (switchUpGradeState == UPGRADESTATE.TOWHEEL && !rightBorder.animation.isPlaying) {

            upGrade.SetActiveRecursively(false);
            color.SetActiveRecursively(false);
            wheel.SetActiveRecursively(true);

            InitializeLock(wheels);

            rightBorder.animation.Play("rightBorderEnter");

            switchUpGradeState = UPGRADESTATE.WHEEL;
            square.SetActiveRecursively(true);
            square.transform.parent = wheels[carList.car.wheelIndex].transform.parent;
            square.transform.localPosition = new Vector3(-0.007f, -0.006f, 1f);
        }

        // Starts free view. From the choose screen it waits for upLine's exit animation. From the
        // upgrade screen it reverses the camera and waits for that animation instead.
        if (viewCarFlag) {
            viewCarFlag = false;
            if (switchState == MENUSWITCHSTATE.CHOOSECAR) {

                switchState = MENUSWITCHSTATE.CHOOSETOVIEW;
            } else {

                mainCamera.animation.Play("upGradeToChoose");
                rightBorder.animation.Play("rightBorderExit");
                switchState = MENUSWITCHSTATE.UPGRADETOVIEW;
            }
            
            upLine.animation.Play("upLineExit");
            downLeft.animation.Play("downLineLeftExit");
            downRight.animation.Play("downLineRightExit");
            switchCarButton.SetActiveRecursively(false);
            bt_OtherViewCar.gameObject.SetActiveRecursively(false);
        }

        // Once upLine's animation stops, the back button is moved to y −0.2 and the camera is
        // unlocked for free rotation.
        if (switchState == MENUSWITCHSTATE.CHOOSETOVIEW && !upLine.animation.isPlaying) {

            bt_BackChooseCar.gameObject.SetActiveRecursively(true);
            bt_BackChooseCar.transform.localPosition = new Vector3(0f, -0.2f, 1f);
            mainCamera.lockCamera = false;
            switchState = MENUSWITCHSTATE.VIEWCAR;
        }
        // Same as above for the upgrade side, waiting on the camera animation and entering
        // UPGRADEVIEWCAR.
        if (switchState == MENUSWITCHSTATE.UPGRADETOVIEW && !mainCamera.animation.isPlaying) {

            bt_BackChooseCar.gameObject.SetActiveRecursively(true);
            bt_BackChooseCar.transform.localPosition = new Vector3(0f, -0.2f, 1f);
            mainCamera.lockCamera = false;
            switchState = MENUSWITCHSTATE.UPGRADEVIEWCAR;
        }

        // Saves the car info at most once per frame, however many selections set the flag.
        if (needToStore) {
            needToStore = false;
            StoreDate.SetPlayerCarInfo(carList.car, carList.index);
        }
    }

    /// <summary>
    /// Sets a bar's width from a value on a 0 to 100 scale. Width is val / 100 × 144 scaled by
    /// screenScale.x, and height is 13 scaled by screenScale.y. A value of 50 gives 72 ×
    /// screenScale.x.
    /// </summary>
    public void SetLine(GUITexture line, float val) {

        float tp = val / 100f;
        line.pixelInset = new Rect(0f, 0f, tp * 144f * GlobalDefine.screenScale.x, 13f * GlobalDefine.screenScale.y);
    }

    /// <summary>
    /// Rebuilds the colour buttons for carList.car. Every slot is locked and priced at the car's
    /// colorPrice and returned to its resting position, then the slots in unLockColor are unlocked.
    /// </summary>
    public void InitializePaint() {

        for (int i = 0; i < colors.Count; ++i) {

            colors[i].isLocked = true;
            colorPrice[i].text = "" + carList.car.colorPrice;
            colorsParent[i].transform.localPosition = defaultColorPos[i];
        }

        for (int i = 0; i < carList.car.unLockColor.Count; ++i) {

            colors[carList.car.unLockColor[i]].isLocked = false;
        }

        // Swaps the world positions of slot 0 and the car's defaultColor, so the default colour
        // sits first. With defaultColor 3, slot 3's button moves to where slot 0 was. With
        // defaultColor 0 nothing moves.
        Vector3 tp;
        tp = new Vector3(colorsParent[0].transform.position.x, colorsParent[0].transform.position.y, colorsParent[0].transform.position.z);
        colorsParent[0].transform.position = colorsParent[carList.car.defaultColor].transform.position;
        colorsParent[carList.car.defaultColor].transform.position = tp;

        // The joystick grid depends on this swap, so in TV mode it is rebuilt afterwards.
        if (GlobalInf.isTVMode) {
            
            CountColorMap();
        }
    }
    
    /// <summary>
    /// Colour buttons in on-screen order after the slot 0 and defaultColor swap. CountColorMap
    /// builds the joystick grid from it.
    /// </summary>
    public MyButton[] colorMap = new MyButton[9];
    
    /// <summary>
    /// Builds a 3×3 joystick grid over the colour buttons. Every neighbour list is cleared first so
    /// links from the previous car do not remain.
    /// </summary>
    public void CountColorMap() {
        
        for (int i = 0; i < 9; ++i) {
            
            colorMap[i] = colors[i];
            
            colors[i].btnGroup.btnListUp = new MyButton[0];
            colors[i].btnGroup.btnListDown = new MyButton[0];
            colors[i].btnGroup.btnListLeft = new MyButton[0];
            colors[i].btnGroup.btnListRight = new MyButton[0];
        }

        // Mirrors InitializePaint's swap. With defaultColor 4, grid cell 0 holds colors[4] and
        // cell 4 holds colors[0].
        colorMap[0] = colors[carList.car.defaultColor];
        colorMap[carList.car.defaultColor] = colors[0];
        
        // Cells 0 to 2 form the top row and lead up to the view button. Cells 6 to 8 form the
        // bottom row and lead down to Play. Left and right links stay within a row.
        colorMap[0].btnGroup.btnListUp = new MyButton[1];
        colorMap[0].btnGroup.btnListUp[0] = bt_ViewCar;
        
        colorMap[0].btnGroup.btnListDown = new MyButton[1];
        colorMap[0].btnGroup.btnListDown[0] = colorMap[3];
        
        colorMap[0].btnGroup.btnListRight = new MyButton[1];
        colorMap[0].btnGroup.btnListRight[0] = colorMap[1];
        
        colorMap[1].btnGroup.btnListUp = new MyButton[1];
        colorMap[1].btnGroup.btnListUp[0] = bt_ViewCar;
        
        colorMap[1].btnGroup.btnListDown = new MyButton[1];
        colorMap[1].btnGroup.btnListDown[0] = colorMap[4];
        
        colorMap[1].btnGroup.btnListLeft = new MyButton[1];
        colorMap[1].btnGroup.btnListLeft[0] = colorMap[0];
        
        colorMap[1].btnGroup.btnListRight = new MyButton[1];
        colorMap[1].btnGroup.btnListRight[0] = colorMap[2];
        
        colorMap[2].btnGroup.btnListUp = new MyButton[1];
        colorMap[2].btnGroup.btnListUp[0] = bt_ViewCar;
        
        colorMap[2].btnGroup.btnListDown = new MyButton[1];
        colorMap[2].btnGroup.btnListDown[0] = colorMap[5];
        
        colorMap[2].btnGroup.btnListLeft = new MyButton[1];
        colorMap[2].btnGroup.btnListLeft[0] = colorMap[1];
        
        colorMap[3].btnGroup.btnListUp = new MyButton[1];
        colorMap[3].btnGroup.btnListUp[0] = colorMap[0];
        
        colorMap[3].btnGroup.btnListDown = new MyButton[1];
        colorMap[3].btnGroup.btnListDown[0] = colorMap[6];
        
        colorMap[3].btnGroup.btnListRight = new MyButton[1];
        colorMap[3].btnGroup.btnListRight[0] = colorMap[4];
        
        colorMap[4].btnGroup.btnListUp = new MyButton[1];
        colorMap[4].btnGroup.btnListUp[0] = colorMap[1];
        
        colorMap[4].btnGroup.btnListDown = new MyButton[1];
        colorMap[4].btnGroup.btnListDown[0] = colorMap[7];
        
        colorMap[4].btnGroup.btnListLeft = new MyButton[1];
        colorMap[4].btnGroup.btnListLeft[0] = colorMap[3];
        
        colorMap[4].btnGroup.btnListRight = new MyButton[1];
        colorMap[4].btnGroup.btnListRight[0] = colorMap[5];
        
        colorMap[5].btnGroup.btnListUp = new MyButton[1];
        colorMap[5].btnGroup.btnListUp[0] = colorMap[2];
        
        colorMap[5].btnGroup.btnListDown = new MyButton[1];
        colorMap[5].btnGroup.btnListDown[0] = colorMap[8];
        
        colorMap[5].btnGroup.btnListLeft = new MyButton[1];
        colorMap[5].btnGroup.btnListLeft[0] = colorMap[4];
        
        colorMap[6].btnGroup.btnListUp = new MyButton[1];
        colorMap[6].btnGroup.btnListUp[0] = colorMap[3];
        
        colorMap[6].btnGroup.btnListDown = new MyButton[1];
        colorMap[6].btnGroup.btnListDown[0] = bt_Play;
        
        colorMap[6].btnGroup.btnListRight = new MyButton[1];
        colorMap[6].btnGroup.btnListRight[0] = colorMap[7];
        
        colorMap[7].btnGroup.btnListUp = new MyButton[1];
        colorMap[7].btnGroup.btnListUp[0] = colorMap[4];
        
        colorMap[7].btnGroup.btnListDown = new MyButton[1];
        colorMap[7].btnGroup.btnListDown[0] = bt_Play;
        
        colorMap[7].btnGroup.btnListLeft = new MyButton[1];
        colorMap[7].btnGroup.btnListLeft[0] = colorMap[6];
        
        colorMap[7].btnGroup.btnListRight = new MyButton[1];
        colorMap[7].btnGroup.btnListRight[0] = colorMap[8];
        
        colorMap[8].btnGroup.btnListUp = new MyButton[1];
        colorMap[8].btnGroup.btnListUp[0] = colorMap[5];
        
        colorMap[8].btnGroup.btnListDown = new MyButton[1];
        colorMap[8].btnGroup.btnListDown[0] = bt_Play;
        
        colorMap[8].btnGroup.btnListLeft = new MyButton[1];
        colorMap[8].btnGroup.btnListLeft[0] = colorMap[7];
    }

    /// <summary>
    /// Wheel counterpart of InitializePaint without the position swap. It locks and prices every
    /// wheel slot, then unlocks those listed in unLockWheel.
    /// </summary>
    public void InitializeWheel() {

        for (int i = 0; i < wheels.Count; ++i) {

            wheels[i].isLocked = true;
            wheelPrice[i].text = "" + carList.car.wheelPrice;
        }

        for (int i = 0; i < carList.car.unLockWheel.Count; ++i) {

            wheels[carList.car.unLockWheel[i]].isLocked = false;
        }

    }

    /// <summary>
    /// Adds the platform's heart count and caps the total at 5.
    /// </summary>
    public void CountHart() {

        GlobalInf.hart = Platform.getHarts() + GlobalInf.hart;
        
        if (GlobalInf.hart > 5) {

            GlobalInf.hart = 5;
        }
    }

    /// <summary>
    /// Attaches the dust object to the current car root with zeroed local position and rotation.
    /// </summary>
    public void SetCarDust() {

        carDust.transform.parent = carList.car.car.transform;
        carDust.transform.localPosition = Vector3.zero;
        carDust.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Replaces the wheel instance in the current slot with the prefab for car.wheelIndex. The new
    /// instance is stored as car.wheels, attached to the car root, and its four wheels are placed
    /// at the car's offsets. LoadWheel must run first for a newly shown car so tempIndex points at
    /// that car's slot.
    /// </summary>
    public void ChangeWheel(PlayerCarInfo car) {

        Destroy(wheelInfo.tempWheelList[wheelInfo.tempIndex].gameObject);

        WheelObject tp = Instantiate(wheelInfo.wheelList[car.wheelIndex]) as WheelObject;
        wheelInfo.tempWheelList[wheelInfo.tempIndex] = tp;

        wheelInfo.tempWheelList[wheelInfo.tempIndex].gameObject.SetActiveRecursively(true);
        car.wheels = wheelInfo.tempWheelList[wheelInfo.tempIndex].gameObject;
        
		wheelInfo.tempWheelList[wheelInfo.tempIndex].transform.parent = car.car.transform;
        wheelInfo.tempWheelList[wheelInfo.tempIndex].transform.localPosition = Vector3.zero;
        wheelInfo.tempWheelList[wheelInfo.tempIndex].transform.localRotation = Quaternion.identity;

        wheelInfo.tempWheelList[wheelInfo.tempIndex].BLWheel.transform.localPosition = car.BLWheelPos;
        wheelInfo.tempWheelList[wheelInfo.tempIndex].FLWheel.transform.localPosition = car.FLWheelPos;
        wheelInfo.tempWheelList[wheelInfo.tempIndex].BRWheel.transform.localPosition = car.BRWheelPos;
        wheelInfo.tempWheelList[wheelInfo.tempIndex].FRWheel.transform.localPosition = car.FRWheelPos;
    }

    public void CountUpVal(PlayerCarInfo car) {

        if (car.speedLevel < MAXUPLEVEL) {

            speedUpVal.text = "" + 5;
            bt_upgradeSpeed.gameObject.SetActiveRecursively(true);

            bt_upgradeSpeed.state = ButtonState.Normal;
            
            speedGrayBtn.SetActiveRecursively(false);

            maxSpeedFlag = false;

        } else {

            maxSpeedFlag = true;
            
            bt_upgradeSpeed.state = ButtonState.Disable;
            bt_upgradeSpeed.gameObject.SetActiveRecursively(false);
            speedGrayBtn.SetActiveRecursively(true);
            upGradeLine1.SetActiveRecursively(false);
        }

        if (car.shiftLevel < MAXUPLEVEL) {

            shiftUpVal.text = "" + 5;

            bt_upgradeShift.state = ButtonState.Normal;

            bt_upgradeShift.gameObject.SetActiveRecursively(true);
            shiftGrayBtn.SetActiveRecursively(false);

            maxShiftFlag = false;

        } else {

            maxShiftFlag = true;
            
            upGradeLine2.SetActiveRecursively(false);

            bt_upgradeShift.state = ButtonState.Disable;
            bt_upgradeShift.gameObject.SetActiveRecursively(false);
            shiftGrayBtn.SetActiveRecursively(true);
        }

        if (car.brakeLevel < MAXUPLEVEL) {

            brakeUpVal.text = "" + 5;

            bt_upgradeBrake.state = ButtonState.Normal;

            maxBrakeFlag = false;

            bt_upgradeBrake.gameObject.SetActiveRecursively(true);
            brakeGrayBtn.SetActiveRecursively(false);
        } else {

            maxBrakeFlag = true;
            
            upGradeLine3.SetActiveRecursively(false);

            bt_upgradeBrake.state = ButtonState.Disable;
            bt_upgradeBrake.gameObject.SetActiveRecursively(false);
            brakeGrayBtn.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Hides the lock icon on every unlocked button. Locked buttons are left as they are.
    /// </summary>
    public void InitializeLock(List<LockButton> ls) {

        for (int i = 0; i < ls.Count; ++i) {


            if (!ls[i].isLocked) {

                ls[i].lockIcon.SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// Invoked 0.55 s after switching to a locked car. It sets the price text, shows the sale label
    /// only for index 6 while saleFlag is set, and plays the label's enter animation.
    /// </summary>
    public void MoneyLabelEnter() {

        carMoney.text = "" + carList.car.money;

        if (GlobalInf.saleFlag && carList.index == 6) {

            saleLabel.SetActiveRecursively(true);
        } else {

            saleLabel.SetActiveRecursively(false);
        }

        moneyLabel.animation.Play("moneyEnter");
    }
}
