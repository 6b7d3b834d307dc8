/*
 * Static state shared across scenes: the chosen car, mode, money, hart, level progress, scores,
 * settings and links to live scene objects. StoreDate and BuyHartController read and write it, and
 * PauseGame is its only method.
 */
using UnityEngine;

public class GlobalInf : MonoBehaviour {
	
	public static bool startAdd = false;
	public static int playCount = 0;
	public static bool onFullScreenSmallClosed = false;
	//存储场景类型
	public static SENCE_STYLE sence_Style;
	//游戏模式
	public static GAMEMODE game_Mode;
	//玩家选择的车
	public static int carIndex;
	public static int wheelIndex;
	public static int colorIndex;
	public static Color mainColor;
	public static Color refectColor;
	
	public static bool isReturnBack;
	//回到车库
	public static bool returnToGarage;
	//回到地图
	public static bool returnToMap;
	//修理
	public static bool repaireFlag;
	//载入本地存档
	public static bool loadFlag;
	//到下一个场景
	public static int nextSence;
	//玩家经验
	public static int exp;
	//爱心
	public static int hart;
	//金币
	public static int money;
	
	//是否碰撞
	public static bool isCrash;
	//解锁到
	public static int unLockLevel;
	/// <summary>
	/// Fixed at five entries; StoreDate reads LEVELNUM entries into it, so LEVELNUM must not exceed
	/// 5.
	/// </summary>
	public static int[] unLockedLevel = new int[5];
	//等级
	public static int playerLevel;
	//控制方式
	public static int controlStyle;
	//音效开关
	public static int soundFlag;
	//音乐开关
	public static int musicFlag;
	//音效大小
	public static int soundVal;
	//音乐大小
	public static int musicVal;
	
	//最高分
	public static int[] highestScore;
	public static int[] highestScore2;
	public static int[] highestDistance;
	public static int[] highestDistance2;
	//关卡总数
	public static int LEVELNUM;
	//选择的关卡
	public static int choosedLevel;
	//买钱
	public static bool buyMoneyFlag;
	//速度
	public static float speedVal;
	//换挡
	public static float shiftVal;
	//刹车
	public static float brakeVal;
	//加速
	public static float accSpeed;
	
	
	//游戏照相机
	public static GameObject gameCam;
	//选择车辆相机机位
	public static Transform chooseCarCam;
	public static ManageRoad manageRoad;
	public static FollowTheRoad flRoad;
	public static CtrlPlayerCar playerCar;
	public static bool firstOpen;
	
	public static bool saleFlag;
	public static bool popSale = false;
	public static GameUIAnimi guiAnimi;
	
	/// <summary>
	/// Defaults to true; when it is set, close handlers also accept joystick button 1 and joystick
	/// focus moves between popups.
	/// </summary>
	public static bool isTVMode = true;
	public static bool payDone = false;

	public static ButtonController btCtl;
	/// <summary>
	/// Pauses by raising the pause button's click flag, and only when a ButtonController is
	/// registered and its object is active.
	/// </summary>
	public static void PauseGame()
	{
		if (GlobalInf.btCtl!=null)
		{
			if (GlobalInf.btCtl.gameObject.active)
			{
				GlobalInf.btCtl.bt_Pause.isClick = true;
			}
		}
	}

}
