// Stand-in for the game's Android activity (the Java side Platform.cs calls through UnityPlayer.currentActivity).
// Ads, rating, more games, fake loading and flurry events do nothing; billing answers unpaid (starts nothing,
// never calls back onPurcaseSuccess). Hearts refill, daily bonus, sale and limited-offer timers work on Clock,
// kept in PlayerPrefs under "activity_*" keys.
using System;
using UnityEngine;

namespace AndroidStandIn
{
	public class UnityPlayerActivity
	{
		public static readonly UnityPlayerActivity instance = new UnityPlayerActivity();
		public static Func<DateTime> Clock = () => DateTime.UtcNow;

		const int HART_TIME = 600;
		const int MAX_HART = 5;
		const int OFFER_TIME = 172800;

		int newHarts;

		static int Now() { return (int)(Clock() - new DateTime(2000, 1, 1)).TotalSeconds; }
		static int Today() { return (int)(Clock().ToLocalTime().Date - new DateTime(2000, 1, 1)).TotalDays; }

		static void Set(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
			PlayerPrefs.Save();
		}

		public bool isUnityAndroidConnectSuccess() { return true; }
		public float internalGetLeftTime() { return 0; }
		public void internalHideFakeLoading() {}
		public void internalShowFullScreenSmall() {}
		public void internalShowFullScreenExitSmall() {}
		public void internalHideFullScreenSmall() {}
		public bool internalIsFullScreenSmallShowing() { return false; }
		public bool internalIsFulScreenSmallReady() { return false; }
		public void internalShowFeatureView(int type) {}
		public void internalHideFeatureView() {}
		public void internalMoreGames() {}
		public void internalDirectToMarket() {}
		public void internalQuitGame() {}

		public void creatBilling() {}
		public void callBilling(int id) {}
		public void internalSetAdFreeTrue() { Set("activity_adFree", 1); }
		public bool internalGetAdFree() { return PlayerPrefs.GetInt("activity_adFree", 0) == 1; }

		// Hearts: the game keeps its count in "hart" (default 5). While it is below 5 a heart comes every
		// HART_TIME seconds from "activity_hartTime"; CountHarts adds them to "hart" and GetHarts hands them out once.
		public void CountHarts()
		{
			int hart = PlayerPrefs.GetInt("hart", MAX_HART);
			int start = PlayerPrefs.GetInt("activity_hartTime", -1);
			int old = start;
			if (hart >= MAX_HART)
				start = -1;
			else if (start < 0)
				start = Now();
			else {
				int n = Math.Min((Now() - start) / HART_TIME, MAX_HART - hart);
				if (n > 0) {
					newHarts += n;
					start = hart + n < MAX_HART ? start + n * HART_TIME : -1;
					PlayerPrefs.SetInt("hart", hart + n);
				}
			}
			if (start != old)
				Set("activity_hartTime", start);
		}

		public int GetHarts()
		{
			int n = newHarts;
			newHarts = 0;
			return n;
		}

		// Seconds since the running period began: the game shows 600 minus this as the countdown.
		public int GetRemainHartTime()
		{
			int start = PlayerPrefs.GetInt("activity_hartTime", -1);
			return start < 0 ? 0 : Now() - start;
		}

		// Daily bonus: due once a calendar day; the count is the days in a row it was already taken before today.
		int BonusCount()
		{
			int last = PlayerPrefs.GetInt("activity_bonusDay", int.MinValue);
			int count = PlayerPrefs.GetInt("activity_bonusCount", 0);
			if (last == Today())
				return count;
			return last == Today() - 1 ? count + 1 : 0;
		}

		public bool internalCanShowBonus() { return PlayerPrefs.GetInt("activity_bonusDay", int.MinValue) != Today(); }

		public bool CanShowBonus()
		{
			if (!internalCanShowBonus())
				return false;
			PlayerPrefs.SetInt("activity_bonusCount", BonusCount());
			Set("activity_bonusDay", Today());
			return true;
		}

		public int getDailyBonusCount() { return BonusCount(); }
		public int internalGetDailyBonusDay() { return BonusCount() + 1; }

		// Sale and limited offer: OFFER_TIME seconds from their start; -1 when not running.
		static int Remain(string key)
		{
			int end = PlayerPrefs.GetInt(key, -1);
			return end <= Now() ? -1 : end - Now();
		}

		public void StartSale() { Set("activity_saleEnd", Now() + OFFER_TIME); }
		public int getRemainSaleTime() { return Remain("activity_saleEnd"); }
		public void SaveRemainTime(int remain) { Set("activity_saleEnd", remain > 0 ? Now() + remain : -1); }

		public void internalSaveTimeLimitedOffer(int isCompleteCurrent) { Set("activity_limitedEnd", isCompleteCurrent == 1 ? -1 : Now() + OFFER_TIME); }
		public int internalGetRemainLimitedTime() { return Remain("activity_limitedEnd"); }

		public void flurryEvent_onBuyCar(int index) {}
		public void flurryEvent_onPlayPress() {}
		public void flurryEvent_onStartGame(int index) {}
		public void flurryEvent_onSightStyle(int index) {}
		public void flurryEvent_onUpgradePress() {}
		public void flurryEvent_onHandlingBuy(int index, int uId) {}
		public void flurryEvent_onColorBuy(int index, int cId) {}
		public void flurryEvent_onWheelBuy(int index, int cId) {}
		public void flurryEvent_onUnlockLevel(int index) {}
		public void flurryEvent_onPlayOneWay(int index) {}
		public void flurryEvent_onPlayTwoWay(int index) {}
		public void flurryEvent_onContinue() {}
		public void flurryEvent_onRestart() {}
		public void flurryEvent_onPressMap() {}
		public void flurryEvent_onPressGarage() {}
		public void flurryEvent_onUseTruck() {}
		public void flurryEvent_onPassLV(int index) {}
		public void flurryEvent_onBuyMoney(int index) {}
	}
}
