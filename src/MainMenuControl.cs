/*
 * Runs the whole main menu as a per-frame state machine on menuState: a skippable intro animation,
 * a start screen with Play, Options, More Games, Rate and Sale buttons, then car choice, then a
 * level map where the camera glides to a picked level and shows its records or a lock-and-buy
 * panel. Awake enters through ReStart, which chooses between the intro, car choice and the map.
 * Buttons are polled through their isClick flags, which the handlers clear. Overlay panels are
 * loaded from Resources and given a back-reference to this object, while flag fields keep the
 * buttons underneath inert. Spending a heart on a mode reloads scene 0.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unity calls Awake before the first Update, so the entry state chosen by ReStart is in place
/// before any button polling or state transition runs.
/// </summary>
public class MainMenuControl : MonoBehaviour
{
    //--------------------------------------------------
    //user defined property	
    //--------------------------------------------------
    public bool bt_Skip;
    //button
    public MyButton bt_Play;
    /// <summary>
    /// Options and More Games are only polled and shown outside TV mode; in TV mode they are hidden
    /// when the start menu appears and skipped in every handler.
    /// </summary>
    public MyButton bt_MoreGames;
    public MyButton bt_Options;
    //
    public GameObject line;
    //sence
    public GameObject startSence;
    public GameObject chooseMode;
    public GameObject chooseCar;
    public GameObject chooseLevel;
    public PlayerCarList playerCarList;
    //camera
    public GameObject playerCamera;
    /// <summary>
    /// Static, so one value is shared across instances and keeps its value across scene loads; only
    /// the fresh-intro branch of ReStart assigns it.
    /// </summary>
    public static GameObject P_TransformCamera;
    /// <summary>
    /// Parent of the camera during the intro; the skip branch moves and rotates this anchor to a
    /// fixed pose instead of moving the camera itself.
    /// </summary>
    public GameObject firstCamPos;
    /// <summary>
    /// Parent of the camera during car choice; its local pose is reset to fixed values each time
    /// the menu enters car choice.
    /// </summary>
    public GameObject chooseCarCamPos;
    //start
    public GameObject upCar;
    public GameObject downCar;
    public GameObject upWord;
    public GameObject downWord;
    /// <summary>
    /// Only touched by CloseLoading, which deactivates it.
    /// </summary>
    public GameObject loading;
    /// <summary>
    /// Plays "BlackPix" both when the intro is skipped and when the menu switches to car choice.
    /// </summary>
    public GameObject blackScreen;
    /// <summary>
    /// Shared dimming overlay: shown behind options, sale and the exit prompt, hidden when the
    /// intro is skipped, and also handed to the daily bonus panel as its backdrop.
    /// </summary>
    public GameObject optblack;
    //item
    public MENUSWITCHSTATE menuState;
    /// <summary>
    /// Lens flares on the two intro cars; the skip branch sets their brightness directly (0.6, with
    /// the down car's rear lights at 0.8).
    /// </summary>
    public LensFlare upCarFrontLeftLight;
    public LensFlare upCarFrontRightLight;
    public LensFlare upCarBackLeftLight;
    public LensFlare upCarBackRightLight;
    public LensFlare downCarFrontLeftLight;
    public LensFlare downCarFrontRightLight;
    public LensFlare downCarBackLeftLight;
    public LensFlare downCarBackRightLight;

    //ChooseCarController
    public ChooseCarController chooseCarController;
    //ChooseLevelController
    public ChooseLevelCamMove chooseLevelCam;
    /// <summary>
    /// Indexed in step with bt_chooseLevels, levelLabel, levelsCamPos, levelsName, levelsRecord,
    /// levelsRecordObj, levelMoney and GlobalInf.unLockedLevel. Update handles indices 0 to 4 by
    /// hand, so all of these need at least five entries.
    /// </summary>
    public List<LevelInfo> levels;
    /// <summary>
    /// Container of the level-pick buttons; hidden while a level is being viewed and shown again on
    /// Back.
    /// </summary>
    public GameObject chooseLevels;
    /// <summary>
    /// Polled by index 0 to 4 every frame, whatever the menu state, so these buttons must exist
    /// even before the map is shown.
    /// </summary>
    public List<MyButton> bt_chooseLevels;
    /// <summary>
    /// Only used in TV mode, where the label of the button holding joystick focus is placed beside
    /// its level dot and the others are hidden.
    /// </summary>
    public List<GameObject> levelLabel;
    public MyButton bt_buyLevel;
    /// <summary>
    /// True while the level being viewed is locked. It switches the DECIDELEVEL panel to the buy
    /// layout, blocks One Way, Two Way and Add Heart, and enables Buy Level and Add Money.
    /// </summary>
    public bool levelLockFlag = false;
    public GameObject levelLock;
    /// <summary>
    /// World positions the camera lerps to, one per level, passed to MoveToLevel.
    /// </summary>
    public List<Vector3> levelsCamPos;

    /// <summary>
    /// Told to lock onto the picked level's dot on selection and to return to swipe mode on Back.
    /// </summary>
    public LineSwipe lines;
    public MyButton bt_chooseLevelBack;
    //
    public GameObject levelCheck;
    public List<GameObject> levelPics;
    /// <summary>
    /// Dimming layer shown only while a level is being decided.
    /// </summary>
    public GameObject chooseLevelBlackPic;
    public MyButton bt_DecideLevel;
    //border
    public GameObject borders;
    public GUITexture LUBorder;
    public GUITexture LDBorder;
    public GUITexture RUBorder;
    public GUITexture RDBorder;

    //
    public GameObject words;
    /// <summary>
    /// Title mapping used in Update by choosedLevel: 0 plain, 1 city, 2 rural, 3 coastal, 4 random.
    /// </summary>
    public GameObject word_city;
    public GameObject word_coastal;
    public GameObject word_plain;
    public GameObject word_random;
    public GameObject word_rural;
    //
    public GameObject levelLockedWord;
    public GameObject levelunLockedWord;
    //
    public GUIText bestScore;
    public GUIText bestScoreTwo;
    /// <summary>
    /// Set to a fixed value for each locked level from 1 to 4 (3, 6, 9, 12); level 0's branch
    /// leaves it untouched.
    /// </summary>
    public GUIText lvNum;
    /// <summary>
    /// Index 0 to 4 of the level last picked; it selects the title word, the scene style and the
    /// price from levelMoney.
    /// </summary>
    public int choosedLevel;
    //OptionController
    public OptionController optCtrl;
    //dailybonus
    public bool optFlag = false;
    /// <summary>
    /// Resources path of the daily bonus prefab, loaded once the start menu has finished appearing.
    /// </summary>
    public string dailyBonusSource;
    public DailyBonusController dailyBonusCtl;
    /// <summary>
    /// Set outside TV mode when a daily bonus panel is created; while true, Escape is ignored and,
    /// in TV mode, Play, Rate and Sale clicks are dropped.
    /// </summary>
    public bool dailyBonusFlag = false;

    //
    public bool mainBlackFLag;
    public ExitGameController exitController;

    //
    public GameObject num3;
    public GameObject letterD;
    //
    public GameObject saleBtnObj;
    public MyButton bt_rate;
    public MyButton bt_Sale;
    public MyButton bt_OneWay;
    public MyButton bt_TwoWay;
    public GameObject saleSence;
    /// <summary>
    /// Countdown labels filled by SetSaleTime as two-digit hours and minutes.
    /// </summary>
    public GUIText hours;
    public GUIText mins;
    /// <summary>
    /// Holds the value of Platform.getRemainSaleTime(); SetSaleTime divides it by 3600 and 60, so
    /// it is read as seconds, and -1 suppresses both the sale button and further countdown
    /// refreshes.
    /// </summary>
    public int t = 0;
    /// <summary>
    /// Scratch value reused by SetSaleTime for the hours part and then the minutes part.
    /// </summary>
    int timePart;
    public SaleController saleCtl;
    public RateController rateCtl;
    /// <summary>
    /// Resources path of the sale panel prefab.
    /// </summary>
    public string saleSource;
    public MyButton bt_ChangeMode;
    public GameObject chooseWay;
    public BuyHartController buyHartSence;
    /// <summary>
    /// True while a buy-hearts, confirm-buy or pay panel sits over the level panel; it blocks One
    /// Way, Two Way, Buy Level, Add Heart, Add Money and Back. This class only ever sets it to
    /// true.
    /// </summary>
    public bool chooseLevelBlackFlag = false;
    /// <summary>
    /// Dimming layer shown with those level overlays.
    /// </summary>
    public GameObject levelBuyHartBlackPic;

    //
    public GameObject[] levelsName;
    public GUIText[] levelsRecord;
    public GameObject[] levelsRecordObj;
    /// <summary>
    /// Hidden in the locked layout and shown in the unlocked one, together with the mode buttons
    /// and record holders.
    /// </summary>
    public GameObject chooseLevelLineUp;
    public GameObject chooseLevelLineDown;
    public GameObject oneWayRecord;
    public GameObject twoWayRecord;

    //
    public CheckBuyController checkBuyCtl;
    /// <summary>
    /// Price of each level by index; shown in levelMoneyNum for locked levels 1 to 4 and passed to
    /// the confirm-buy panel.
    /// </summary>
    public int[] levelMoney;
    public GUIText levelMoneyNum;

    //
    public HartUIController hartUI;

    //
    public MoneyUIController moneyUI;
    /// <summary>
    /// Opens the buy-hearts panel when fewer than 5 hearts are held; its click is cleared every
    /// frame whether handled or not.
    /// </summary>
    public MyButton bt_addHart;
    /// <summary>
    /// Opens the pay panel, but only from the locked-level layout.
    /// </summary>
    public MyButton bt_addMoney;

    //
    public JoyStickCtlMenu joyStick;
    /// <summary>
    /// Set when Awake shows the small full-screen view, cleared whenever Escape hides it.
    /// </summary>
    public bool hasShowFullScreenSmall = false;

    /// <summary>
    /// Root of the start buttons, moved to a different x offset in TV mode, where only Play is
    /// shown.
    /// </summary>
    public GameObject bt_PlayRootObj;

    /// <summary>
    /// Set once a mode has been paid for with a heart; it blocks a second mode click and makes
    /// Update wait for the choose-level sound to stop before loading the game.
    /// </summary>
    bool StartGameFlag;
    //--------------------------------------------------
    //system defaut callback
    //--------------------------------------------------

    // Use this for initialization
    void Start()
    {
    }

    //--------------------------------------------------
    void	Awake()
	{
        // PlayerPrefs.GetInt returns 500 when no "money" key is stored yet, so a new install
        // starts with 500.
        GlobalInf.money = PlayerPrefs.GetInt("money", 500);
        // "firstOpen" is stored as 1 by the else branch, so the else branch runs only when the key
        // has never been written.
        if (PlayerPrefs.GetInt("firstOpen", 0) == 1)
        {
            GlobalInf.firstOpen = false;
            // GlobalInf.startAdd is static and survives scene reloads, so returning to this menu
            // later does not show the small full-screen view again.
            if (GlobalInf.startAdd == false)
            {
                GlobalInf.startAdd = true;
                if (GlobalInf.isTVMode == false)
                {
                    Platform.showFullScreenSmall();
                }
                hasShowFullScreenSmall = true;
            }
        }
        else
        {
            // First launch: also marks firstOpen, which disables skipping the intro in Update for
            // this session.
            Platform.FirstStartSale();
            GlobalInf.firstOpen = true;
            PlayerPrefs.SetInt("firstOpen", 1);
            GlobalInf.startAdd = true;
            if (GlobalInf.isTVMode == false)
            {
                Platform.showFullScreenSmall();
            }
            hasShowFullScreenSmall = true;
        }

        
        // Stored before ReStart because the map-return branch reparents this camera.
        GlobalInf.chooseCarCam = playerCamera.transform;
        // Picks the entry point for this scene load from the one-shot return flags.
        ReStart();
	}

    //--------------------------------------------------
    public void ReStart()
    {
        // All three sub-scenes are switched off first so each branch below starts from a known
        // state and turns on only what it needs.
        chooseCar.SetActiveRecursively(false);
        chooseLevel.SetActiveRecursively(false);
        chooseMode.SetActiveRecursively(false);
        // Return to car choice: the flag is cleared so a later ReStart does not repeat it, and
        // BEGINTOCHOOSE makes the next Update switch straight to car choice.
        if (GlobalInf.returnToGarage)
        {
            GlobalInf.returnToGarage = false;
            menuState = MENUSWITCHSTATE.BEGINTOCHOOSE;
            AudioController.playMusic(AudioName.music_Menu);
        }
        else if (GlobalInf.returnToMap)
        {

            // Return to the map: cleared at once so the next ReStart falls through to the normal
            // intro unless the flag is set again.
            GlobalInf.returnToMap = false;

            AudioController.playMusic(AudioName.music_Menu);

            // The camera is parented to the level-map mover at zero offset and its animation is
            // stopped, so only chooseLevelCam moves it from here on.
            chooseLevel.SetActiveRecursively(true);
            chooseCar.SetActive(true);
            playerCamera.transform.parent = chooseLevelCam.gameObject.transform;
            playerCamera.transform.localPosition = Vector3.zero;
            playerCamera.transform.localRotation = Quaternion.identity;
            playerCamera.animation.Stop();
            // Refreshes each level's lock state, dot, lock icon and record holder from
            // GlobalInf.unLockedLevel.
            InitialLevelIcon();
            levelCheck.SetActiveRecursively(false);
            chooseLevelBlackPic.SetActiveRecursively(false);
            hartUI.gameObject.SetActiveRecursively(false);
            this.moneyUI.gameObject.SetActiveRecursively(false);
            // CHOOSELEVEL makes Update start projecting the level buttons onto the screen every
            // frame.
            menuState = MENUSWITCHSTATE.CHOOSELEVEL;
            if (GlobalInf.isTVMode)
            {
                // In TV mode the first level button takes joystick focus so the map is usable
                // without touch.
                joyStick.SetJoyStickBtn(bt_chooseLevels[0]);
            }

            //get highestScore
            StoreDate.GetHighestScore();
            // These loaders fill the GlobalInf score and distance arrays that the loop below and
            // the level handlers read.
            StoreDate.GetHighestScore2();
            StoreDate.GetHighestDistance();
            StoreDate.GetHighestDistance2();
            // Shows the larger of the two stored scores per level, for exactly five levels; for
            // example 1200 and 900 show 1200, and a tie shows highestScore2.
            for (int i = 0; i < 5; ++i)
            {
                if (GlobalInf.highestScore[i] > GlobalInf.highestScore2[i])
                {
                    levelsRecord[i].text = "" + GlobalInf.highestScore[i];
                }
                else
                {
                    levelsRecord[i].text = "" + GlobalInf.highestScore2[i];
                }

            }
            // The map always opens in one-way mode; the Two Way button switches it only when a
            // game is started.
            GlobalInf.game_Mode = GAMEMODE.ONE_WAY;
        }
        else
        {
            // Fresh intro path: the start scene is shown and its "HoleAnimi" clip played.
            startSence.SetActiveRecursively(true);
            startSence.animation.Play("HoleAnimi");
            optblack.SetActiveRecursively(false);
            line.SetActiveRecursively(false);
            // Jumps the clip to three seconds in, so the intro starts partway through.
            startSence.animation["HoleAnimi"].time = 3;
            //SetState
            menuState = MENUSWITCHSTATE.BEGIN;

            // Published statically so the camera can be reached through the class without this
            // instance.
            MainMenuControl.P_TransformCamera = this.playerCamera;

            // The camera rides on firstCamPos at zero offset, so moving that anchor in the skip
            // branch moves the view.
            playerCamera.transform.parent = firstCamPos.transform;

            playerCamera.transform.localPosition = Vector3.zero;

            playerCamera.transform.localRotation = Quaternion.identity;

            // Coming back into the intro asks for a skip, which Update carries out on the next
            // frame.
            if (GlobalInf.isReturnBack)
            {
                GlobalInf.isReturnBack = false;
                bt_Skip = true;
            }
            // Resets the per-run globals before the menu starts.
            ReadDate();

            // Rate and Sale stay hidden until the intro has finished and the start menu appears.
            bt_rate.gameObject.SetActiveRecursively(false);
            saleBtnObj.SetActiveRecursively(false);

            // Stored volumes are 0 to 100 and scaled to 0 to 1; for example 75 gives 0.75, and a
            // missing key gives 100, that is 1.0.
            if (GlobalInf.soundFlag == 1)
            {
                int soundValue = PlayerPrefs.GetInt("soundVal", 100);
                AudioController.setEffectVolume(soundValue / 100.0f);
            }
            // Music is only started when musicFlag is 1, so menu music stays silent otherwise.
            if (GlobalInf.musicFlag == 1)
            {
                int musicValue = PlayerPrefs.GetInt("musicVal", 100);
                AudioController.setMusicVolume(musicValue / 100.0f);
                AudioController.playMusic(AudioName.music_Menu);
            }
        }
    }

    //--------------------------------------------------
    public void ReadDate()
    {
        //
        GlobalInf.wheelIndex = 0;
        // Clears per-run flags and sets nextSence to 1; starting a game later sets it to 2 before
        // loading scene 0.
        GlobalInf.repaireFlag = false;
        GlobalInf.isReturnBack = false;
        GlobalInf.loadFlag = false;
        GlobalInf.nextSence = 1;
        // Re-read here as well as in Awake, so the value stored in PlayerPrefs wins over the
        // current GlobalInf value.
        GlobalInf.money = PlayerPrefs.GetInt("money", 500);
    }

    //--------------------------------------------------
    // Update is called once per frame
    void Update()
    {
        //检测跳过片头动画
        if (this.startSence.animation.isPlaying && this.menuState == MENUSWITCHSTATE.BEGIN&& !GlobalInf.firstOpen)
        {
            // Skipping is only possible while the intro plays, the state is BEGIN and this is not
            // the first launch. Android skips on any touch or joystick button 0; other platforms
            // skip on a left mouse press.
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.touchCount > 0 || Input.GetKeyDown(KeyCode.JoystickButton0))
                {
                    this.bt_Skip = true;
                }
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    this.bt_Skip = true;
                }
            }
        }


        //动画播放完毕，引导菜单出现动画
        if (!this.startSence.animation.isPlaying && this.menuState == MENUSWITCHSTATE.BEGIN)
        {
            //
            menuState = MENUSWITCHSTATE.BEGINDONE;

            // Runs once when the intro stops in BEGIN, whether it ended naturally or was stopped
            // by the skip branch, because the state moves on to BEGINDONE.
            line.SetActiveRecursively(true);
            if (GlobalInf.isTVMode==false)
            {
                // Outside TV mode all three start buttons are shown; in TV mode only Play is, with
                // its root moved to a different x offset.
                this.bt_PlayRootObj.transform.localPosition = new Vector3(0.7f, 0.025f, 0f);
                this.bt_Play.gameObject.SetActiveRecursively(true);
                this.bt_Options.gameObject.SetActiveRecursively(true);
                this.bt_MoreGames.gameObject.SetActiveRecursively(true);
            }
            else
            {
                this.bt_PlayRootObj.transform.localPosition = new Vector3(0.38625f, 0.025f, 0f);
                this.bt_Play.gameObject.SetActiveRecursively(true);
                this.bt_Options.gameObject.SetActiveRecursively(false);
                this.bt_MoreGames.gameObject.SetActiveRecursively(false);
            }

            // The next block waits for "lineEnter" to finish before moving to BEGINEND.
            line.animation.Play("lineEnter");
            if (GlobalInf.isTVMode == false)
            {
                this.bt_rate.gameObject.SetActiveRecursively(true);
            }

            // Refreshes the sale time before testing it, so the check below sees the current
            // value.
            SetSaleTime();
            // The sale button appears only when sale time is available and car 6 is locked.
            // popSale is a one-shot that fakes a Sale click, which the Sale handler further down
            // acts on in this same frame.
            if (t != -1 && StoreDate.IsCarUnlock(6) == false)
            {
                this.saleBtnObj.SetActiveRecursively(true);
                GlobalInf.saleFlag = true;
                if (GlobalInf.popSale)
                {
                    GlobalInf.popSale = false;
                    this.bt_Sale.isClick = true;
                }
            }
            //camera animi

            startSence.animation.Play("CamRelease");
        }

        // BEGINDONE becomes BEGINEND once the line animation ends, so this block also runs only
        // once per intro.
        if (!this.line.animation.isPlaying && this.menuState == MENUSWITCHSTATE.BEGINDONE)
        {
            //set state
            this.menuState = MENUSWITCHSTATE.BEGINEND;

            if (GlobalInf.isTVMode)
            {
                // In TV mode joystick focus starts on Play.
                joyStick.SetJoyStickBtn(bt_Play);
            }
            //Daily bonus
            if (Platform.CheckDailyBonus())
            {

                GameObject dailybonusObj;
                // The bonus prefab is spawned inactive and wired to this menu and to the shared
                // dim overlay before being set up with the bonus count from Platform.
                dailybonusObj = (GameObject)(Instantiate(Resources.Load(this.dailyBonusSource)));
                dailybonusObj.SetActiveRecursively(false);
                this.dailyBonusCtl = dailybonusObj.GetComponent<DailyBonusController>();
                this.dailyBonusCtl.mCtl = this;
                dailyBonusCtl.blackPic = optblack;
                this.dailyBonusCtl.InitialiseDailyBonus(Platform.getDailyBonusCount());
                if (GlobalInf.isTVMode == false)
                {
                    // Only outside TV mode does the bonus block Escape through this flag; in TV
                    // mode the joystick focus is moved onto the bonus instead.
                    this.dailyBonusFlag = true;
                }
                else
                {
                    // The current focus is pushed so it can be restored after the bonus panel.
                    joyStick.preBtnStack.Push(joyStick.curBtn);

                    joyStick.SetJoyStickBtn(dailyBonusCtl.goldenDays[dailyBonusCtl.D]);
                }
            }

        }

        // The countdown is refreshed every frame while on the start menu; once a refresh returns
        // -1 it stops for the rest of this state.
        if (menuState == MENUSWITCHSTATE.BEGINEND)
        {
            if (t != -1)
            {
                SetSaleTime();
            }
        }

        // Discards clicks that arrive while the options panel is open; this runs before the
        // handlers below, so they never see them.
        if (this.optFlag)
        {
            if (GlobalInf.isTVMode == false)
            {
                this.bt_Options.isClick = false;
                this.bt_MoreGames.isClick = false;
            }
            this.bt_Play.isClick = false;
        }

        // While a panel dims the start screen, the else branch disables the buttons instead of
        // reading them.
        if (!this.mainBlackFLag)
        {
            if (GlobalInf.isTVMode == false)
            {
                // Opens options only once: optFlag becomes true at once, so later clicks are
                // cleared by the block above.
                if (this.bt_Options.isClick && !optFlag)
                {
                    this.bt_Options.isClick = false;
                    this.optFlag = true;
                    GameObject optObj;
                    // The panel is told it was opened from the menu, not in game, and is reset
                    // before the line animation exits.
                    optObj = (GameObject)(Instantiate(Resources.Load("UI/Options")));
                    this.optCtrl = optObj.GetComponent<OptionController>();
                    this.optCtrl.mainCtrl = this;
                    this.optCtrl.inGame = false;
                    this.optCtrl.Reset();
                    line.animation.Play("lineExit");
                    optblack.SetActiveRecursively(true);
                }
            }

            // Play sets BEGINTOCHOOSE; the block further down waits for "StartSenceExit" to finish
            // before switching to car choice.
            if (GlobalInf.isTVMode == false)
            {
                if (this.bt_Play.isClick && !optFlag)
                {
                    this.bt_Play.isClick = false;
                    this.startSence.animation.Play("StartSenceExit");
                    menuState = MENUSWITCHSTATE.BEGINTOCHOOSE;
                    AudioController.playSound(AudioName.effect_BtnGo);
                    Platform.flurryEvent_onPlayPress();
                }
            }
            else
            {
                // In TV mode Play is also blocked while the daily bonus is open, and a blocked
                // click is discarded rather than left pending.
                if (this.bt_Play.isClick && !optFlag && !dailyBonusFlag)
                {
                    this.bt_Play.isClick = false;
                    this.startSence.animation.Play("StartSenceExit");
                    menuState = MENUSWITCHSTATE.BEGINTOCHOOSE;
                    AudioController.playSound(AudioName.effect_BtnGo);
                    Platform.flurryEvent_onPlayPress();
                }
                else
                {
                    this.bt_Play.isClick = false;
                }
            }

            if (GlobalInf.isTVMode == false)
            {
                // More Games and Rate are simple pass-throughs to Platform, each clearing its
                // click first.
                if (this.bt_MoreGames.isClick && !optFlag)
                {
                    this.bt_MoreGames.isClick = false;
                    Platform.showMoreGames();
                }
            }
            if (GlobalInf.isTVMode == false)
            {
                if (this.bt_rate.isClick)
                {

                    this.bt_rate.isClick = false;
                    Platform.rating();

                }
            }
            else
            {
                // In TV mode a Rate click during the daily bonus is dropped.
                if (this.bt_rate.isClick && !dailyBonusFlag)
                {
                    this.bt_rate.isClick = false;
                    Platform.rating();
                }
                else
                {
                    this.bt_rate.isClick = false;
                }
            }

            if (GlobalInf.isTVMode == false)
            {
                // Opening the sale sets mainBlackFLag, so from the next frame the start buttons
                // are disabled, and SALE stops the countdown refresh, which runs only in BEGINEND.
                if (this.bt_Sale.isClick)
                {
                    this.bt_Sale.isClick = false;
                    optblack.SetActiveRecursively(true);
                    mainBlackFLag = true;
                    GameObject saleObj;
                    saleObj = (GameObject)(Instantiate(Resources.Load(this.saleSource)));
                    saleCtl = saleObj.GetComponent<SaleController>();
                    saleCtl.mainCtl = this;
                    this.menuState = MENUSWITCHSTATE.SALE;
                }
            }
            else
            {
                if (this.bt_Sale.isClick && !dailyBonusFlag)
                {
                    this.bt_Sale.isClick = false;
                    optblack.SetActiveRecursively(true);
                    mainBlackFLag = true;
                    GameObject saleObj;
                    saleObj = (GameObject)(Instantiate(Resources.Load(this.saleSource)));
                    saleCtl = saleObj.GetComponent<SaleController>();
                    saleCtl.mainCtl = this;

                    // If nothing has focus yet, Play is focused first so the stack gets a real
                    // button to return to after the sale panel.
                    if (joyStick.curBtn == null)
                    {
                        joyStick.SetJoyStickBtn(bt_Play);
                    }
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(saleCtl.bt_buy);
                    saleCtl.joyStick = joyStick;
                    this.menuState = MENUSWITCHSTATE.SALE;
                }
                else
                {
                    this.bt_Sale.isClick = false;
                }
            }
        }
        else
        {
            // Runs every frame while mainBlackFLag is set, overriding any state the buttons might
            // take.
            this.bt_Play.state = ButtonState.Disable;
            if (GlobalInf.isTVMode == false)
            {
                this.bt_Options.state = ButtonState.Disable;
                this.bt_MoreGames.state = ButtonState.Disable;
            }
            this.bt_rate.state = ButtonState.Disable;
            this.bt_Sale.state = ButtonState.Disable;

        }


        // Skip stops the intro and snaps the scene to fixed poses. The state is set back to BEGIN,
        // so on the next frame the stopped animation triggers the normal BEGIN to BEGINDONE step.
        if (this.bt_Skip)
        {
            this.bt_Skip = false;
            //play animation

            this.startSence.animation.Stop();
            // The dim overlay is hidden and "BlackPix" plays to cover the jump.
            optblack.SetActiveRecursively(false);
            this.blackScreen.animation.Play("BlackPix");
            this.upCar.transform.localPosition = new Vector3(-3.608529f, 0.1359861f, 2.997459f);
            this.upWord.transform.localPosition = new Vector3(-1.537439f, 0.1f, 5.703148f);
            this.downCar.transform.localPosition = new Vector3(2.169691f, 0.1593785f, 10.40542f);
            this.downWord.transform.localPosition = new Vector3(0.2479992f, 0.1f, 9.187f);

            this.num3.transform.localPosition = new Vector3(-1.95295f, 0.1f, 10.11866f);
            this.letterD.transform.localPosition = new Vector3(-1.809828f, 0.1f, 12.17485f);
            
            this.upCar.transform.localRotation = Quaternion.identity;
            this.upWord.transform.localRotation = Quaternion.identity;
            this.downCar.transform.localRotation = Quaternion.identity;
            this.downWord.transform.localRotation = Quaternion.identity;
            // Moving the camera anchor moves the camera, which is parented to it at zero offset.
            this.firstCamPos.transform.localPosition = new Vector3(0.01082134f, 12.90621f, 7.314384f);
            this.firstCamPos.transform.localEulerAngles = new Vector3(90f, 280.6372f, 0f);

            // Flare brightness is set directly because the animation that would set it no longer
            // runs.
            this.upCarFrontLeftLight.brightness = 0.6f;
            this.upCarFrontRightLight.brightness = 0.6f;
            this.upCarBackLeftLight.brightness = 0.6f;
            this.upCarBackRightLight.brightness = 0.6f; 

            this.downCarFrontLeftLight.brightness = 0.6f;
            this.downCarFrontRightLight.brightness = 0.6f;
            this.downCarBackLeftLight.brightness = 0.8f;
            this.downCarBackRightLight.brightness = 0.8f;  

            this.menuState = MENUSWITCHSTATE.BEGIN;
        }

        // Entered from Play, from returning to the garage, or from Back on the map; it waits until
        // no start-scene animation is playing, then switches to car choice.
        if (!this.startSence.animation.isPlaying && this.menuState == MENUSWITCHSTATE.BEGINTOCHOOSE)
        {
            // The car-choice camera anchor is reset to a fixed pose every time, so earlier camera
            // moves on the map don't carry over.
            chooseCarCamPos.transform.localPosition=new Vector3(0.04877685f, 1.440223f, -5.275801f);
            chooseCarCamPos.transform.localEulerAngles = new Vector3(16.82568f, 357.6177f, 359.2925f);

            // Reparenting at zero local offset makes the camera take the anchor's pose at once.
            this.playerCamera.transform.parent = chooseCarCamPos.transform;

            this.playerCamera.transform.localPosition = Vector3.zero;

            this.playerCamera.transform.localRotation = Quaternion.identity;


            // The start scene is hidden and car choice shown; chooseLevel is also switched off
            // when coming back from the map.
            this.startSence.SetActiveRecursively(false);
            //car
            this.chooseCar.SetActiveRecursively(true);
            this.blackScreen.SetActiveRecursively(true);

            this.blackScreen.animation.Play("BlackPix");
            // The car-choice controller is set up only after its objects have been activated.
            this.chooseCarController.Initialize();

            //chooseLevel
            this.chooseLevel.SetActiveRecursively(false);
            //set state

            this.menuState = MENUSWITCHSTATE.CHOOSECAR;
        }

        // Every frame the level buttons, names and (in TV mode) labels follow their dots on
        // screen. WorldToViewportPoint gives 0 to 1 screen coordinates; a dot at (0.5, 0.5) puts
        // its button at (0.45, 0.41667) and its name at (0.5, 0.385).
        if (this.menuState == MENUSWITCHSTATE.CHOOSELEVEL || this.menuState == MENUSWITCHSTATE.BACKTOCHOOSELEVEL)
        {
            for (int i = 0; i < levels.Count; ++i)
            {

                // The loop runs to levels.Count, so bt_chooseLevels, levelsName and levelLabel
                // must be at least as long as levels.
                this.bt_chooseLevels[i].transform.position = playerCamera.camera.WorldToViewportPoint(levels[i].dot.transform.position) + new Vector3(-0.05f, -0.08333f, 0);
                this.levelsName[i].transform.position = playerCamera.camera.WorldToViewportPoint(levels[i].dot.transform.position) + new Vector3(0f, -0.115f, 0);

                if (GlobalInf.isTVMode)
                {
                    // Only the label of the focused level button is shown, placed just left of its
                    // dot.
                    if (joyStick.curBtn == bt_chooseLevels[i])
                    {
                        levelLabel[i].transform.position = playerCamera.camera.WorldToViewportPoint(levels[i].dot.transform.position) + new Vector3(-0.024f, 0f, 0);
                        levelLabel[i].SetActiveRecursively(true);
                    }
                    else
                    {
                        levelLabel[i].SetActiveRecursively(false);
                    }
                }

            }
        }

        // Level 0 picked: all markers are hidden and the record panel is filled for either the
        // locked or unlocked case, then the camera starts its glide in MOVETOLEVEL. The choice is
        // remembered in choosedLevel for the decide step.
        if (bt_chooseLevels[0].isClick)
        {
            bt_chooseLevels[0].isClick = false;
            if (GlobalInf.isTVMode)
            {
                levelLabel[0].SetActiveRecursively(false);
            }

            // Every level marker is switched off before the picked one's dot or lock icon is
            // turned on.
            HideLevelIcon();
            if (levels[0].isLock)
            {
                this.levelLockFlag = true;
                bt_OneWay.state = ButtonState.Disable;
                bt_TwoWay.state = ButtonState.Disable;

                this.levels[0].lockIcon.SetActiveRecursively(true);
                this.bestScore.text = "" + 0;
                this.bestScoreTwo.text = "" + 0;
            }
            else
            {
                this.levels[0].dot.SetActiveRecursively(true);
                if (GlobalDefine.smallPhone == false)
                {
                    // The outer circle animation is skipped on small phones.
                    this.levels[0].outCircle.animation.Play("outCircleChange");
                }
                this.levelLockFlag = false;
                this.bestScore.text = "" + GlobalInf.highestScore[0];
                this.bestScoreTwo.text = "" + GlobalInf.highestScore2[0];
                bt_OneWay.state = ButtonState.Normal;
                bt_TwoWay.state = ButtonState.Normal;
            }

            // The pick buttons are hidden while travelling, so a second level can't be picked
            // mid-glide.
            chooseLevels.SetActiveRecursively(false);
            menuState = MENUSWITCHSTATE.MOVETOLEVEL;
            lines.LockToLevel(levels[0].dot.transform);
            //
            MoveToLevel(levelsCamPos[0]);
            //
            this.choosedLevel = 0;
            AudioController.playSound(AudioName.effect_BtnChooseLevel);
        }
        // Levels 1 to 4 follow the same steps as level 0; a locked one also shows lvNum and its
        // price from levelMoney.
        if (bt_chooseLevels[1].isClick)
        {
            bt_chooseLevels[1].isClick = false;
            if (GlobalInf.isTVMode)
            {
                levelLabel[1].SetActiveRecursively(false);
            }


            HideLevelIcon();
            if (levels[1].isLock)
            {
                this.levelLockFlag = true;
                bt_OneWay.state = ButtonState.Disable;
                bt_TwoWay.state = ButtonState.Disable;

                this.levels[1].lockIcon.SetActiveRecursively(true);
                lvNum.text = "" + 3;
                this.bestScore.text = "" + 0;
                this.bestScoreTwo.text = "" + 0;
                
                //
                this.levelMoneyNum.text = "" + this.levelMoney[1];
                //
            }
            else
            {
                this.levels[1].dot.SetActiveRecursively(true);
                if (GlobalDefine.smallPhone == false)
                {
                    this.levels[1].outCircle.animation.Play("outCircleChange");
                }
                this.levelLockFlag = false;
                bt_OneWay.state = ButtonState.Normal;
                bt_TwoWay.state = ButtonState.Normal;

                this.bestScore.text = "" + GlobalInf.highestScore[1];
                this.bestScoreTwo.text = "" + GlobalInf.highestScore2[1];
            }


            chooseLevels.SetActiveRecursively(false);
            menuState = MENUSWITCHSTATE.MOVETOLEVEL;
            lines.LockToLevel(levels[1].dot.transform);
            //
            MoveToLevel(levelsCamPos[1]);
            AudioController.playSound(AudioName.effect_BtnChooseLevel);
            this.choosedLevel = 1;
        }
        // Same steps as level 1, for index 2.
        if (bt_chooseLevels[2].isClick)
        {
            bt_chooseLevels[2].isClick = false;
            if (GlobalInf.isTVMode)
            {
                levelLabel[2].SetActiveRecursively(false);
            }


            HideLevelIcon();
            if (levels[2].isLock)
            {
                this.levelLockFlag = true;
                bt_OneWay.state = ButtonState.Disable;
                bt_TwoWay.state = ButtonState.Disable;

                this.levels[2].lockIcon.SetActiveRecursively(true);
                lvNum.text = "" + 6;
                this.bestScore.text = "" + 0;
                this.bestScoreTwo.text = "" + 0;
                
                //
                this.levelMoneyNum.text = "" + this.levelMoney[2];
                //
            }
            else
            {
                this.levels[2].dot.SetActiveRecursively(true);
                if (GlobalDefine.smallPhone == false)
                {
                    this.levels[2].outCircle.animation.Play("outCircleChange");
                }
                this.levelLockFlag = false;
                bt_OneWay.state = ButtonState.Normal;
                bt_TwoWay.state = ButtonState.Normal;
                this.bestScore.text = "" + GlobalInf.highestScore[2];
                this.bestScoreTwo.text = "" + GlobalInf.highestScore2[2];
            }


            chooseLevels.SetActiveRecursively(false);
            menuState = MENUSWITCHSTATE.MOVETOLEVEL;
            lines.LockToLevel(levels[2].dot.transform);
            //
            MoveToLevel(levelsCamPos[2]);
            AudioController.playSound(AudioName.effect_BtnChooseLevel);
            this.choosedLevel = 2;
        }
        // Same steps as level 1, for index 3.
        if (bt_chooseLevels[3].isClick)
        {
            bt_chooseLevels[3].isClick = false;
            if (GlobalInf.isTVMode)
            {
                levelLabel[3].SetActiveRecursively(false);
            }


            HideLevelIcon();
            if (levels[3].isLock)
            {
                this.levelLockFlag = true;
                bt_OneWay.state = ButtonState.Disable;
                bt_TwoWay.state = ButtonState.Disable;

                this.levels[3].lockIcon.SetActiveRecursively(true);
                lvNum.text = "" + 9;
                this.bestScore.text = "" + 0;
                this.bestScoreTwo.text = "" + 0;
                //
                this.levelMoneyNum.text = "" + this.levelMoney[3];
                //
            }
            else
            {
                this.levels[3].dot.SetActiveRecursively(true);
                if (GlobalDefine.smallPhone == false)
                {
                    this.levels[3].outCircle.animation.Play("outCircleChange");
                }
                this.levelLockFlag = false;
                bt_OneWay.state = ButtonState.Normal;
                bt_TwoWay.state = ButtonState.Normal;
                this.bestScore.text = "" + GlobalInf.highestScore[3];
                this.bestScoreTwo.text = "" + GlobalInf.highestScore2[3];
            }


            chooseLevels.SetActiveRecursively(false);
            menuState = MENUSWITCHSTATE.MOVETOLEVEL;
            lines.LockToLevel(levels[3].dot.transform);
            //
            MoveToLevel(levelsCamPos[3]);
            AudioController.playSound(AudioName.effect_BtnChooseLevel);
            this.choosedLevel = 3;
        }
        // Same steps as level 1, for index 4.
        if (bt_chooseLevels[4].isClick)
        {
            bt_chooseLevels[4].isClick = false;
            if (GlobalInf.isTVMode)
            {
                levelLabel[4].SetActiveRecursively(false);
            }

            HideLevelIcon();
            if (levels[4].isLock)
            {
                this.levelLockFlag = true;
                bt_OneWay.state = ButtonState.Disable;
                bt_TwoWay.state = ButtonState.Disable;

                this.levels[4].lockIcon.SetActiveRecursively(true);
                lvNum.text = "" + 12;
                this.bestScore.text = "" + 0;
                this.bestScoreTwo.text = "" + 0;
                //
                this.levelMoneyNum.text = "" + this.levelMoney[4];
                //
            }
            else
            {
                this.levels[4].dot.SetActiveRecursively(true);
                if (GlobalDefine.smallPhone == false)
                {
                    this.levels[4].outCircle.animation.Play("outCircleChange");
                }
                this.levelLockFlag = false;
                bt_OneWay.state = ButtonState.Normal;
                bt_TwoWay.state = ButtonState.Normal;
                this.bestScore.text = "" + GlobalInf.highestScore[4];
                this.bestScoreTwo.text = "" + GlobalInf.highestScore2[4];
            }


            chooseLevels.SetActiveRecursively(false);
            menuState = MENUSWITCHSTATE.MOVETOLEVEL;
            lines.LockToLevel(levels[4].dot.transform);

            MoveToLevel(levelsCamPos[4]);
            AudioController.playSound(AudioName.effect_BtnChooseLevel);
            this.choosedLevel = 4;
        }

        // MoveToLevel reset lerpPercent to 0; once chooseLevelCam reports 1 or more the glide is
        // done and the decide panel opens.
        if (this.menuState == MENUSWITCHSTATE.MOVETOLEVEL)
        {
            if (this.chooseLevelCam.lerpPercent >= 1.0f)
            {
                this.menuState = MENUSWITCHSTATE.DECIDELEVEL;

                this.levelCheck.SetActiveRecursively(true);
                // Locked layout: caption, lock and money panel shown and Buy Level enabled; mode
                // buttons, lines and records hidden.
                if (this.levelLockFlag)
                {
                    this.levelCheck.transform.localPosition = new Vector3(0.25f, 0.22f, 0);
                    this.levelLockedWord.SetActiveRecursively(true);
                    this.levelLock.SetActiveRecursively(true);
                    this.bt_OneWay.gameObject.SetActiveRecursively(false);
                    this.bt_TwoWay.gameObject.SetActiveRecursively(false);
                    this.chooseLevelLineUp.SetActiveRecursively(false);
                    this.chooseLevelLineDown.SetActiveRecursively(false);
                    this.oneWayRecord.SetActiveRecursively(false);
                    this.twoWayRecord.SetActiveRecursively(false);

                    this.bt_buyLevel.state = ButtonState.Normal;

                    this.moneyUI.gameObject.SetActiveRecursively(true);
                    this.moneyUI.SetMoney();


                    // In TV mode the focus is pushed and moved to Buy Level; Back pops it again
                    // after the return glide.
                    if (GlobalInf.isTVMode)
                    {
                        joyStick.preBtnStack.Push(joyStick.curBtn);

                        joyStick.SetJoyStickBtn(this.bt_buyLevel);

                        joyStick.preBtn = this.bt_buyLevel;
                    }
                }
                else
                {
                    // Unlocked layout: mode buttons, lines and records shown, Buy Level disabled
                    // and the heart counter shown.
                    this.levelCheck.transform.localPosition = new Vector3(0.14f, 0.22f, 0);
                    this.levelLockedWord.SetActiveRecursively(false);
                    this.levelLock.SetActiveRecursively(false);
                    this.bt_OneWay.gameObject.SetActiveRecursively(true);
                    this.bt_TwoWay.gameObject.SetActiveRecursively(true);
                    this.chooseLevelLineUp.SetActiveRecursively(true);
                    this.chooseLevelLineDown.SetActiveRecursively(true);
                    this.oneWayRecord.SetActiveRecursively(true);
                    this.twoWayRecord.SetActiveRecursively(true);

                    this.bt_buyLevel.state = ButtonState.Disable;
                    this.hartUI.gameObject.SetActiveRecursively(true);
                    hartUI.ShowHart();

                    if (GlobalInf.isTVMode)
                    {
                        joyStick.preBtnStack.Push(joyStick.curBtn);

                        joyStick.SetJoyStickBtn(this.bt_OneWay);

                        joyStick.preBtn = this.bt_OneWay;
                    }
                }
                // Switching all children off and then only the parent back on leaves every title
                // hidden until the switch below turns one on.
                this.words.SetActiveRecursively(false);
                this.words.SetActive(true);
                this.chooseLevelBlackPic.SetActiveRecursively(true);

                // The middle feature view is shown outside TV mode and hidden again on Back, on
                // Add Money and when the game starts.
                if (GlobalInf.isTVMode == false)
                {
                    Platform.showFeatureView(FeatureViewPosType.MIDDLE);
                }
                // The title shown follows choosedLevel; an index outside 0 to 4 shows no title.
                switch (this.choosedLevel)
                {
                    case 0:
                        this.word_plain.SetActiveRecursively(true);
                        break;
                    case 1:
                        this.word_city.SetActiveRecursively(true);
                        break;
                    case 2:
                        this.word_rural.SetActiveRecursively(true);
                        break;
                    case 3:
                        this.word_coastal.SetActiveRecursively(true);
                        break;
                    case 4:
                        this.word_random.SetActiveRecursively(true);
                        break;
                    default:
                        break;
                }
            }
        }
        //

        if (bt_chooseLevelBack.isClick && this.menuState == MENUSWITCHSTATE.DECIDELEVEL)
        {
            // Back while deciding is ignored while an overlay is open, and the click stays
            // pending. Otherwise the camera glides back to chooseLevelCam's own position and the
            // map is rebuilt.
            if (this.chooseLevelBlackFlag)
            {

            }
            else
            {
                bt_chooseLevelBack.isClick = false;

                GlobalInf.game_Mode = GAMEMODE.ONE_WAY;

                this.chooseLevels.SetActiveRecursively(true);
                // Restarting lerpPercent at 0 with the current camera position as start makes the
                // return glide begin from where the camera sits now.
                this.chooseLevelCam.lerpCam = true;

                this.chooseLevelCam.lerpPercent = 0;

                chooseLevelCam.camStartPos = playerCamera.transform.position;

                chooseLevelCam.target = chooseLevelCam.transform.position;
                // The camera is unlocked so the map can be swiped again once back.
                chooseLevelCam.lockCamera = false;
                this.lines.backToSwipe();
                this.menuState = MENUSWITCHSTATE.BACKTOCHOOSELEVEL;

                // Reactivates the markers that HideLevelIcon switched off and refreshes their lock
                // state.
                InitialLevelIcon();
                this.levelCheck.SetActiveRecursively(false);
                this.chooseLevelBlackPic.SetActiveRecursively(false);
                if (GlobalInf.isTVMode == false)
                {
                    Platform.hideFeatureView();
                }
                //

                //
                this.hartUI.gameObject.SetActiveRecursively(false);
                // Both counters are hidden so only the map remains.
                this.moneyUI.gameObject.SetActiveRecursively(false);
            }

        }
        //
        if (this.menuState == MENUSWITCHSTATE.BACKTOCHOOSELEVEL)
        {
            // When the return glide finishes, TV mode restores the focus pushed when the decide
            // panel opened.
            if (this.chooseLevelCam.lerpPercent >= 1.0f)
            {
                this.menuState = MENUSWITCHSTATE.CHOOSELEVEL;

                if (GlobalInf.isTVMode)
                {
                    joyStick.preBtn = joyStick.curBtn;

                    joyStick.SetJoyStickBtn(joyStick.preBtnStack.Pop());
                }
            }
            else
            {
                // Back clicks made during the return glide are discarded.
                bt_chooseLevelBack.isClick = false;
            }
        }
        //
        if (bt_chooseLevelBack.isClick && this.menuState == MENUSWITCHSTATE.CHOOSELEVEL)
        {
            // Back from the map unparents the camera and sets BEGINTOCHOOSE; on the next frame the
            // car-choice block above reparents it and rebuilds car choice.
            bt_chooseLevelBack.isClick = false;
            this.playerCamera.transform.parent = null;

            this.bt_chooseLevelBack.gameObject.SetActiveRecursively(false);

            if (GlobalInf.isTVMode)
            {
                for (int i = 0; i < levelLabel.Count; ++i)
                {
                    levelLabel[i].SetActiveRecursively(false);
                }
            }

            this.menuState = MENUSWITCHSTATE.BEGINTOCHOOSE;
        }

        // One Way needs an unlocked level, no overlay and no pending start. One heart is spent and
        // saved, for example 1 becomes 0; with no hearts the buy-hearts panel opens instead.
        if (bt_OneWay.isClick && !chooseLevelBlackFlag && !this.levelLockFlag && !StartGameFlag)
        {
            this.bt_OneWay.isClick = false;
            if (GlobalInf.hart > 0)
            {
                GlobalInf.hart--;
                PlayerPrefs.SetInt("hart", GlobalInf.hart);
                this.hartUI.LooseHart();
            }
            else
            {
                GameObject buyhartObj;
                buyhartObj = (GameObject)(Instantiate(Resources.Load("UI/BuyHartSence")));
                this.buyHartSence = buyhartObj.GetComponent<BuyHartController>();
                this.buyHartSence.mainCtl = this;

                if (GlobalInf.isTVMode)
                {
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(buyHartSence.bt_Hart0);
                }

                this.levelBuyHartBlackPic.SetActiveRecursively(true);
                this.chooseLevelBlackFlag = true;

                this.bt_OneWay.state = ButtonState.Disable;
                this.bt_TwoWay.state = ButtonState.Disable;
                this.bt_addHart.state = ButtonState.Disable;
                // Returns from Update at once, so nothing after this point, including Escape
                // handling, runs this frame.
                return;
            }



            // Mode, level and scene style are stored in GlobalInf for the game scene to read.
            GlobalInf.game_Mode = GAMEMODE.ONE_WAY;
            GlobalInf.choosedLevel = this.choosedLevel;
            AudioController.playSound(AudioName.effect_BtnChooseLevel);

            // Level to scene style: 0 HIGHWAY, 1 CITY, 2 COUNTRY, 3 BEACH, 4 RANDOM; any other
            // index leaves the previous style.
            switch (this.choosedLevel)
            {
                case 0:
                    GlobalInf.sence_Style = SENCE_STYLE.HIGHWAY;
                    break;
                case 1:
                    GlobalInf.sence_Style = SENCE_STYLE.CITY;
                    break;
                case 2:
                    GlobalInf.sence_Style = SENCE_STYLE.COUNTRY;
                    break;
                case 3:
                    GlobalInf.sence_Style = SENCE_STYLE.BEACH;
                    break;
                case 4:
                    GlobalInf.sence_Style = SENCE_STYLE.RANDOM;
                    break;
                default:
                    break;
            }

            // Disabling both mode buttons and setting StartGameFlag stops a second start while the
            // sound plays.
            this.StartGameFlag = true;

            this.bt_OneWay.state = ButtonState.Disable;
            this.bt_TwoWay.state = ButtonState.Disable;
            this.bt_addHart.state = ButtonState.Disable;
            Platform.flurryEvent_onStartGame(GlobalInf.carIndex);
            Platform.flurryEvent_onPlayOneWay(choosedLevel);

        }

        // Same as One Way, but stores TWO_WAY.
        if (bt_TwoWay.isClick && !chooseLevelBlackFlag && !this.levelLockFlag && !StartGameFlag)
        {
            this.bt_TwoWay.isClick = false;
            if (GlobalInf.hart > 0)
            {
                GlobalInf.hart--;
                PlayerPrefs.SetInt("hart", GlobalInf.hart);
                this.hartUI.LooseHart();
            }
            else
            {
                GameObject buyhartObj;
                buyhartObj = (GameObject)(Instantiate(Resources.Load("UI/BuyHartSence")));
                this.buyHartSence = buyhartObj.GetComponent<BuyHartController>();
                this.buyHartSence.mainCtl = this;
                if (GlobalInf.isTVMode)
                {
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(buyHartSence.bt_Hart0);
                }
                this.levelBuyHartBlackPic.SetActiveRecursively(true);
                this.chooseLevelBlackFlag = true;

                this.bt_OneWay.state = ButtonState.Disable;
                this.bt_TwoWay.state = ButtonState.Disable;
                this.bt_addHart.state = ButtonState.Disable;
                return;
            }


            GlobalInf.game_Mode = GAMEMODE.TWO_WAY;
            GlobalInf.choosedLevel = this.choosedLevel;
            AudioController.playSound(AudioName.effect_BtnChooseLevel);

            switch (this.choosedLevel)
            {
                case 0:
                    GlobalInf.sence_Style = SENCE_STYLE.HIGHWAY;
                    break;
                case 1:
                    GlobalInf.sence_Style = SENCE_STYLE.CITY;
                    break;
                case 2:
                    GlobalInf.sence_Style = SENCE_STYLE.COUNTRY;
                    break;
                case 3:
                    GlobalInf.sence_Style = SENCE_STYLE.BEACH;
                    break;
                case 4:
                    GlobalInf.sence_Style = SENCE_STYLE.RANDOM;
                    break;
                default:
                    break;
            }
            this.StartGameFlag = true;

            this.bt_OneWay.state = ButtonState.Disable;
            this.bt_TwoWay.state = ButtonState.Disable;
            this.bt_addHart.state = ButtonState.Disable;
            Platform.flurryEvent_onStartGame(GlobalInf.carIndex);
            Platform.flurryEvent_onPlayTwoWay(choosedLevel);

        }
        // Buy Level is only live in the locked layout. It disables itself, dims the panel and
        // opens the confirm-buy panel with the level's price and index.
        if (bt_buyLevel.isClick && !chooseLevelBlackFlag && this.levelLockFlag)
        {
            bt_buyLevel.isClick = false;
            this.bt_buyLevel.state = ButtonState.Disable;

            this.levelBuyHartBlackPic.SetActiveRecursively(true);

            this.checkBuyCtl.InitialiseCheckBuy(this.levelMoney[choosedLevel], BUYTYPE.LEVEL);

            this.chooseLevelBlackFlag = true;
            this.checkBuyCtl.levelNum = this.choosedLevel;
            this.checkBuyCtl.gameObject.SetActiveRecursively(true);
            // The panel's parent is activated too, so the panel is visible even if its parent was
            // off.
            this.checkBuyCtl.transform.parent.gameObject.SetActive(true);

            if (GlobalInf.isTVMode)
            {
                joyStick.preBtnStack.Push(joyStick.curBtn);
                joyStick.SetJoyStickBtn(checkBuyCtl.bt_yes);
                joyStick.preBtn = joyStick.curBtn;
            }
        }

        // Add Heart does nothing at 5 or more hearts beyond clearing the click; below that it
        // opens the buy-hearts panel and ends this frame's Update.
        if (bt_addHart.isClick && !chooseLevelBlackFlag && !levelLockFlag)
        {
            if (GlobalInf.hart >= 5)
            {
                bt_addHart.isClick = false;
            }
            else
            {
                bt_addHart.isClick = false;

                GameObject buyhartObj;
                buyhartObj = (GameObject)(Instantiate(Resources.Load("UI/BuyHartSence")));
                this.buyHartSence = buyhartObj.GetComponent<BuyHartController>();
                this.buyHartSence.mainCtl = this;
                if (GlobalInf.isTVMode)
                {
                    joyStick.preBtnStack.Push(joyStick.curBtn);
                    joyStick.SetJoyStickBtn(buyHartSence.bt_Hart0);
                }

                this.levelBuyHartBlackPic.SetActiveRecursively(true);
                this.chooseLevelBlackFlag = true;

                this.bt_OneWay.state = ButtonState.Disable;
                this.bt_TwoWay.state = ButtonState.Disable;
                this.bt_addHart.state = ButtonState.Disable;
                return;
            }
        }
        // Cleared unconditionally so a click made while the handler was blocked doesn't fire later
        // when the block lifts.
        bt_addHart.isClick = false;

        // Add Money opens the pay panel, marked as opened from the menu, and disables Buy Level
        // and Add Money behind it.
        if (bt_addMoney.isClick && !chooseLevelBlackFlag && levelLockFlag)
        {
            bt_addMoney.isClick = false;
            GameObject paySenceObj;
            paySenceObj = (GameObject)(Instantiate(Resources.Load("UI/PaySence")));
            PaySenceController paysence = paySenceObj.GetComponent<PaySenceController>();
            paysence.inGame = false;
            paysence.mainCtl = this;
            this.levelBuyHartBlackPic.SetActiveRecursively(true);
            this.chooseLevelBlackFlag = true;

            this.bt_buyLevel.state = ButtonState.Disable;
            this.bt_addMoney.state = ButtonState.Disable;

            if (GlobalInf.isTVMode == false)
            {
                Platform.hideFeatureView();
            }

            if (GlobalInf.isTVMode)
            {
                joyStick.preBtnStack.Push(joyStick.curBtn);
                joyStick.SetJoyStickBtn(paysence.bt_Moneys[0]);
            }
        }

        // The game is loaded only after the choose-level sound has finished, so the sound isn't
        // cut off. loadFlag and nextSence 2 are set before scene 0 loads.
        if (this.StartGameFlag && !AudioController.adCtl.effect_BtnChooseLevel.isPlaying)
        {
            this.StartGameFlag = false;

            GlobalInf.loadFlag = true;
            GlobalInf.nextSence = 2;
            if (GlobalInf.isTVMode == false)
            {
                Platform.hideFeatureView();
            }

            Application.LoadLevel(0);
        }

        // Escape outside TV mode: at the start menu it opens the exit prompt; on the map it fakes
        // a Back click. The Back handlers run earlier in Update, so that click is handled on the
        // next frame.
        if (GlobalInf.isTVMode==false)
        {
            if (Input.GetKeyDown(KeyCode.Escape) && !dailyBonusFlag)
            {

                Platform.hideFullScreenSmall();

                this.hasShowFullScreenSmall = false;
                if (this.menuState == MENUSWITCHSTATE.BEGINEND && !this.optFlag)
                {
                    this.mainBlackFLag = true;
                    this.optblack.SetActiveRecursively(true);
                    this.exitController.gameObject.SetActiveRecursively(true);
                    this.exitController.Reset();
                }
                if (this.menuState == MENUSWITCHSTATE.CHOOSELEVEL)
                {
                    this.bt_chooseLevelBack.isClick = true;
                }
                // A Back set during the glide stays pending, because the DECIDELEVEL back handler
                // needs that state; it fires as soon as the glide ends.
                if (this.menuState == MENUSWITCHSTATE.MOVETOLEVEL)
                {
                    this.bt_chooseLevelBack.isClick = true;
                }
                if (this.menuState == MENUSWITCHSTATE.DECIDELEVEL && !this.chooseLevelBlackFlag)
                {
                    this.bt_chooseLevelBack.isClick = true;
                }

            }
        }
        else
        {

            // In TV mode joystick button 1 also counts as Escape. The exit prompt also needs no
            // other dim panel open, and focus moves to its Yes button.
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
            {
                if (this.dailyBonusFlag == false)
                {

                    Platform.hideFullScreenSmall();

                    this.hasShowFullScreenSmall = false;

                    if (this.menuState == MENUSWITCHSTATE.BEGINEND && !this.optFlag && !this.mainBlackFLag)
                    {
                        this.mainBlackFLag = true;
                        this.optblack.SetActiveRecursively(true);
                        this.exitController.gameObject.SetActiveRecursively(true);
                        this.exitController.Reset();

                        this.joyStick.preBtnStack.Push(this.joyStick.curBtn);
                        this.joyStick.SetJoyStickBtn(this.exitController.bt_Yes);
                        this.joyStick.preBtn = this.joyStick.curBtn;
                    }
                    if (this.menuState == MENUSWITCHSTATE.CHOOSELEVEL)
                    {
                        this.bt_chooseLevelBack.isClick = true;
                    }
                    if (this.menuState == MENUSWITCHSTATE.MOVETOLEVEL)
                    {
                        this.bt_chooseLevelBack.isClick = true;
                    }
                    if (this.menuState == MENUSWITCHSTATE.DECIDELEVEL && !this.chooseLevelBlackFlag)
                    {
                        this.bt_chooseLevelBack.isClick = true;
                    }
                }
            }
        }

    }

    //--------------------------------------------------
    //user defined void
    //--------------------------------------------------
    //
    public void MoveToLevel(Vector3 target)
    {
        // Starts a camera glide: lockCamera and lerpCam on, start at the camera's current world
        // position, and lerpPercent reset to 0. Update watches lerpPercent reach 1 to move from
        // MOVETOLEVEL to DECIDELEVEL.
        chooseLevelCam.lockCamera = true;
        chooseLevelCam.lerpCam = true;

        chooseLevelCam.camStartPos = playerCamera.transform.position;
        chooseLevelCam.target = target;

        chooseLevelCam.lerpPercent = 0;
        // The Back button appears as soon as the glide starts, so the player can leave mid-travel.
        this.bt_chooseLevelBack.gameObject.SetActiveRecursively(true);
        
    }


    //

    //
    public void SetSaleTime()
    {
        // Splits the remaining seconds into zero-padded hours and minutes. For 7384: 7384 / 3600 =
        // 2 gives "02", and 7384 / 60 = 123, 123 % 60 = 3 gives "03". At -1 the labels keep their
        // old text.
        this.t = Platform.getRemainSaleTime();
        if (t != -1)
        {
            timePart = t / 3600;
            if (timePart < 10)
            {
                this.hours.text = "0" + timePart;
            }
            else
            {
                this.hours.text = "" + timePart;
            }
            timePart = t / 60 % 60;
            if (timePart < 10)
            {
                this.mins.text = "0" + timePart;
            }
            else
            {
                this.mins.text = "" + timePart;
            }
        }
    }

    //
    public void InitialLevelIcon()
    {
        // Any value other than 1 in GlobalInf.unLockedLevel counts as locked, so that array must
        // be at least as long as levels.
        for (int i = 0; i < this.levels.Count; ++i)
        {
            if (GlobalInf.unLockedLevel[i] == 1)
            {
                this.levels[i].isLock = false;
            }
            else
            {
                this.levels[i].isLock = true;
            }
            // Reactivates each marker object that HideLevelIcon switched off, before the second
            // pass sets up its children.
            this.levels[i].gameObject.SetActive(true);
        }
        // Locked levels show the lock icon and hide their dot and record; unlocked ones do the
        // opposite. Every pick button is re-enabled either way.
        for (int i = 0; i < this.levels.Count; ++i)
        {
            if (this.levels[i].isLock)
            {
                this.levels[i].dot.SetActiveRecursively(false);
                this.levels[i].lockIcon.SetActiveRecursively(true);
                this.levelsRecordObj[i].SetActiveRecursively(false);
            }
            else
            {
                this.levels[i].dot.SetActiveRecursively(true);
                this.levels[i].lockIcon.SetActiveRecursively(false);

                if (GlobalDefine.smallPhone == false)
                {
                    this.levels[i].outCircle.animation.Play("outCircleChange");
                }
                this.levelsRecordObj[i].SetActiveRecursively(true);
            }
            this.bt_chooseLevels[i].gameObject.SetActiveRecursively(true);
        }
    }

    //
    public void HideLevelIcon()
    {
        // Switches off every level's marker object, children included, before one level is shown
        // in detail.
        for (int i = 0; i < this.levels.Count; ++i)
        {
            this.levels[i].gameObject.SetActiveRecursively(false);
        }
    }

    //--------------------------------------------------
    //callback(user defined)
    //--------------------------------------------------
    void InvokeBtnAnimi()
    {

    }

    void CloseLoading()
    {
        this.loading.SetActiveRecursively(false);
    }
}
