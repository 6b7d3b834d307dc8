/*
 * Builds the player's car for a race scene and wires it into the shared game state. Awake loads
 * the chosen body, shadow and wheel prefabs from Resources, parents them under playerCar, copies
 * colors and handling stats from GlobalInf, installs lightmaps for the scene style, starts the AI
 * pool, calls ResetGame and then stores scene references in GlobalInf. Start runs after Awake, so
 * it sees the game type that Awake wrote into GameModeInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour {
	/**
	 * GameController主要就是提取某些資訊，以方便你的GAME的使用
	 * */
	
	//玩家控制的車子
	public 	CtrlPlayerCar		playerCar;
	public  ManageRoad			manageRoad;
	public  ButtonController	btCtl;
	

	public List<Texture2D>	highWay;
	public List<Texture2D>	countryRoad;
	public List<Texture2D>	cityRoad;
	public List<Texture2D>	beachRoad;
	
	 /// <summary>
	 /// Holds the array last built by SetLightMaps before it is handed to LightmapSettings.
	 /// </summary>
	 private LightmapData[] tempMaps;
	
	public GameObject			gameOverPic;

	
	public GAMETYPE				gameType;
	
	public float				MAXTIME;
	public float				tempTime;
	
	public Wave					wave;
	

	/// <summary>
	/// Prefab base names indexed by GlobalInf.carIndex; the same name with "Shadow" appended loads
	/// the matching shadow prefab.
	/// </summary>
	public List<string>			carName;
	public GameObject 			gameCam;
	public FollowTheRoad		flRoad;
	
	public AIPool				aiPool;

	public GameObject roadCamLook;

	public GameObject carCamLook;

	// Use this for initialization
	void Start () {
		// GameModeInfo.gameType was already overwritten with this component's gameType in Awake,
		// so the timer is filled only when this scene is set up as TIME.
		if (GameModeInfo.gameType == GAMETYPE.TIME) {
			tempTime = MAXTIME;
		}

	}

	public void Awake ()
	{
		// The body prefab comes from "preferbCar/" plus the selected name; the as-cast gives null
		// if the loaded asset is not a GameObject.
		GameObject carBody = Instantiate (Resources.Load ("preferbCar/" + carName [GlobalInf.carIndex])) as GameObject;

		btCtl.SetView (PlayerPrefs.GetInt ("viewStyle", 1));
		// Car index 2 moves both camera look targets to z 3.5, and every other car uses z 5; the
		// two targets are always kept at the same offset.
		if (GlobalInf.carIndex == 2) {
						carCamLook.transform.localPosition = new Vector3 (0, 0, 3.5f);
						roadCamLook.transform.localPosition = new Vector3 (0, 0, 3.5f);
				} else {
						carCamLook.transform.localPosition = new Vector3 (0, 0, 5f);
						roadCamLook.transform.localPosition = new Vector3 (0, 0, 5f);
				}


		// Zero local position and rotation make the body follow the bodyani node exactly.
		carBody.transform.parent = playerCar.bodyani.transform;
		carBody.transform.localPosition = Vector3.zero;
		carBody.transform.localRotation = Quaternion.identity;
		// PlayerCarInfo supplies the paint renderer, the red light and the four wheel positions
		// used below.
		PlayerCarInfo pci = carBody.GetComponent <PlayerCarInfo> ();
		playerCar.upRoad.carBody = carBody;
		// The main color and the shader's _ReflectColor come from GlobalInf, and upRoad gets the
		// same renderer and colors.
		pci.color.material.color = GlobalInf.mainColor;
		pci.color.material.SetColor ("_ReflectColor", GlobalInf.refectColor);
	
		playerCar.upRoad.carBodyRender = pci.color;
		playerCar.upRoad.mainColor = GlobalInf.mainColor;
		playerCar.upRoad.refectColor = GlobalInf.refectColor;
		playerCar.redLight = pci.redLight;
		// The variable is reused for the shadow prefab, which sits under subBody 0.05 units up.
		carBody = Instantiate (Resources.Load ("preferbCar/" + carName [GlobalInf.carIndex] + "Shadow")) as GameObject;
		carBody.transform.parent = playerCar.subBody.transform;
		carBody.transform.localPosition = new Vector3 (0, 0.05f, 0);
		carBody.transform.localRotation = Quaternion.identity;
		playerCar.upRoad.carShadow = carBody;
		carBody = Instantiate (Resources.Load ("WheelPreferb/Wheel" + GlobalInf.wheelIndex)) as GameObject;
		WheelObject wo = carBody.GetComponent <WheelObject> ();
		playerCar.upRoad.wheels = wo.gameObject;
		// The wheels are parented to upRoad.carBody, so that assignment above must come first.
		wo.transform.parent = playerCar.upRoad.carBody.transform;
		wo.transform.localPosition = Vector3.zero + new Vector3 ();
		wo.transform.localRotation = Quaternion.identity;
		// Wheel positions come from the body's PlayerCarInfo, so one wheel prefab fits any car
		// body.
		wo.FLWheel.transform.localPosition = pci.FLWheelPos;
		wo.BLWheel.transform.localPosition = pci.BLWheelPos;
		wo.FRWheel.transform.localPosition = pci.FRWheelPos;
		wo.BRWheel.transform.localPosition = pci.BRWheelPos;
		// Wheels are appended in the order FL, BL, FR, BR.
		playerCar.wheel.Add (wo.FLWheel);
		playerCar.wheel.Add (wo.BLWheel);
		playerCar.wheel.Add (wo.FRWheel);
		playerCar.wheel.Add (wo.BRWheel);
		// If no stats are set (speedVal zero or less), all three stats fall back to 80 together.
		if (GlobalInf.speedVal <= 0) {
			GlobalInf.speedVal = 80;
			GlobalInf.shiftVal = 80;
			GlobalInf.brakeVal = 80;
		}
		// Each base constant is scaled by its stat divided by 100; dividing by 3.6 turns a km/h
		// figure into metres per second.
		playerCar.maxSpeed = 312.5f / 3.6f  * (GlobalInf.speedVal / 100);
		playerCar.rotateSensitive = 6.25f * (GlobalInf.shiftVal / 100); 
		playerCar.bakingrate = 12.5f * (GlobalInf.brakeVal / 100);
		playerCar.maxAccelerate = GlobalInf.accSpeed;
		GameModeInfo.gameType = gameType;
		GameModeInfo.gameMode = GlobalInf.game_Mode;
		SetLightMaps (GlobalInf.sence_Style);

		// The AI pool is initialized before ResetGame clears and refills the road.
		aiPool.InitializeAI ();

		// ResetGame also increments GlobalInf.playCount, so loading the scene counts as one play.
		ResetGame ();
		GlobalInf.gameCam = gameCam;
		GlobalInf.flRoad = flRoad;
		GlobalInf.playerCar = playerCar;
		GlobalInf.manageRoad = manageRoad;
		// Frees the loaded assets that are no longer referenced once the instances exist.
		Resources.UnloadUnusedAssets ();
		//判断是首次打开游戏则对提示信息进行设置

		if (PlayerPrefs.GetInt ("FirstOpenGame") == 0) {
			// PlayerPrefs.GetInt returns 0 when the key is missing, so a fresh install also shows
			// the course hints.
			btCtl.courseFlag = true;
		} else {
			btCtl.courseFlag = false;
		}
		if (GlobalInf.soundFlag == 1) {
			int audioVolVal = PlayerPrefs.GetInt ("soundVal", 100);
			// The stored 0–100 value becomes a 0–1 volume; the default 100 gives 1.0.
			AudioController.setEffectVolume (audioVolVal / 100f);
		}
		if (GlobalInf.musicFlag == 1) {
			int musicVolVal = PlayerPrefs.GetInt ("musicVal", 100);
			AudioController.setMusicVolume (musicVolVal / 100f);
		}
	}
	/// <summary>
	/// Builds one LightmapData per texture in the list for the style, each as its far lightmap. Any
	/// other style, RANDOM included, uses highWay, and an empty list leaves the scene with no
	/// lightmaps.
	/// </summary>
	public void SetLightMaps(SENCE_STYLE rdStyle)
	{
		switch (rdStyle) {
		case SENCE_STYLE.HIGHWAY:
				tempMaps = new LightmapData[highWay.Count];
			for (int i=0; i<highWay.Count; i++) {
				tempMaps [i] = new LightmapData ();
				tempMaps [i].lightmapFar = highWay [i];
			}
			break;
		case SENCE_STYLE.COUNTRY:
			tempMaps=new LightmapData[countryRoad.Count];
			for (int i=0; i<countryRoad.Count; i++) {
				tempMaps[i]=new LightmapData();
				tempMaps[i].lightmapFar=countryRoad[i];
			}
			break;
		case SENCE_STYLE.CITY:
			tempMaps=new LightmapData[cityRoad.Count];
			for (int i=0; i<cityRoad.Count; i++) {
				tempMaps[i]=new LightmapData();
				tempMaps[i].lightmapFar=cityRoad[i];
			}
			break;
		case SENCE_STYLE.BEACH:
			tempMaps=new LightmapData[beachRoad.Count];
			for (int i=0; i<beachRoad.Count; i++) {
				tempMaps[i]=new LightmapData();
				tempMaps[i].lightmapFar=beachRoad[i];
			}
			break;
		default:
			tempMaps = new LightmapData[highWay.Count];
			for (int i=0; i<highWay.Count; i++) {
				tempMaps [i] = new LightmapData ();
				tempMaps [i].lightmapFar = highWay [i];
			}
			break;
		}
		// List index i becomes lightmap index i in the scene.
		LightmapSettings.lightmaps = tempMaps;
	}
		

	public void GameOver()
	{
		gameOverPic.SetActiveRecursively(true);

	}
	/// <summary>
	/// Resets the game.
	/// </summary>
	public void ResetGame()
	{
		GlobalInf.playCount++;
		//重置道路，清空道路区域上的车辆
		manageRoad.ResetRoad ();
		//重置车辆，将车辆放置道路上
		playerCar.ResetCar ();
		//玩家控制模式和控制灵敏度重置
		btCtl.SetControlStyle ();
		// The wave object is active only for BEACH or RANDOM scenes.
		if (GlobalInf.sence_Style== SENCE_STYLE.BEACH||GlobalInf.sence_Style== SENCE_STYLE.RANDOM) {
						wave.gameObject.SetActiveRecursively (true);
				} else {
						wave.gameObject.SetActiveRecursively (false);
				}
	}

}
