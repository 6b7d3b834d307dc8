/*
 * Saves GlobalInf progress and per-car data to PlayerPrefs as pipe-separated integer strings and
 * parses them back. The level, score and distance arrays store one entry per level. Each car uses
 * three keys suffixed with its index in the car list: six stat fields, plus lists of unlocked
 * colors and wheels that end in a "#" marker. Only SetUnLockLevel calls PlayerPrefs.Save; the
 * other setters do not.
 */
using UnityEngine;
using System;
using System.Text;

public class StoreDate : MonoBehaviour {

		public static void SetUnLockLevel()
		{
			string strTmp = "";
			strTmp += GlobalInf.unLockedLevel[0];
			// Joins all five slots, for example 1|2|0|0|0, regardless of LEVELNUM.
			for (int i = 1; i < GlobalInf.unLockedLevel.Length; ++i)
			{
				strTmp += "|" + GlobalInf.unLockedLevel[i];
			}
			PlayerPrefs.SetString("unLockedLevel", strTmp);
			PlayerPrefs.Save();
		}
		
		public static void GetUnLockLevel()
		{
			// With nothing stored, slot 0 gets 1 and the rest 0; reading fails when the string
			// holds fewer than LEVELNUM entries.
			string strTmp = PlayerPrefs.GetString("unLockedLevel", "1|0|0|0|0");
			string[] strArr = strTmp.Split('|');
			for (int i = 0; i < GlobalInf.LEVELNUM; ++i)
			{
				GlobalInf.unLockedLevel[i] = System.Int32.Parse(strArr[i]);
			}
		}
		
		public static void SetHighestScore()
		{
			string strTmp = "";
			strTmp += GlobalInf.highestScore[0];
			// Starts at 1 because slot 0 was written without a separator, so the result is a|b|c
			// with no leading or trailing pipe.
			for (int i = 1; i < GlobalInf.LEVELNUM; ++i)
			{
				strTmp += "|" + GlobalInf.highestScore[i];
			}
			PlayerPrefs.SetString("highestScore", strTmp);
			
		}
		
		public static void SetHighestScore2()
		{
			string strTmp = "";
			strTmp += GlobalInf.highestScore2[0];
			for (int i = 1; i < GlobalInf.LEVELNUM; ++i)
			{
				strTmp += "|" + GlobalInf.highestScore2[i];
			}
			PlayerPrefs.SetString("highestScore2", strTmp);
		}
		
		public static void GetHighestScore()
		{
			// The default supplies five zeros; the loop needs at least LEVELNUM entries.
			string strTmp = PlayerPrefs.GetString("highestScore", "0|0|0|0|0");
			string[] strArr = strTmp.Split('|');
			for (int i = 0; i < GlobalInf.LEVELNUM; ++i)
			{
				GlobalInf.highestScore[i] = System.Int32.Parse(strArr[i]);
			}
		}
		
		public static void GetHighestScore2()
		{
			string strTmp = PlayerPrefs.GetString("highestScore2", "0|0|0|0|0");
			string[] strArr = strTmp.Split('|');
			for (int i = 0; i < GlobalInf.LEVELNUM; ++i)
			{
				GlobalInf.highestScore2[i] = System.Int32.Parse(strArr[i]);
			}
		}
		
		public static void SetHighestDistance()
		{
			string strTmp = "";
			strTmp += GlobalInf.highestDistance[0];
			for (int i = 1; i < GlobalInf.LEVELNUM; ++i)
			{
				strTmp += "|" + GlobalInf.highestDistance[i];
			}
			PlayerPrefs.SetString("highestDistance", strTmp);
		}
		
		public static void SetHighestDistance2()
		{
			string strTmp = "";
			strTmp += GlobalInf.highestDistance2[0];
			for (int i = 1; i < GlobalInf.LEVELNUM; ++i)
			{
				strTmp += "|" + GlobalInf.highestDistance2[i];
			}
			PlayerPrefs.SetString("highestDistance2", strTmp);
		}
		
		public static void GetHighestDistance()
		{
			string strTmp = PlayerPrefs.GetString("highestDistance", "0|0|0|0|0");
			string[] strArr = strTmp.Split('|');
			for (int i = 0; i < GlobalInf.LEVELNUM; ++i)
			{
				GlobalInf.highestDistance[i] = System.Int32.Parse(strArr[i]);
			}
		}
		public static void GetHighestDistance2()
		{
			string strTmp = PlayerPrefs.GetString("highestDistance2", "0|0|0|0|0");
			string[] strArr = strTmp.Split('|');
			for (int i = 0; i < GlobalInf.LEVELNUM; ++i)
			{
				GlobalInf.highestDistance2[i] = System.Int32.Parse(strArr[i]);
			}
		}
		
