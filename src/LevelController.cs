/*
 * Holds the difficulty tables in static fields that Start fills, and other code reads these tables
 * by difficulty stage. carNumRate and carType have five rows, and each row's probabilities sum to
 * 1. For example, carNumRate2 gives 0.30+0.40+0.25+0.05. levelDistance has seven distance
 * thresholds. carDistance rows are min/max gap pairs, and carSpeed holds min/max speeds in m/s.
 * The tables are null until Start runs, and they are rebuilt whenever Start runs again.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Level Setting controller.
/// </summary>
public class LevelController : MonoBehaviour {
	/**
	 * 这类用来管理游戏的难度，
	 * 游戏难度会根据玩家行驶的距离分为不同阶段，
	 * 每一个阶段车辆分布密度、车辆之间的距离、变换车道的频率、车辆类型都不一样
	 * */
	public static float []levelDistance;
	public static float []roadRate;
	/// <summary>
	/// Row order is stage order, so carNumRate[2] is carNumRate2.
	/// </summary>
	public static List<float[]> carNumRate;//车辆个数
	private static float[] carNumRate0;
	private static float[] carNumRate1;
	private static float[] carNumRate2;
	private static float[] carNumRate3;
	private static float[] carNumRate4;
	public static List<float[]> carDistance;
	private float[] carDistance0;
	private float[] carDistance1;
	private float[] carDistance2;
	private float[] carDistance3;
	private float[] carDistance4;
	/// <summary>
	/// Each row gives three car-type probabilities, for example 0.05+0.7+0.25 in carType0.
	/// </summary>
	public static List<float[]> carType;
	public float[] carType0;
	public float[] carType1;
	public float[] carType2;
	public float[] carType3;
	public float[] carType4;
	public static float []changePathRate;//变道概率
	/// <summary>
	/// Rows are in the order small, middle, big. Each row is a min/max pair: 20/3.6 ≈ 5.6 m/s up to
	/// 100/3.6 ≈ 27.8 m/s for small cars.
	/// </summary>
	public static List<float[]> carSpeed;
	public float[] smallCar;
	public float[] middleCar;
	public float[] bigCar;
	//提供参数以方便修改难度，每个参数具有不同的意义
	public static float sumDistance=0f;//行驶总路程
	public static float above100SumDis=0f;
	public static int overTake=0;//超车数量；
	public static int levelNum=0;//当前游戏难度等级
	public static int levelN=0;
	public static float score=0;
	//金币
	public static int dollorPurse=0;
	//损坏数
	public static int crashNum=0;
	//当前等级经验
	public static int[] expVal = {0 , 1000, 1500, 2100, 2800 , 3600,
		4500,5500,6600,7800,9100,10500,12000,13600,15300,17100,19000,21000,
		23100,25300};
	//最高等级
	public static int MAXLEVEL = 20;
	//每一个等级升到下一个等级所需要的金币
	public static int[] levelUpMoney;
	// Use this for initialization
	void Start () {
		levelDistance = new float[]{800f ,2000f,4000f,7000f,10000f ,14000f,20000f};
		roadRate=new float[]{0.3f,0.4f,0.5f,0.6f ,0.75f};
		carNumRate = new List<float[]>();
		carNumRate0 = new float[]{0.65f,0.35f,0 ,0f};
		carNumRate1 = new float[]{0.5f,0.35f,0.15f ,0f};
		carNumRate2 = new float[]{0.30f,0.40f,0.25f,0.05f};
		carNumRate3 = new float[]{0.20f,0.30f,0.40f,0.10f};
		carNumRate4 = new float[]{0.10f,0.30f,0.45f,0.15f};
		carNumRate.Add(carNumRate0);
		carNumRate.Add(carNumRate1);
		carNumRate.Add(carNumRate2);
		carNumRate.Add(carNumRate3);
		carNumRate.Add(carNumRate4);
		carType = new List<float[]>();
		carType0= new float[] {0.05f,0.7f,0.25f};
		carType1= new float[] {0.1f,0.60f,0.30f};
		carType2= new float[] {0.15f,0.50f,0.35f};
		carType3= new float[] {0.20f,0.45f,0.35f};
		carType4= new float[] {0.25f,0.35f,0.40f};
		carType.Add(carType0);
		carType.Add(carType1);
		carType.Add(carType2);
		carType.Add(carType3);
		carType.Add(carType4);
		changePathRate = new float[]{0.3f,0.4f,0.50f,0.55f,0.6f};
		carDistance0 = new float[] {40,50};
		carDistance1 = new float[] {35,45};
		carDistance2= new float[] {30,50};
		carDistance3= new float[] {20,45};
		carDistance4= new float[] {15,30};
		carDistance = new List<float[]>();
		carDistance.Add(carDistance0);
		carDistance.Add(carDistance1);
		carDistance.Add(carDistance2);
		carDistance.Add(carDistance3);
		carDistance.Add(carDistance4);
		carSpeed = new List<float[]>();
		smallCar= new float []{20/3.6f,100/3.6f};
		middleCar = new float []{20/3.6f,90/3.6f};
		bigCar= new float []{20/3.6f,85/3.6f};

		// levelUpMoney has seven entries that rise by 500 per level.
		levelUpMoney = new int[]{0 ,500,1000,1500,2000,2500,3000};
		carSpeed.Add (smallCar);
		carSpeed.Add (middleCar);
		carSpeed.Add (bigCar);
	}
	
	// Update is called once per frame
	void Update () {

	}

}
