/*
 * Bridges the game to the Android activity through static calls. init fetches the current activity
 * once; each wrapper then forwards to a Java method when the activity is present, or returns a
 * fixed fallback when it is null, as in debug builds or after a failed connection check. It also
 * keeps an offer countdown and a sale countdown on Time.realtimeSinceStartup. One persistent
 * instance receives callbacks such as purchase results, which credit coins from the parallel
 * product tables.
 */
using UnityEngine;

public class Platform : MonoBehaviour
{
	private const float FAKE_LOADING_TIME = 5f;
	private const int LIMITED_TIME_OFFER_TIME = 172800;
	
	public static int remainSaleTime = -1;
	public static AndroidJavaClass jc;
	public static AndroidJavaObject currentActivity;
	
	public static float lanuchWaitTime = 0;
	public static bool hasWaitFakeLoadingOver = false;
	public static bool hasShowDailyBonus = false;
	
	private static int remainLimitedTime;
	private static float remainLimitedStartTime;
	private static float limitedStartTime;
	
	public static float remainSaleTimeBegin;

	public static ExitGameController exitGame;
	public static bool hasMainMenuShowFullScreen = false;
	
	private static bool isInit = false;
	
	private static Platform instance;
	
	public static void init()
	{
		// init runs only once; later calls return at once.
		if(isInit)
			return;
			
		isInit = true;
		
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		if(Debug.isDebugBuild)
			currentActivity = null;
		
		// An activity that reports no successful connection is dropped, so every later call takes
		// its fallback path.
		if(currentActivity != null && !currentActivity.Call<bool>("isUnityAndroidConnectSuccess")) {
			currentActivity = null;
		}
		
		// internalGetLeftTime is divided by 1000 and subtracted from FAKE_LOADING_TIME. A value of
		// 3200 gives 1.8, and 6000 gives -1, which the floor below raises to 0.1.
		if(currentActivity != null)
			lanuchWaitTime = FAKE_LOADING_TIME - currentActivity.Call<float>("internalGetLeftTime") / 1000f;
		else
			lanuchWaitTime = 0;
		
		if(lanuchWaitTime < 0.1f)
			lanuchWaitTime = 0.1f;
		
		limitedStartTime = Time.realtimeSinceStartup;
		// Seeds the offer countdown from the activity, or from 5 without one, and starts its clock
		// now.
		remainLimitedTime = internaleGetRemainLimitedTime();
		remainLimitedStartTime = remainLimitedTime;
		
		getRemainSaleTimeFromEx();
		
		createBilling();
		// CheckPlayingPlatform returns true, so init sets isTVMode.
		GlobalInf.isTVMode = CheckPlayingPlatform();
	}
	
	public static void disableFakeLoading()
	{
		if(currentActivity != null)
			currentActivity.Call("internalHideFakeLoading");
	}

	/// <summary>
	/// GOODS_ID, GOODS_PRICE and COINS_ADD are parallel arrays indexed by product number; for
	/// example, index 2 is product_3, priced 9.99 and crediting 30000 coins. GOODS_COUNT matches
	/// their length of six.
	/// </summary>
	public static string[] GOODS_ID = 	{"product_1","product_2", "product_3", "product_4", "product_5", "product_6"};
	public static float[] GOODS_PRICE = {		1.99f,		4.99f,	9.99f,	19.99f, 49.99f, 99.99f 	};
	public static int[] COINS_ADD = 	{5000, 13000, 30000 ,65000, 170000, 350000};
	public const int GOODS_COUNT = 6;

	public static void showFullScreenSmall()
	{
		if(currentActivity != null)
			currentActivity.Call("internalShowFullScreenSmall");
	}
	
	public static void showFullScreenSmallExit(){
		if(currentActivity != null){
			currentActivity.Call("internalShowFullScreenExitSmall");
		}
	}	
	
	public static void hideFullScreenSmall()
	{
		if(currentActivity != null)
			currentActivity.Call("internalHideFullScreenSmall");
	}
	
	public static bool isFullScreenSmallShowing()
	{
		if(currentActivity != null)
			return currentActivity.Call<bool>("internalIsFullScreenSmallShowing");

		return false;
	}

	public static bool willShowFullScreenSamll()
	{
		// False whenever there is no activity, since both calls then fall back.
		return isFullScreenSmallReady() && !getAdFree();
	}
	
	public static bool isFullScreenSmallReady()
	{
		if(currentActivity != null)
			return currentActivity.Call<bool>("internalIsFulScreenSmallReady");
		
		return false;
	}
	
	public static void showFeatureView(FeatureViewPosType type)
	{
		if(currentActivity != null)
			currentActivity.Call("internalShowFeatureView", (int)type);
	}
	
	public static void hideFeatureView()
	{
		if(currentActivity != null)
			currentActivity.Call("internalHideFeatureView");
	}
	
	public static void showMoreGames()
	{
		if(currentActivity != null)
			currentActivity.Call("internalMoreGames");
	}
	
	public static void rating()
	{
		if(currentActivity != null)
			currentActivity.Call("internalDirectToMarket");
	}
	
