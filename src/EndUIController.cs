/*
 * Drives the end-of-run results screen. Reset has to be called first: it pays out and saves the
 * run's bonus money, adds experience and decides whether a level-up happened, updates high scores
 * and may show an ad. Update then animates the counters through lvUpState. A level-up spawns a
 * level-up panel and grants rewards; otherwise the final values are shown at COUNTDONE. After
 * that, Update handles the map, garage, restart, buy-heart and buy-money buttons. These load scene
 * 0, restart the game after a heart-loss animation, or open a purchase overlay while blackFlag
 * blocks input.
 */
using UnityEngine;

public class EndUIController : MonoBehaviour {
	
	public ButtonController btController;
	public GameObject endUI;
	public int distanceNum;
	public int above100Num;
	public int overTakeNum;
	public int distanceMoneyNum;
	public int above100MoneyNum;
	public int overTakeMoneyNum;
	public int dollarPauseMoneyNum;
	public int crashNumMoneyNum;
	public int totalBonusNum;
	public int scores;
	public int tpMoney;
	public GUIText distanceVal;
	public GUIText above100Val;
	public GUIText overTakeVal;
	public GUIText dollarPauseVal;
	public GUIText crashNumVal;
	public GUIText distanceMoneyVal;
	public GUIText above100MoneyVal;
	public GUIText overTakeMoneyVal;
	public GUIText dollarPauseMoneyVal;
	public GUIText crashNumMoneyVal;
	public GUIText totalBonus;
	public GUIText scoresVal;
	public GUIText levelNum;
	public MyButton bt_endMain;
	public MyButton bt_Garage;
	public MyButton bt_Restart;
	public GUITexture expLine;
	public GUITexture getExpLine;
	public GUIText playerLevel;
	public int preExp;
	public int getExp;
	public int tpExp;
	public GameObject levelUpUI;
	public LEVELUPSTATE lvUpState;
	public float countPercent;
	public bool lvUpFlag = false;
	public GameObject gameUI;
	public GameObject newRecord;
	public bool blackFlag = false;
	public GameObject buyHartSence;
	public BuyHartController hartController;
	public string hartSource;
	public LevelUpUIController lvUpCtl;
	public string lvUpSource;
	public GameObject blackPix_hart;
	public bool openAdFlag = false;
	public GameObject looseHart;
	public bool newRecordFlag = false;
	public MoneyUIController moneyUI;
	public HartUIController hartUI;
	public MyButton bt_addMoney;
	public MyButton bt_addHart;
	public JoyStickCtlMenu joySitck;
	public bool looseHartFlag = false;
	// Use this for initialization
	void Start () {
		// Only the bar heights are scaled here; setExp sets the widths later.
		expLine.pixelInset = new Rect(0,0,expLine.pixelInset.width,expLine.pixelInset.height * GlobalDefine.screenScale.y);
		getExpLine.pixelInset = new Rect(0,0,getExpLine.pixelInset.width,getExpLine.pixelInset.height * GlobalDefine.screenScale.y);
	}
	public void Reset(){
		gameUI.SetActiveRecursively(false);
		// show the count
		lvUpState = LEVELUPSTATE.START;
		lvUpFlag = false;
		scores = 0;
		// check the exp
		preExp = GlobalInf.exp;
		// Experience is a tenth of the score, truncated: a score of 1234.5 gives 123.
		getExp = (int)(LevelController.score/10);
		countPercent = 0;
		// CountScorce adds the bonus to GlobalInf.money and saves it now, before the counting
		// animation starts.
		CountScorce();
		// At the maximum level, exp is pinned to the last threshold, so the bar stays full and no
		// level-up can occur.
		if(GlobalInf.playerLevel ==LevelController.MAXLEVEL){
			GlobalInf.exp = LevelController.expVal[GlobalInf.playerLevel-1];
			preExp = GlobalInf.exp;
		}
		else{
			// expVal[playerLevel] is the amount needed to leave the current level. Example: preExp
			// 80, getExp 50, threshold 100. Then 130 ≥ 100, so exp becomes 30 and getExp becomes
			// 20, making the animated bar stop exactly at full, and lvUpFlag is set.
			if(preExp+getExp < LevelController.expVal[GlobalInf.playerLevel]){
				GlobalInf.exp += getExp;
			}
			else{
				GlobalInf.exp = GlobalInf.exp+getExp - LevelController.expVal[GlobalInf.playerLevel];
				// Carried-over exp is capped just below the next threshold, so one run yields at
				// most one level; the level guard keeps index playerLevel+1 below MAXLEVEL.
				if(GlobalInf.playerLevel < LevelController.MAXLEVEL - 1 && GlobalInf.exp > LevelController.expVal[GlobalInf.playerLevel+1])
					GlobalInf.exp = LevelController.expVal[GlobalInf.playerLevel+1] - 1;
				getExp = LevelController.expVal[GlobalInf.playerLevel] - preExp;
				lvUpFlag = true;
				// The buttons stay disabled until COUNTDONE calls ReAbleBtn after the level-up
				// flow.
				DisableBtn();
			}
		}
		setExp(expLine,preExp);
		PlayerPrefs.SetInt("exp",GlobalInf.exp);
		
			
		if(GlobalInf.isTVMode == false){
			Platform.showFeatureView(FeatureViewPosType.MIDDLE_LONG);
		}
		// On even playCount values a full-screen ad is shown outside TV mode. openAdFlag is set in
		// both modes, so the next Escape press hides the ad instead of leaving the screen.
		if(GlobalInf.playCount % 2 == 0){
			if(GlobalInf.isTVMode == false){
				Platform.showFullScreenSmall();
			}
			openAdFlag = true;
			GlobalInf.onFullScreenSmallClosed = false;
		}
		AudioController.playSound(AudioName.effect_EndUI);
		looseHart.SetActiveRecursively(false);
		// Records are kept per chosen stage in separate arrays for one-way and two-way modes,
		// compared against the truncated score.
		if(GlobalInf.game_Mode == GAMEMODE.ONE_WAY){
			if((int)LevelController.score > GlobalInf.highestScore[GlobalInf.choosedLevel]){
				GlobalInf.highestScore[GlobalInf.choosedLevel] = (int)LevelController.score;
				StoreDate.SetHighestScore();
				newRecordFlag = true;
			}
			else{
				newRecordFlag = false;
			}
		}
		else if(GlobalInf.game_Mode == GAMEMODE.TWO_WAY){
			if((int)LevelController.score > GlobalInf.highestScore2[GlobalInf.choosedLevel]){
				GlobalInf.highestScore2[GlobalInf.choosedLevel] = (int)LevelController.score;
				StoreDate.SetHighestScore2();
				newRecordFlag = true;
			}
			else{
				newRecordFlag = false;
			}
		}
		moneyUI.SetMoney();
	}
	public void DisableBtn(){
		bt_Garage.state = ButtonState.Disable;
		bt_addHart.state = ButtonState.Disable;
		bt_endMain.state = ButtonState.Disable;
		bt_Restart.state = ButtonState.Disable;
		bt_addMoney.state = ButtonState.Disable;
	}
	public void ReAbleBtn(){
		bt_Garage.state = ButtonState.Normal;
		bt_addHart.state = ButtonState.Normal;
		bt_endMain.state = ButtonState.Normal;
		bt_Restart.state = ButtonState.Normal;
		bt_addMoney.state = ButtonState.Normal;
	}
	// Update is called once per frame
	void Update () {
		// Escape first clears openAdFlag if the ad reported itself closed, then hides a still-open
		// ad. Only when no ad is open and no overlay is up (blackFlag false) does it act as a
		// Garage click.
		if(GlobalInf.isTVMode == false){
			if (Input.GetKeyDown(KeyCode.Escape)){
				if(GlobalInf.onFullScreenSmallClosed){
					GlobalInf.onFullScreenSmallClosed = false;
					openAdFlag = false;
				}
				if(openAdFlag){
					openAdFlag = false;
					Platform.hideFullScreenSmall();
				}
				else if(!blackFlag){
					bt_Garage.isClick = true;
				}
				
			}
		}
		else{
			if (Input.GetKeyDown(KeyCode.Escape) ||
			    Input.GetKeyDown(KeyCode.JoystickButton1)) {
				if(GlobalInf.onFullScreenSmallClosed){
					GlobalInf.onFullScreenSmallClosed = false;
					openAdFlag = false;
				}
				if(openAdFlag){
					openAdFlag = false;
					Platform.hideFullScreenSmall();
				}
				else if(!blackFlag){
					bt_Garage.isClick = true;
				}
			}
		}
		if(lvUpState == LEVELUPSTATE.START){ // show
			// Score, money and exp counters are interpolated by countPercent; at 0.5 each shows
			// half its final value.
			scores = (int)Mathf.Lerp(0,LevelController.score,countPercent);
			tpMoney = (int)Mathf.Lerp(0,totalBonusNum,countPercent);
			if(GlobalInf.playerLevel ==LevelController.MAXLEVEL){
				tpExp = 0;
			}
			else{
				tpExp = (int)Mathf.Lerp(0,getExp,countPercent);
			}
			// countPercent grows by deltaTime/2, so the count takes about two seconds of scaled
			// time.
			countPercent += Time.deltaTime/2;
			SetVal();
			if(countPercent >= 1){
				countPercent = 1;
			
				// The level is raised and saved only after the count finishes.
				if(lvUpFlag){
					lvUpState = LEVELUPSTATE.LVUPSTART;
					GlobalInf.playerLevel ++;
					Platform.flurryEvent_onPassLV(GlobalInf.playerLevel);
					PlayerPrefs.SetInt("playerLevel",GlobalInf.playerLevel);
				}
				else{
					lvUpState = LEVELUPSTATE.COUNTDONE;
				}
			}
		}
		if(lvUpState == LEVELUPSTATE.LVUPSTART){
			AudioController.stopSound(AudioName.effect_EndUI);
			endUI.SetActiveRecursively(false);
			// The level-up panel is loaded from the resource path in lvUpSource, and the results
			// UI is hidden meanwhile.
			GameObject lvUpObj = Instantiate(Resources.Load(lvUpSource)) as GameObject;
			lvUpCtl = lvUpObj.GetComponent<LevelUpUIController>();
			if(GlobalInf.isTVMode == false){
				Platform.hideFeatureView();
			}
			else{
				lvUpCtl.joyStick = joySitck;
				// In TV mode the current joystick button is pushed so it can be restored when the
				// panel closes.
				joySitck.preBtnStack.Push(joySitck.curBtn);
				joySitck.SetJoyStickBtn(lvUpCtl.bt_Continue);
			}
			// Integer division gives the reward: level 7 → 7/5 = 1 → 2000 money. Hearts are also
			// refilled to 5.
			lvUpCtl.levelUpMoney.text = "" + (1000 * (GlobalInf.playerLevel/ 5 +1) ) ; 
			GlobalInf.money += 1000 * (GlobalInf.playerLevel/ 5 +1);
			GlobalInf.hart = 5;
			// save hart
			PlayerPrefs.SetInt("hart",GlobalInf.hart);
			PlayerPrefs.SetInt("money",GlobalInf.money);
			PlayerPrefs.Save();
			// Reaching level 3, 6, 9 or 12 unlocks stage 2, 3, 4 or 5 once; any other level hides
			// the stage-unlock widgets.
			if(GlobalInf.playerLevel == 3 && GlobalInf.unLockedLevel[1] == 0){ // new stage 2
				lvUpCtl.levelUpStage.text = "" + 2;
				GlobalInf.unLockedLevel[1] = 1;
				StoreDate.SetUnLockLevel();
			}
			else if(GlobalInf.playerLevel == 6 && GlobalInf.unLockedLevel[2] == 0){
				lvUpCtl.levelUpStage.text = "" + 3;
				GlobalInf.unLockedLevel[2] = 1;
				StoreDate.SetUnLockLevel();
			}
			else if(GlobalInf.playerLevel == 9 && GlobalInf.unLockedLevel[3] == 0){
				lvUpCtl.levelUpStage.text = "" + 4;
				GlobalInf.unLockedLevel[3] = 1;
				StoreDate.SetUnLockLevel();
			}
			else if(GlobalInf.playerLevel == 12 && GlobalInf.unLockedLevel[4] == 0){
				lvUpCtl.levelUpStage.text = "" + 5;
				GlobalInf.unLockedLevel[4] = 1;
				StoreDate.SetUnLockLevel();
			}
			else{
				lvUpCtl.lockPic.SetActiveRecursively(false);
				lvUpCtl.levelUpStage.gameObject.SetActiveRecursively(false);
				lvUpCtl.wordStage.SetActiveRecursively(false);
			}
			
			lvUpCtl.levelUpLevelNum.text = "" + GlobalInf.playerLevel;
			
			lvUpCtl.endUI = this;
			// Update has no branch for LVUPWAIT, so counting rests here until lvUpState is changed
			// from outside Update.
			lvUpState = LEVELUPSTATE.LVUPWAIT;
		}
		// COUNTDONE runs once and ends in NONE, showing the final values without interpolation.
		if(lvUpState == LEVELUPSTATE.COUNTDONE){
			endUI.SetActiveRecursively(true);
			looseHart.SetActiveRecursively(false);
			newRecord.SetActiveRecursively(false);
			if(GlobalDefine.smallPhone){
				moneyUI.gameObject.SetActiveRecursively(false);
			}
			scores = (int)LevelController.score;
			tpMoney = totalBonusNum;
			SetVal();
			
			// After a level-up, the exp bar restarts at 0 and the gain bar shows the carried-over
			// exp. At the maximum level both bars are drawn full.
			if(lvUpFlag == true){
				lvUpFlag = false;
				ReAbleBtn();
				levelNum.text = "" + GlobalInf.playerLevel;
				if(GlobalInf.playerLevel < LevelController.MAXLEVEL){
					setExp(expLine,0);
					setExp(getExpLine,GlobalInf.exp);
				}
				else{
					// 677 is the full bar width in reference pixels, scaled by screenScale.x.
					getExpLine.pixelInset = new Rect(0,0,677 * GlobalDefine.screenScale.x,expLine.pixelInset.height);
					expLine.pixelInset = new Rect(0,0,677 * GlobalDefine.screenScale.x,expLine.pixelInset.height);
				}
			}
				
			
			hartUI.ShowHart();
			lvUpState = LEVELUPSTATE.NONE;
			if(GlobalInf.game_Mode == GAMEMODE.ONE_WAY){
				if(newRecordFlag){
					newRecord.SetActiveRecursively(true);
					newRecord.animation.Play("newRecord");
					AudioController.playSound(AudioName.effect_NewRecourd);
				}
				// The distance record is updated and saved here, but the newRecord banner reflects
				// only the score.
				if(LevelController.sumDistance > GlobalInf.highestDistance[GlobalInf.choosedLevel]){
					GlobalInf.highestDistance[GlobalInf.choosedLevel] = (int)LevelController.sumDistance;
					StoreDate.SetHighestDistance();
				}
				
			}
			else{
				if(newRecordFlag){
					newRecord.SetActiveRecursively(true);
					newRecord.animation.Play("newRecord");
					AudioController.playSound(AudioName.effect_NewRecourd);
				}
				if(LevelController.sumDistance > GlobalInf.highestDistance2[GlobalInf.choosedLevel]){
					GlobalInf.highestDistance2[GlobalInf.choosedLevel] = (int)LevelController.sumDistance;
					StoreDate.SetHighestDistance2();
				}
				
			}
			AudioController.stopSound(AudioName.effect_EndUI);
		}
		// Menu buttons are handled only while no purchase overlay is open; otherwise restart, main
		// and garage clicks are discarded.
		if(blackFlag == false){
			// A pending level-up also swallows the click, through the else branch.
			if(bt_endMain.isClick == true && lvUpFlag == false){
				bt_endMain.isClick = false;
				if(GlobalInf.isTVMode == true){
					joySitck.SetJoyStickBtn(null);
				}
				//restate
				btController.repaireOnceFlag = true;
				btController.blackFlag = false;
				GlobalInf.returnToMap = true;
				GlobalInf.nextSence = 1;
				GlobalInf.loadFlag = true;
				// Scene 0 is loaded with nextSence 1 and loadFlag set; returnToMap distinguishes
				// this path from the garage path.
				Application.LoadLevel(0);
				Platform.hideFeatureView();
				Destroy(gameObject);
				Resources.UnloadUnusedAssets();
				Platform.flurryEvent_onPressMap();
			}
			else{
				bt_endMain.isClick = false;
			}
			
			if(bt_Garage.isClick == true  && lvUpFlag == false){
				bt_Garage.isClick = false;
				if(GlobalInf.isTVMode == true){
					joySitck.SetJoyStickBtn(null);
				}
				//restate
				btController.repaireOnceFlag = true;
				btController.blackFlag = false;
				GlobalInf.returnToGarage = true;
				GlobalInf.nextSence = 1;
				GlobalInf.loadFlag = true;
				Destroy(gameObject);
				Resources.UnloadUnusedAssets();
				Application.LoadLevel(0);
				Platform.hideFeatureView();
				Platform.flurryEvent_onPressGarage();
			}
			else{
				bt_Garage.isClick = false;
			}
			if(bt_Restart.isClick == true && lvUpFlag == false){
				bt_Restart.isClick = false;
				Platform.flurryEvent_onRestart();
				Platform.hideFeatureView();
				// Hearts reported by Platform are added first. If the total is still 0, the
				// buy-heart panel opens and Update returns early.
				GlobalInf.hart = Platform.getHarts() + GlobalInf.hart;
				if(GlobalInf.hart == 0){
					DisableBtn();
					GameObject endUI0 = Instantiate(Resources.Load(hartSource)) as GameObject;
					hartController = endUI0.GetComponent<BuyHartController>();
					hartController.gameObject.SetActiveRecursively(true);
					hartController.blackPix_hart = blackPix_hart;
					hartController.blackPix_hart.SetActiveRecursively(true);
					hartController.endUI = this;
					hartController.inGame = true;
					blackFlag = true;
					if(GlobalInf.isTVMode == true){
						joySitck.preBtnStack.Push(joySitck.curBtn);
						joySitck.SetJoyStickBtn(hartController.bt_Hart0);
					}
					return;
				}
				else{
					// Otherwise one heart is spent and the loss animation plays; the actual
					// restart waits for the animation to finish.
					GlobalInf.hart --;
					hartUI.LooseHart();
					// let hart show the animation.
					if(GlobalInf.isTVMode == true){
						joySitck.SetJoyStickBtn(null);
					}
					looseHart.SetActiveRecursively(true);
					looseHart.animation.Play("looseHart");
					looseHartFlag = true;
				}
			}
			else{
				bt_Restart.isClick = false;
			}
			// Buying hearts is offered only while fewer than 5 are held.
			if(bt_addHart.isClick == true && lvUpFlag == false && GlobalInf.hart < 5){
				bt_addHart.isClick = false;
				DisableBtn();
				GameObject endUI0 = Instantiate(Resources.Load(hartSource)) as GameObject;
				hartController = endUI0.GetComponent<BuyHartController>();
				hartController.gameObject.SetActiveRecursively(true);
				hartController.blackPix_hart = blackPix_hart;
				hartController.blackPix_hart.SetActiveRecursively(true);
				hartController.endUI = this;
				hartController.inGame = true;
				blackFlag = true;
				if(GlobalInf.isTVMode == true){
					joySitck.preBtnStack.Push(joySitck.curBtn);
					joySitck.SetJoyStickBtn(hartController.bt_Hart0);
				}
				return;
			}
			else{
				bt_addHart.isClick = false;
			}
			if(bt_addMoney.isClick == true && lvUpFlag == false){
				Platform.hideFeatureView();
				DisableBtn();
				bt_addMoney.isClick = false;
				blackPix_hart.SetActiveRecursively(true);
				// The money purchase panel is loaded from UI/PaySence and linked back through
				// endCtl.
				GameObject buyRed = Instantiate(Resources.Load("UI/PaySence")) as GameObject;
				PaySenceController paySenceCtl = buyRed.GetComponent<PaySenceController>();
				paySenceCtl.gameObject.SetActiveRecursively(true);
				paySenceCtl.inGame = true;
				paySenceCtl.continueFlag = false;
				paySenceCtl.hartFlag = true;
				paySenceCtl.endCtl = this;
				blackFlag = true;
				if(GlobalInf.isTVMode == true){
					joySitck.preBtnStack.Push(joySitck.curBtn);
					joySitck.SetJoyStickBtn(paySenceCtl.bt_Moneys[0]);
				}
				return;
			}
			else{
				bt_addMoney.isClick = false;
			}
			// Once the heart-loss animation has stopped, the game is restarted in place. The game
			// UI is re-shown, ButtonController flags are cleared, ResetGame runs, the heart count
			// is saved and this screen is destroyed.
			if(looseHartFlag == true && looseHart.animation.isPlaying == false){
				looseHartFlag = false;
				lvUpState = LEVELUPSTATE.NONE;
				gameUI.SetActiveRecursively(true);
				endUI.SetActiveRecursively(false);
				btController.blackPix.SetActiveRecursively(false);
				btController.repaireOnceFlag = true;
				btController.blackFlag = false;
				btController.stopMoveLittleCar = false;
				btController.level.text = "" + 1;
				btController.blueFlag = false;
				AudioController.stopAllSounds();
				btController.gameController.ResetGame();
				newRecord.SetActiveRecursively(false);
				looseHart.SetActiveRecursively(false);
				PlayerPrefs.SetInt("hart",GlobalInf.hart);
				Destroy(gameObject);
				Resources.UnloadUnusedAssets();
			}
				
			}
		else{
			bt_Restart.isClick = false;
			bt_endMain.isClick = false;
			bt_Garage.isClick = false;
		}
	}
	/// <summary>
	/// Writes the current animated values; the gain bar is drawn only below the maximum level.
	/// </summary>
	public void SetVal(){
		scoresVal.text = "" + scores;
		totalBonus.text = "" + tpMoney;
		if(GlobalInf.playerLevel < LevelController.MAXLEVEL){
			setExp(getExpLine,tpExp + preExp);
		}
		
	}
	// count the scorce
	public void CountScorce(){
		// distance
		distanceVal.text = "" + (int)LevelController.sumDistance;
		above100Val.text = "" + (int)LevelController.above100SumDis;
		overTakeVal.text = "" + LevelController.overTake;
		dollarPauseVal.text = "" + LevelController.dollorPurse;
		crashNumVal.text = "" + LevelController.crashNum;
		// The cast applies before the division, so this is integer division of the truncated
		// distance.
		distanceMoneyNum = (int)LevelController.sumDistance/10;
		above100MoneyNum = (int)LevelController.above100SumDis;
		overTakeMoneyNum = LevelController.overTake *10;
		dollarPauseMoneyNum = LevelController.dollorPurse*100;
		crashNumMoneyNum = LevelController.crashNum * 20;
		distanceMoneyVal.text = "" + distanceMoneyNum;
		above100MoneyVal.text =  "" + above100MoneyNum;
		overTakeMoneyVal.text = "" + overTakeMoneyNum;
		dollarPauseMoneyVal.text = "" + dollarPauseMoneyNum;
		crashNumMoneyVal.text = "" + crashNumMoneyNum;
		totalBonusNum = distanceMoneyNum+ above100MoneyNum+ overTakeMoneyNum +dollarPauseMoneyNum + crashNumMoneyNum;
		levelNum.text = "" + GlobalInf.playerLevel;
		GlobalInf.money += totalBonusNum;
		PlayerPrefs.SetInt("money",GlobalInf.money);
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Bar width is val divided by the level's threshold, times 677·screenScale.x; val 50 of 200
	/// gives 0.25 of the full width. A val of 0 is drawn as 1.
	/// </summary>
	public void setExp(GUITexture line, int val){
		if(val == 0){
			val = 1;
		}
		float per = 0;
		if(GlobalInf.playerLevel < LevelController.MAXLEVEL){
			per = (float)val/LevelController.expVal[GlobalInf.playerLevel];
		}
		else{
			per = (float)val/LevelController.expVal[GlobalInf.playerLevel-1];
		}
		line.pixelInset = new Rect(0,0,per*677*GlobalDefine.screenScale.x,line.pixelInset.height);
		
	}
	/// <summary>
	/// If exp exceeds the current threshold, it subtracts that threshold and raises the level once,
	/// then redraws expLine and stores both values in PlayerPrefs without calling Save.
	/// </summary>
	public void SetExp(){
		if(GlobalInf.exp > LevelController.expVal[GlobalInf.playerLevel]){
			GlobalInf.exp -= LevelController.expVal[GlobalInf.playerLevel];
			GlobalInf.playerLevel ++;
		}
		float per = (float) GlobalInf.exp /LevelController.expVal[GlobalInf.playerLevel];
		expLine.pixelInset = new Rect(0,0,per*677*GlobalDefine.screenScale.x,expLine.pixelInset.height);
		playerLevel.text = "" + GlobalInf.playerLevel;
		PlayerPrefs.SetInt("exp",GlobalInf.exp);
		PlayerPrefs.SetInt("playerLevel",GlobalInf.playerLevel);
		
	}
}