		//玩家车辆信息格式
		//皮肤|轮毂|速度|换挡|减速|解锁;
		public static void SetPlayerCarInfo(PlayerCarInfo plInfo, int num)
		{
			string strTmp = "";
			// Field order matters: GetPlayerCarInfo and SetCarUnlock read these six fields by
			// position, with unLock at index 5.
			strTmp += plInfo.colorIndex + "|"
					+ plInfo.wheelIndex + "|"
					+ plInfo.speedLevel + "|"
					+ plInfo.shiftLevel + "|"
					+ plInfo.brakeLevel + "|"
					+ plInfo.unLock;
			
			PlayerPrefs.SetString("playerCarInfo_" + num, strTmp);
			
			//--------------
			
			strTmp = "" + plInfo.unLockColor[0];
			// Expects unLockColor to have at least one entry; the trailing "|#" is the end marker
			// the reader stops at.
			for (int i = 1; i < plInfo.unLockColor.Count; ++i)
			{
				strTmp += "|" + plInfo.unLockColor[i];
			}
			strTmp += "|#";
			PlayerPrefs.SetString("playerCarInfo_color_" + num, strTmp);
			
			//--------------
			
			strTmp = "" + plInfo.unLockWheel[0];
			for (int i = 1; i < plInfo.unLockWheel.Count; ++i)
			{
				strTmp += "|" + plInfo.unLockWheel[i];
			}
			strTmp += "|#";
			PlayerPrefs.SetString("playerCarInfo_wheel_" + num, strTmp);
		}
		
		public static void SetPlayerCarInfoList(PlayerCarList plList)
		{
			// A car's index in the list becomes its key suffix, so reordering carList changes
			// which saved data each car gets.
			for (int i = 0; i < plList.carList.Count; ++i)
			{
				SetPlayerCarInfo(plList.carList[i], i);
			}
		}
		
		//车辆信息格式
		//皮肤|轮毂|速度|换挡|减速|解锁;
		public static void GetPlayerCarInfo(PlayerCarInfo plInfo, int num)
		{
			string strTmp = PlayerPrefs.GetString("playerCarInfo_"+ num);
			if (strTmp.Equals(""))
			{
				strTmp = "0|0|0|0|0|0";
			}
			// The extra "|0" makes a sixth field exist even when the stored string has only five,
			// so "2|1|0|0|0" reads unLock as 0.
			strTmp += "|0";
			string[] strArr = strTmp.Split('|');
			
			plInfo.colorIndex = Convert.ToInt32(strArr[0]);
			plInfo.wheelIndex = Convert.ToInt32(strArr[1]);
			plInfo.speedLevel = Convert.ToInt32(strArr[2]);
			plInfo.shiftLevel = Convert.ToInt32(strArr[3]);
			plInfo.brakeLevel = Convert.ToInt32(strArr[4]);
			plInfo.unLock = Convert.ToInt32(strArr[5]);
			
			if (plInfo.unLock == 0)
			{
				// Locked cars always show their default color, whatever index was saved.
				plInfo.colorIndex = plInfo.defaultColor;
			}
			
			// Each saved level indexes the car's speed, shift and braking tables, so it must lie
			// within those tables.
			plInfo.speedVal = plInfo.speed[plInfo.speedLevel];
			plInfo.shiftVal = plInfo.shift[plInfo.shiftLevel];
			plInfo.brakeVal = plInfo.braking[plInfo.brakeLevel];
			
			
			//--------------
			strTmp = PlayerPrefs.GetString("playerCarInfo_color_" + num, plInfo.defaultColor + "|#");
			string[] strList;
			strList = strTmp.Split('|');
			// Reads up to the "#" marker and adds only values not already present; existing
			// entries stay, so loading merges rather than replaces.
			for (int i = 0; !strList[i].Equals("#"); ++i)
			{
				int k = int.Parse(strList[i]);
				if (!plInfo.unLockColor.Contains(k))
				{
					plInfo.unLockColor.Add(k);
				}
			}
			
			//--------------
			strTmp = PlayerPrefs.GetString("playerCarInfo_wheel_" + num, "0|#");
			// With no saved data, only wheel 0 is listed.
			string[] strList2;
			strList2 = strTmp.Split('|');
			for (int i = 0; !strList2[i].Equals("#"); ++i)
			{
				int k = int.Parse(strList2[i]);
				if (!plInfo.unLockWheel.Contains(k))
				{
					plInfo.unLockWheel.Add(k);
				}
			}
			
		}
		
		public static bool IsCarUnlock(int num)
		{
			string strTmp = PlayerPrefs.GetString("playerCarInfo_"+ num);
			if (strTmp.Equals(""))
			{
				strTmp = "0|0|0|0|0|0";
			}
			strTmp += "|0";
			string[] strArr = strTmp.Split('|');
			
			// Same parsing as GetPlayerCarInfo; only the sixth field is used.
			int unLock = Convert.ToInt32(strArr[5]);
			if (unLock == 0)
			{
				return false;
			}
			return true;
		}
		
		public static void SetCarUnlock(int num, int cNum)
		{
			string strTmp = PlayerPrefs.GetString("playerCarInfo_"+ num);
			if (strTmp.Equals(""))
			{
				strTmp = "0|0|0|0|0|0";
			}
			strTmp += "|0";
			string[] strArr = strTmp.Split('|');
		
			// Rewrites the record with color set to cNum and unlock set to 1, keeping the four
			// middle fields; the padding "|0" is not stored.
			strTmp = "" + cNum + "|"
					+ strArr[1] + "|"
					+ strArr[2] + "|"
					+ strArr[3] + "|"
					+ strArr[4] + "|"
					+ 1;
			PlayerPrefs.SetString("playerCarInfo_"+ num, strTmp);
		}
		
		public static void GetPlayerCarInfoList(PlayerCarList plList)
		{
			for (int i = 0; i < plList.carList.Count; ++i)
			{
				GetPlayerCarInfo(plList.carList[i], i);
			}
		}
	
}