	public static void setAdFree()
	{
		if(currentActivity != null) {
			currentActivity.Call("internalSetAdFreeTrue");
		}
		hideFeatureView();
		hideFullScreenSmall();
	}
	
	public static bool getAdFree()
	{
		return currentActivity != null && currentActivity.Call<bool>("internalGetAdFree");
	}
	
	
	/// <summary>
	/// -1 signals no activity, and saveCoins likewise returns false.
	/// </summary>
	public static int readCoins()
	{
		if(currentActivity != null)
			return currentActivity.Call<int>("internalGetGoldAmounts");

		return -1;
	}
	
	public static bool saveCoins(int coins)
	{
		if(currentActivity != null){
			currentActivity.Call("internalSaveGoldAmounts", coins);
			return true;
		}
		return false;
	}

	public static void quitGame()
	{
		if(currentActivity != null)
			currentActivity.Call("internalQuitGame");
	}

	public static bool canShowDailyBonus()
	{
		// Without an activity, the bonus is always allowed.
		return currentActivity == null || currentActivity.Call<bool>("internalCanShowBonus");
	}
	
	public static bool CheckDailyBonus()
	{
		return currentActivity == null || currentActivity.Call<bool>("CanShowBonus");
	}
	
	public static int getDailyBonusCount()
	{
		if(currentActivity != null)
			return currentActivity.Call<int>("getDailyBonusCount");

		return 0;
	}
	
	public static int getHarts()
	{
		if(currentActivity != null){
			// CountHarts runs before GetHarts is read.
			currentActivity.Call("CountHarts");
			return currentActivity.Call<int>("GetHarts");
		}
		return 0;
	}
	
	public static int getRemainHartTime()
	{
		if(currentActivity != null)
			return currentActivity.Call<int>("GetRemainHartTime");

		return 0;
	}
	
	public static int getDailyBonusDay()
	{
		if(currentActivity != null)
			return currentActivity.Call<int>("internalGetDailyBonusDay");
		return 1;
	}
	
	private static void internalSaveTimeLimitedOffer(bool isCompleteCurrent)
	{
		if(currentActivity != null)
			currentActivity.Call("internalSaveTimeLimitedOffer" , isCompleteCurrent ? 1 : 0);
		
		Debug.Log("save LTD");
	}
	
	private static int internaleGetRemainLimitedTime()
	{
		if(currentActivity != null)
			return currentActivity.Call<int>("internalGetRemainLimitedTime");

		return 5;
	}
	
	public static void startTimeLimitedOffer()
	{
		internalSaveTimeLimitedOffer(false);
		// Restarts the offer at LIMITED_TIME_OFFER_TIME and resets its clock, after first saving
		// the offer as not completed.
		remainLimitedTime = LIMITED_TIME_OFFER_TIME;
		remainLimitedStartTime = remainLimitedTime;
		limitedStartTime = Time.realtimeSinceStartup;
	}
	
	public static void FirstStartSale()
	{
		if(currentActivity != null)
			currentActivity.Call("StartSale");
		
		// getRemainSaleTime measures this sale from limitedStartTime, which this method leaves
		// unchanged.
		remainSaleTime = LIMITED_TIME_OFFER_TIME;
		remainSaleTimeBegin = remainSaleTime;
	}
	
	public static void getRemainSaleTimeFromEx()
	{
		if(currentActivity != null){
			remainSaleTime = currentActivity.Call<int>("getRemainSaleTime");
			remainSaleTimeBegin = remainSaleTime;
		}
	}
	
	public static bool CheckPlayingPlatform()
	{
		return true;
	}
	
	public static int getRemainSaleTime()
	{
		// Once remainSaleTime is zero or below, -1 is returned without recomputing.
		if(remainSaleTime <= 0)
			return -1;
		
		// The remaining time is the start value minus the seconds since limitedStartTime, so 100
		// with 30 s elapsed gives 70. The field is updated even when isTVMode then makes the
		// result -1.
		remainSaleTime = (int)(remainSaleTimeBegin - (Time.realtimeSinceStartup - limitedStartTime));
		if(GlobalInf.isTVMode)
			return -1;

		return remainSaleTime;
	}
	
	public static void SaveRemainSaleTime()
	{
		// An expired sale is saved as -1; otherwise the countdown is refreshed before saving.
		if(remainSaleTime <= 0)
			remainSaleTime = -1;
		
		getRemainSaleTime();
		if(currentActivity != null)
			currentActivity.Call("SaveRemainTime", new object[]{remainSaleTime});
	}

	public static int getRemainLimitedTime()
	{
		if(remainLimitedTime <= 0)
			return -1;
		
		// Uses the same countdown pattern, so 500 with 120 s elapsed leaves 380; at zero or below
		// it keeps returning -1.
		remainLimitedTime = (int)(remainLimitedStartTime - (Time.realtimeSinceStartup - limitedStartTime));
		return remainLimitedTime;
	}
	
	public static void completeCurrentTimeLimitedOffer()
	{
		internalSaveTimeLimitedOffer(true);
		// -1 makes getRemainLimitedTime return -1 until startTimeLimitedOffer restarts the offer.
		remainLimitedTime = -1;
	}
	
	
	
	
	
	
	void Awake()
	{
		// Keeps the first instance across scene loads and destroys the GameObject of any later
		// one. The kept object is renamed Platform, after its type.
		if (instance != null) {
			Destroy(gameObject);
		}
		else{
			instance = this;
			gameObject.name = GetType().ToString();
			DontDestroyOnLoad(this);
		}
	}
	
	void OnDestroy() 
	{
		// Only the surviving instance clears the static, so a destroyed duplicate leaves it
		// intact.
		if (this == instance) instance = null;
	}	
	

	
	
	
	
	public void onAndroidCreate(string message)
	{
		Debug.Log("onAndroidCreate");
		
		// Acts only after the fake loading wait is over and init has created jc. The activity is
		// fetched again without repeating init's debug-build or connection checks.
		if(hasWaitFakeLoadingOver && jc != null) {
			currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			createBilling();
			
			disableFakeLoading();
		}
	}
	
	
	public static void createBilling()
	{
		if(currentActivity != null)
			currentActivity.Call("creatBilling");
	}
	
	public static bool callBilling(int id)
	{
		// Valid ids are 0 to GOODS_ID.Length - 1. true means the request reached the activity, not
		// that the purchase completed.
		if(id < 0 || id >= GOODS_ID.Length)
			{Debug.LogError("callBilling error: wrong id"); return false;}
		
		if(currentActivity != null) {
			currentActivity.Call("callBilling", id);
			Debug.Log("callBilling " + id);
			return true;
		}
		return false;
	}
	
	public void onPurcaseSuccess(string purchaseSku)
	{
		Debug.Log("unity: onPurcaseSuccess " + purchaseSku);
		
		// Matches the sku to its table index, and every product but index 0 also sets ad-free.
		// product_3 gives index 2, ad-free and 30000 coins, saved under the money key. An unknown
		// sku changes nothing and logs an error.
		for(int i = 0; i < GOODS_ID.Length; i++) {
			if(purchaseSku.Equals(GOODS_ID[i])) {
				if(i > 0) {
					setAdFree();
				}
				GlobalInf.money += COINS_ADD[i];
				PlayerPrefs.SetInt("money", GlobalInf.money);
				PlayerPrefs.Save();
				GlobalInf.payDone = true;
				flurryEvent_onBuyMoney(i);
				return;
			}
		}
		
		Debug.LogError("onPurcaseSuccess, but goods id return error");
	}
	
	public void onFullScreenSmallClosed()
	{
		if(exitGame != null){
			exitGame.CloseExitUI();
			Debug.LogError("onFullScreenSmallClosed, exitttttttttttttttttttttttt");
		}else{
			Debug.LogError("onFullScreenSmallClosed, not exitttt");
		}
		// The flag is set whether or not an exit controller is registered.
		GlobalInf.onFullScreenSmallClosed = true;
	}
	
	
	
	/// <summary>
	/// Each flurryEvent_ method forwards its arguments to the activity method of the same name, and
	/// does nothing without an activity.
	/// </summary>
	public static void flurryEvent_onBuyCar(int index)
	{
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onBuyCar", index);
	}
	
	public static void flurryEvent_onPlayPress(){
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onPlayPress");
	}
	
	public static void flurryEvent_onStartGame(int index)
	{
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onStartGame", index);
	}
	
	public static void flurryEvent_onSightStyle(int index)
	{
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onSightStyle", index);
	}
	
	public static void flurryEvent_onUpgradePress()
	{
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onUpgradePress");
	}
	
	public static void flurryEvent_onHandlingBuy(int index, int uId)
	{
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onHandlingBuy", index, uId);
	}
	
	public static void flurryEvent_onColorBuy(int index, int cId)
	{
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onColorBuy" , index, cId);
	}
	
	public static void flurryEvent_onWheelBuy(int index, int cId)
	{
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onWheelBuy", index , cId);
	}
	
	public static void flurryEvent_onUnlockLevel(int index)
	{
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onUnlockLevel" , index);
	}
	
	public static void flurryEvent_onPlayOneWay(int index)
	{
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onPlayOneWay" , index);
	}
	
	public static void flurryEvent_onPlayTwoWay(int index)
	{
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onPlayTwoWay", index);
	}
	
	public static void flurryEvent_onContinue()
	{
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onContinue");
	}
	
	public static void flurryEvent_onRestart()
	{
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onRestart");
	}
	
	public static void flurryEvent_onPressMap()
	{
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onPressMap");
	}
	
	public static void flurryEvent_onPressGarage()
	{
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onPressGarage");
	}
	
	public static void flurryEvent_onUseTruck()
	{
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onUseTruck");
	}
	
	public static void flurryEvent_onPassLV(int index)
	{
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onPassLV", index);
	}
	
	public static void flurryEvent_onBuyMoney(int index)
	{
		if(currentActivity != null)
			currentActivity.Call("flurryEvent_onBuyMoney", index);
	}
}
