/*
 * Keeps a rolling chain of pooled road segments ahead of the player's car and moves the camera,
 * side walls and target speed to match the segment the car is on. ResetRoad empties every chain,
 * prepares the pool for the chosen scene style, lays five straight segments and seeds the road
 * follower's path. Each frame, Update calls CheckUpdateRoad, which reacts once the car passes
 * segment 2. The Update*Road methods recycle the oldest segment and attach a new one at the
 * previous tail's endPos. UpdateRoadRandom picks which of them to call and can insert tunnel
 * pieces before switching to a new style. City divides split the road into two branch chains until
 * CombineRoad joins one of them back.
 */
using UnityEngine;

public class ManageRoad : MonoBehaviour 
{

    public RoadPool roadPool;
    /// <summary>
    /// Main chain in travel order. Index 0 is the oldest piece and is recycled first; new pieces
    /// are appended at the end and placed at the previous tail's endPos.
    /// </summary>
    public tempRoadInfo tempRoad;
    /// <summary>
    /// Branch chain that exists only while tempRoad.hasDivide is set. Its first piece starts at the
    /// divider's endPos.
    /// </summary>
    public tempRoadInfo divideLeftRoad;
    /// <summary>
    /// Other branch chain. Its first piece starts at the divider's otherEndPos instead of endPos.
    /// </summary>
    public tempRoadInfo divideRightRoad;
    public GameObject sky;
    public FollowTheRoad fRoad;
    public GameObject cam;
    public GameObject camFollowRoad;
    public CtrlPlayerCar playerCar;
    RoadInfo newRoad;
    public AIPool aiPool;
    public RoadCondition roadCondition;
    public AIMoveCtrl testAi;

    /// <summary>
    /// tempStyle picks which Update*Road method UpdateRoadRandom calls. preStyle holds the style
    /// before the last switch, so the reroll can avoid repeating it.
    /// </summary>
    public ROADSTYLE tempStyle;
    public ROADSTYLE preStyle;
    /// <summary>
    /// Value of LevelController.levelN when the style last switched. A differing non-zero levelN
    /// means a switch is pending.
    /// </summary>
    public int tempLevel=0;
    /// <summary>
    /// Number of tunnel pieces inserted toward the pending style switch. It runs 0, 1, 2 and then
    /// returns to 0 in SwitchStyle.
    /// </summary>
    public int tunnelCount=0;
    public GameController gameController;

    /// <summary>
    /// Passed to cmChange each time CheckUpdateRoad reparents the camera.
    /// </summary>
    public float switchTime;
    /// <summary>
    /// Moved in local x to ±3.6 on narrow segments and to ±6.8 otherwise.
    /// </summary>
    public GameObject leftWall;
    public GameObject rightWall;

    void Start()
    {

    }

    void Awake()
    {

    }

	// Update is called once per frame
    void Update()
    {

        // Most frames this returns early, because the z test inside fails until the car crosses
        // the next segment.
        CheckUpdateRoad();
    }

    /// <summary>
    /// Unloads the road.
    /// </summary>
    /// <param name="style">Style.</param>
    public void UnloadRoad(SENCE_STYLE style)
    {
        // Each scene style owns fixed sub-pool slots, the same ones InitializeRoad fills: HIGHWAY
        // uses pools 0 and 1, COUNTRY 2, CITY 3 and BEACH 4. A value with no case here, RANDOM
        // included, unloads nothing.
        switch (style)
        {
            case SENCE_STYLE.HIGHWAY:
                roadPool.subRoadPool[0].subRoadArray[0].UnloadRoad();
                roadPool.subRoadPool[0].subRoadArray[1].UnloadRoad();
                roadPool.subRoadPool[1].subRoadArray[0].UnloadRoad();
                break;
            case SENCE_STYLE.BEACH:
                roadPool.subRoadPool[4].subRoadArray[0].UnloadRoad();
                roadPool.subRoadPool[4].subRoadArray[1].UnloadRoad();
                roadPool.subRoadPool[4].subRoadArray[2].UnloadRoad();
                break;
            case SENCE_STYLE.COUNTRY:
                roadPool.subRoadPool[2].subRoadArray[0].UnloadRoad();
                roadPool.subRoadPool[2].subRoadArray[1].UnloadRoad();
                roadPool.subRoadPool[2].subRoadArray[2].UnloadRoad();
                roadPool.subRoadPool[2].subRoadArray[3].UnloadRoad();
                break;
            case SENCE_STYLE.CITY:
                roadPool.subRoadPool[3].subRoadArray[0].UnloadRoad();
                roadPool.subRoadPool[3].subRoadArray[1].UnloadRoad();
                roadPool.subRoadPool[3].subRoadArray[2].UnloadRoad();
                roadPool.subRoadPool[3].subRoadArray[3].UnloadRoad();
                roadPool.subRoadPool[3].subRoadArray[4].UnloadRoad();
                roadPool.subRoadPool[3].subRoadArray[5].UnloadRoad();
                roadPool.subRoadPool[3].subRoadArray[6].UnloadRoad();
                roadPool.subRoadPool[3].subRoadArray[7].UnloadRoad();
                break;
        }
    }
    /// <summary>
    /// Inializes the road.
    /// </summary>
    /// <param name="style">Style.</param>
    public void InitializeRoad(SENCE_STYLE style)
    {
        // Every slot receives the integer shown. RANDOM prepares the slots of all four styles plus
        // subRoadPool[5] slot 0, because UpdateRoadRandom can switch to any style during a run.
        switch (style)
        {
            case SENCE_STYLE.HIGHWAY:
                roadPool.subRoadPool[0].subRoadArray[0].InializeRoad(5);
                roadPool.subRoadPool[0].subRoadArray[1].InializeRoad(1);
                roadPool.subRoadPool[1].subRoadArray[0].InializeRoad(5);
                break;
            case SENCE_STYLE.BEACH:
                roadPool.subRoadPool[4].subRoadArray[0].InializeRoad(5);
                roadPool.subRoadPool[4].subRoadArray[1].InializeRoad(1);
                roadPool.subRoadPool[4].subRoadArray[2].InializeRoad(1);
                break;
            case SENCE_STYLE.COUNTRY:
                roadPool.subRoadPool[2].subRoadArray[0].InializeRoad(5);
                roadPool.subRoadPool[2].subRoadArray[1].InializeRoad(1);
                roadPool.subRoadPool[2].subRoadArray[2].InializeRoad(1);
                roadPool.subRoadPool[2].subRoadArray[3].InializeRoad(5);
                break;
            case SENCE_STYLE.CITY:
                roadPool.subRoadPool[3].subRoadArray[0].InializeRoad(5);
                roadPool.subRoadPool[3].subRoadArray[1].InializeRoad(4);
                roadPool.subRoadPool[3].subRoadArray[2].InializeRoad(1);
                roadPool.subRoadPool[3].subRoadArray[3].InializeRoad(1);
				roadPool.subRoadPool[3].subRoadArray[4].InializeRoad(1);
				roadPool.subRoadPool[3].subRoadArray[5].InializeRoad(1);
				roadPool.subRoadPool[3].subRoadArray[6].InializeRoad(1);
				roadPool.subRoadPool[3].subRoadArray[7].InializeRoad(1);
                break;
            case SENCE_STYLE.RANDOM:
                roadPool.subRoadPool[5].subRoadArray[0].InializeRoad(2);
                roadPool.subRoadPool[3].subRoadArray[0].InializeRoad(5);
                roadPool.subRoadPool[3].subRoadArray[1].InializeRoad(4);
                roadPool.subRoadPool[3].subRoadArray[2].InializeRoad(1);
                roadPool.subRoadPool[3].subRoadArray[3].InializeRoad(1);
                roadPool.subRoadPool[3].subRoadArray[4].InializeRoad(1);
                roadPool.subRoadPool[3].subRoadArray[5].InializeRoad(1);
                roadPool.subRoadPool[3].subRoadArray[6].InializeRoad(1);
                roadPool.subRoadPool[3].subRoadArray[7].InializeRoad(1);
                roadPool.subRoadPool[2].subRoadArray[0].InializeRoad(5);
                roadPool.subRoadPool[2].subRoadArray[1].InializeRoad(1);
                roadPool.subRoadPool[2].subRoadArray[2].InializeRoad(1);
                roadPool.subRoadPool[2].subRoadArray[3].InializeRoad(5);
                roadPool.subRoadPool[4].subRoadArray[0].InializeRoad(5);
                roadPool.subRoadPool[4].subRoadArray[1].InializeRoad(1);
                roadPool.subRoadPool[4].subRoadArray[2].InializeRoad(1);
                roadPool.subRoadPool[0].subRoadArray[0].InializeRoad(5);
                roadPool.subRoadPool[0].subRoadArray[1].InializeRoad(1);
                roadPool.subRoadPool[1].subRoadArray[0].InializeRoad(5);
                break;
        }
    }
    /// <summary>
    /// Checks the update road.
    /// </summary>
    /// 
    public void CheckUpdateRoad()
    {
        // Indices 0 to 2 are read below, so fewer than three segments means there is nothing to
        // check.
        if (tempRoad.roadList.Count < 3)
            return;
        // Only the z axis is compared, not distance along the road. The block fires once the car's
        // z passes the origin of segment 2.
        if (playerCar.transform.position.z > tempRoad.roadList[2].transform.position.z)
        {
            // The car's road handler runs first. Every index read below refers to
            // tempRoad.roadList as it stands after that call.
            playerCar.upRoad.UpRoad();
            fRoad.curRoad = tempRoad.roadList[1];
            // On turns and divides the camera follows the car; otherwise it follows the road.
            // Assigning transform.parent keeps the world pose, so the captured localPosition and
            // localRotation are the offset from the new parent. cmChange blends from that offset
            // over switchTime.
            if (fRoad.curRoad.roadType == ROADTYPE.LEFT || fRoad.curRoad.roadType == ROADTYPE.RIGHT || fRoad.curRoad.roadType == ROADTYPE.DIVIDE)
            {
                fRoad.cam.gameObject.transform.parent = fRoad.camFollowCar.transform;
                fRoad.cmChange.setSwitchTime(switchTime);
                fRoad.cmChange.startPos = fRoad.cam.transform.localPosition;
                fRoad.cmChange.startRotation = fRoad.cam.transform.localRotation;
                fRoad.cmChange.enabled = true;
            }
            else if (fRoad.curRoad.roadType != ROADTYPE.LEFT && fRoad.curRoad.roadType != ROADTYPE.RIGHT && fRoad.curRoad.roadType != ROADTYPE.DIVIDE)
            {
                fRoad.cam.gameObject.transform.parent = fRoad.camFollowRoad.transform;
                fRoad.cmChange.setSwitchTime(switchTime);
                fRoad.cmChange.startPos = fRoad.cam.transform.localPosition;
                fRoad.cmChange.startRotation = fRoad.cam.transform.localRotation;
                fRoad.cmChange.enabled = true;
            }

            // Narrow segments pull both walls in to ±3.6. Every other type puts them back at ±6.8.
            if (fRoad.curRoad.roadType == ROADTYPE.NARROW)
            {
                leftWall.transform.localPosition = new Vector3(-3.6f, 0, 0);
                rightWall.transform.localPosition = new Vector3(3.6f, 0, 0);
            }
            else if (fRoad.curRoad.roadType != ROADTYPE.NARROW)
            {
                leftWall.transform.localPosition = new Vector3(-6.8f, 0, 0);
                rightWall.transform.localPosition = new Vector3(6.8f, 0, 0);
            }
            if (tempRoad.roadList.Count > 2)
            {
				// Starts at 1 so the first path point of segment 2 is skipped, the same way
				// ResetRoad seeds pathList.
				for (int i = 1; i < tempRoad.roadList[2].path.Count; i++)
                    fRoad.pathList.Add(tempRoad.roadList[2].path[i]);
            }
            // Look-ahead: a turn or divide at index 3 lowers the target speed to 80%. This is read
            // only when more than four segments exist.
            if (tempRoad.roadList.Count > 4)
            {
                if (tempRoad.roadList[3].roadType == ROADTYPE.LEFT || tempRoad.roadList[3].roadType == ROADTYPE.RIGHT || tempRoad.roadList[3].roadType == ROADTYPE.DIVIDE)
                {
                    playerCar.speedTarPercent = 0.8f;
                }
            }
            // When a turn or divide is at index 0, the target goes back to 100%. This runs after
            // the 0.8 assignment, so it wins when both conditions hold.
            if (tempRoad.roadList[0].roadType == ROADTYPE.LEFT || tempRoad.roadList[0].roadType == ROADTYPE.RIGHT || tempRoad.roadList[0].roadType == ROADTYPE.DIVIDE)
            {
				playerCar.speedTarPercent = 1f;
            }
        }
    }
    /// <summary>
    /// Resets the road.
    /// </summary>
    /// 

    public void ResetRoad()
    {
        // Returns the walls and all level, tunnel, narrow, type and bridge counters to their
        // starting values.
        leftWall.transform.localPosition = new Vector3(-6.8f, 0, 0);
        rightWall.transform.localPosition = new Vector3(6.8f, 0, 0);
        tempLevel = 0;
        LevelController.levelNum = 0;
        LevelController.levelN = 0;
		roadPool.subRoadPool[2].narrowCount = 0;
        tunnelCount = 0;
        roadPool.typeCount = 0;
        roadPool.bridgeCount = 0;
        // All three chains are drained into the pool. This includes the branches, in case a reset
        // happens during a divide.
        while (tempRoad.roadList.Count != 0)
        {
            roadPool.Recycle(tempRoad.roadList[0]);
            tempRoad.roadList.RemoveAt(0);
        }
        while (divideRightRoad.roadList.Count != 0)
        {
            roadPool.Recycle(divideRightRoad.roadList[0]);
            divideRightRoad.roadList.RemoveAt(0);
        }
        while (divideLeftRoad.roadList.Count != 0)
        {
            roadPool.Recycle(divideLeftRoad.roadList[0]);
            divideLeftRoad.roadList.RemoveAt(0);
        }
        tempRoad.isNarrow = false;
        tempRoad.hasDivide = false;
        // Fixed styles set curRoadStyle, prepare the pool and start music. Only RANDOM also sets
        // lightmaps and tempStyle/preStyle.
        if (GlobalInf.sence_Style == SENCE_STYLE.COUNTRY)
        {
            roadPool.curRoadStyle = ROADSTYLE.COUNTRY;
            InitializeRoad(SENCE_STYLE.COUNTRY);
            AudioController.playMusic(AudioName.music_Country);
        }
        else if (GlobalInf.sence_Style == SENCE_STYLE.HIGHWAY)
        {
            roadPool.curRoadStyle = ROADSTYLE.GRASS;
            InitializeRoad(SENCE_STYLE.HIGHWAY);
            AudioController.playMusic(AudioName.music_Plane);
        }
        else if (GlobalInf.sence_Style == SENCE_STYLE.CITY)
        {
            roadPool.curRoadStyle = ROADSTYLE.CITY;
            InitializeRoad(SENCE_STYLE.CITY);
            AudioController.playMusic(AudioName.music_City);
        }
        else if (GlobalInf.sence_Style == SENCE_STYLE.BEACH)
        {
            roadPool.curRoadStyle = ROADSTYLE.BEACH;
            InitializeRoad(SENCE_STYLE.BEACH);
            AudioController.playMusic(AudioName.music_Beach);
        }
        else if (GlobalInf.sence_Style == SENCE_STYLE.RANDOM)
        {
            // The integer Random.Range excludes its maximum, so this yields 0 to 4 before the
            // cast.
            roadPool.curRoadStyle = (ROADSTYLE)UnityEngine.Random.Range(0, 5);
            InitializeRoad(SENCE_STYLE.RANDOM);
            switch (roadPool.curRoadStyle)
            {
                case ROADSTYLE.BEACH:
                    gameController.SetLightMaps(SENCE_STYLE.BEACH);
                    AudioController.playMusic(AudioName.music_Beach);
                    break;
                case ROADSTYLE.CITY:
                    gameController.SetLightMaps(SENCE_STYLE.CITY);
                    AudioController.playMusic(AudioName.music_City);
                    break;
                case ROADSTYLE.COUNTRY:
                    gameController.SetLightMaps(SENCE_STYLE.COUNTRY);
                    AudioController.playMusic(AudioName.music_Country);
                    break;
                case ROADSTYLE.GRASS:
                    gameController.SetLightMaps(SENCE_STYLE.HIGHWAY);
                    AudioController.playMusic(AudioName.music_Plane);
                    break;
                case ROADSTYLE.RIVER:
                    gameController.SetLightMaps(SENCE_STYLE.HIGHWAY);
                    AudioController.playMusic(AudioName.music_Plane);
                    break;
            }
            // Both are set to the starting style, so the first switch in UpdateRoadRandom rerolls
            // away from it.
            tempStyle = roadPool.curRoadStyle;
            preStyle = tempStyle;
        }
        // Lays five straight segments. Segment 0 sits at z = -58 facing +z, and each following one
        // (i = 1 to 4) takes the position and rotation of its predecessor's endPos.
        newRoad = roadPool.GetStraitRoad();
        tempRoad.roadList.Add(newRoad);
        tempRoad.roadList[0].transform.position = new Vector3(0, 0, -58);
        tempRoad.roadList[0].transform.forward = new Vector3(0, 0, 1);
        for (int i = 1; i < 5; i++)
        {
            newRoad = roadPool.GetStraitRoad();
            tempRoad.roadList.Add(newRoad);
            tempRoad.roadList[i].transform.position = tempRoad.roadList[i - 1].endPos.transform.position;
            tempRoad.roadList[i].transform.rotation = tempRoad.roadList[i - 1].endPos.transform.rotation;

        }
        // The follower starts on segment 1. Its path is the points of segments 1 and 2, each
        // without its first point, and the skipped first point of segment 1 becomes prePath.
        fRoad.pathList.Clear();
        fRoad.transform.forward = tempRoad.roadList[1].transform.forward;
        fRoad.transform.position = tempRoad.roadList[1].transform.position;
        fRoad.curRoad = tempRoad.roadList[1];
        for (int i = 1; i < tempRoad.roadList[1].path.Count; i++)
        {
            fRoad.pathList.Add(tempRoad.roadList[1].path[i].gameObject);
        }
        for (int i = 1; i < tempRoad.roadList[2].path.Count; i++)
        {
            fRoad.pathList.Add(tempRoad.roadList[2].path[i].gameObject);
        }
        fRoad.prePath = tempRoad.roadList[1].path[0].gameObject;
        // The camera goes back under the road follower with a zero local offset. Any car-follow
        // state left from a turn is discarded.
        cam.transform.parent = camFollowRoad.transform;
        cam.transform.localRotation = Quaternion.identity;
        cam.transform.localPosition = Vector3.zero;
        playerCar.enabled = true;
        playerCar.curRoad = tempRoad.roadList[1];
        playerCar.speed = 8f;
        // Recycles the AI cars in the four lanes of roadCondition, then the truck attached to the
        // player's car, if there is one.
        for (int i = 0; i < 4; i++)
        {
            while (roadCondition.pathInfo[i].aiCars.Count != 0)
            {
                aiPool.RecycleAICar(roadCondition.pathInfo[i].aiCars[0]);
                roadCondition.pathInfo[i].aiCars.RemoveAt(0);
            }
        }
        if (playerCar.truck != null)
        {
            aiPool.RecycleAICar(playerCar.truck);
            playerCar.truck = null;
        }
    }
    /// <summary>
    /// Recycling the head before appending keeps the chain length unchanged. After the add, Count -
    /// 2 is the previous tail. GRASS and RIVER both use this method.
    /// </summary>
    public void UpdateHighWayRoad()
    {
        roadPool.Recycle(tempRoad.roadList[0]);
        tempRoad.roadList.RemoveAt(0);
        newRoad = roadPool.GetRandomHighWay();
        tempRoad.roadList.Add(newRoad);
        tempRoad.roadList[tempRoad.roadList.Count - 1].transform.position = tempRoad.roadList[tempRoad.roadList.Count - 2].endPos.transform.position;
        tempRoad.roadList[tempRoad.roadList.Count - 1].transform.rotation = tempRoad.roadList[tempRoad.roadList.Count - 2].endPos.transform.rotation;
    }
    public void UpdateBeachRoad()
    {
        roadPool.Recycle(tempRoad.roadList[0]);
        tempRoad.roadList.RemoveAt(0);
        newRoad = roadPool.GetRandomBeachRoad();
        tempRoad.roadList.Add(newRoad);
        tempRoad.roadList[tempRoad.roadList.Count - 1].transform.position = tempRoad.roadList[tempRoad.roadList.Count - 2].endPos.transform.position;
        tempRoad.roadList[tempRoad.roadList.Count - 1].transform.rotation = tempRoad.roadList[tempRoad.roadList.Count - 2].endPos.transform.rotation;
    }
    public void UpdateCountryRoad()
    {
        roadPool.Recycle(tempRoad.roadList[0]);
        tempRoad.roadList.RemoveAt(0);
        // Narrow state machine: a FOUR_TWO piece turns narrow mode on. Pieces then come from
        // GetNarrowRoad until a TWO_FOUR piece turns it off.
        if (tempRoad.isNarrow)
        {
            newRoad = roadPool.GetNarrowRoad();
            tempRoad.roadList.Add(newRoad);
            if (newRoad.roadType == ROADTYPE.TWO_FOUR)
            {
                tempRoad.isNarrow = false;
            }
        }
        else
        {
            newRoad = roadPool.GetRandomCountry();
            tempRoad.roadList.Add(newRoad);
            if (newRoad.roadType == ROADTYPE.FOUR_TWO)
            {
                tempRoad.isNarrow = true;
            }
        }
        // Placement comes after the add in both branches, so Count - 2 is the tail from before
        // this call.
        tempRoad.roadList[tempRoad.roadList.Count - 1].transform.position = tempRoad.roadList[tempRoad.roadList.Count - 2].endPos.transform.position;
        tempRoad.roadList[tempRoad.roadList.Count - 1].transform.rotation = tempRoad.roadList[tempRoad.roadList.Count - 2].endPos.transform.rotation;
    }
    public void UpdateCityRoad()
    {
        // The head is recycled in both modes below, but in divided mode nothing is appended to the
        // main chain. The main chain therefore shrinks by one per call until CombineRoad refills
        // it.
        roadPool.Recycle(tempRoad.roadList[0]);
        tempRoad.roadList.RemoveAt(0);
        if (!tempRoad.hasDivide)
        {
            // When the current tail is any bridge piece, the next piece comes from GetBridgeRoad,
            // so a bridge continues until the pool supplies some other type.
            if (tempRoad.roadList[tempRoad.roadList.Count - 1].roadType == ROADTYPE.BRIDGEBEGIN || tempRoad.roadList[tempRoad.roadList.Count - 1].roadType == ROADTYPE.BRIDGE || tempRoad.roadList[tempRoad.roadList.Count - 1].roadType == ROADTYPE.BRIDGE2 || tempRoad.roadList[tempRoad.roadList.Count - 1].roadType == ROADTYPE.BRIDGE3)
            {
                newRoad = roadPool.GetBridgeRoad();
            }
            else
            {
                newRoad = roadPool.GetRandomCity();
            }

			tempRoad.roadList.Add(newRoad);
            // Entering a divide empties both branch lists with Clear, not Recycle. The calls that
            // follow then fill them one piece each.
            if (newRoad.roadType == ROADTYPE.DIVIDE)
            {
                tempRoad.hasDivide = true;
                divideLeftRoad.roadList.Clear();
                divideRightRoad.roadList.Clear();
            }
            tempRoad.roadList[tempRoad.roadList.Count - 1].transform.position = tempRoad.roadList[tempRoad.roadList.Count - 2].endPos.transform.position;
            tempRoad.roadList[tempRoad.roadList.Count - 1].transform.rotation = tempRoad.roadList[tempRoad.roadList.Count - 2].endPos.transform.rotation;
        }
        else
        {
            // Each divided call grows both branches by one GetFourPathCity piece. A first piece
            // attaches to the divider, and later ones attach to their own branch's tail.
            newRoad = roadPool.GetFourPathCity();
            divideLeftRoad.roadList.Add(newRoad);
            if (divideLeftRoad.roadList.Count == 1)
            {
                divideLeftRoad.roadList[divideLeftRoad.roadList.Count - 1].transform.position = tempRoad.roadList[tempRoad.roadList.Count - 1].endPos.transform.position;
                divideLeftRoad.roadList[divideLeftRoad.roadList.Count - 1].transform.rotation = tempRoad.roadList[tempRoad.roadList.Count - 1].endPos.transform.rotation;
            }
            else
            {
                divideLeftRoad.roadList[divideLeftRoad.roadList.Count - 1].transform.position = divideLeftRoad.roadList[divideLeftRoad.roadList.Count - 2].endPos.transform.position;
                divideLeftRoad.roadList[divideLeftRoad.roadList.Count - 1].transform.rotation = divideLeftRoad.roadList[divideLeftRoad.roadList.Count - 2].endPos.transform.rotation;
            }
            newRoad = roadPool.GetFourPathCity();
            divideRightRoad.roadList.Add(newRoad);
            if (divideRightRoad.roadList.Count == 1)
            {
                divideRightRoad.roadList[divideRightRoad.roadList.Count - 1].transform.position = tempRoad.roadList[tempRoad.roadList.Count - 1].otherEndPos.transform.position;
                divideRightRoad.roadList[divideRightRoad.roadList.Count - 1].transform.rotation = tempRoad.roadList[tempRoad.roadList.Count - 1].otherEndPos.transform.rotation;
            }
            else
            {
                divideRightRoad.roadList[divideRightRoad.roadList.Count - 1].transform.position = divideRightRoad.roadList[divideRightRoad.roadList.Count - 2].endPos.transform.position;
                divideRightRoad.roadList[divideRightRoad.roadList.Count - 1].transform.rotation = divideRightRoad.roadList[divideRightRoad.roadList.Count - 2].endPos.transform.rotation;
            }
        }
    }
    /// <summary>
    /// The chosen branch's pieces move in order onto the end of the main chain, and the other
    /// branch is recycled. The main chain also takes the chosen branch's isNarrow.
    /// </summary>
    public void CombineRoad(bool left)
    {
        if (left)
        {
			tempRoad.isNarrow = divideLeftRoad.isNarrow;
            while (divideLeftRoad.roadList.Count != 0)
            {
                tempRoad.roadList.Add(divideLeftRoad.roadList[0]);
                divideLeftRoad.roadList.RemoveAt(0);
            }
            while (divideRightRoad.roadList.Count != 0)
            {
                roadPool.Recycle(divideRightRoad.roadList[0]);
                divideRightRoad.roadList.RemoveAt(0);
            }
        }
        else
        {
			tempRoad.isNarrow = divideRightRoad.isNarrow;
            while (divideRightRoad.roadList.Count != 0)
            {
                tempRoad.roadList.Add(divideRightRoad.roadList[0]);
                divideRightRoad.roadList.RemoveAt(0);
            }
            while (divideLeftRoad.roadList.Count != 0)
            {
                roadPool.Recycle(divideLeftRoad.roadList[0]);
                divideLeftRoad.roadList.RemoveAt(0);
            }
        }
        // curRoadStyle follows the new tail's roadStyle. tempStyle is not changed here.
        roadPool.curRoadStyle = tempRoad.roadList[tempRoad.roadList.Count-1].roadStyle;
		tempRoad.hasDivide = false;

    }

    public void UpdateRoadRandom()
    {
        // A switch needs a non-zero levelN that differs from the last one switched on, and no
        // active divide. A levelN of 0 never triggers one.
        if (tempLevel != LevelController.levelN && LevelController.levelN != 0 && !tempRoad.hasDivide)
        {
            // The tail must be one of these types before a tunnel or a new style is attached after
            // it. Otherwise the current style just continues.
            if (tempRoad.roadList[tempRoad.roadList.Count - 1].roadType == ROADTYPE.BRIDGEEND || tempRoad.roadList[tempRoad.roadList.Count - 1].roadType == ROADTYPE.CITYCROSS || tempRoad.roadList[tempRoad.roadList.Count - 1].roadType == ROADTYPE.TWO_FOUR || tempRoad.roadList[tempRoad.roadList.Count - 1].roadType == ROADTYPE.LEFT || tempRoad.roadList[tempRoad.roadList.Count - 1].roadType == ROADTYPE.RIGHT || tempRoad.roadList[tempRoad.roadList.Count - 1].roadType == ROADTYPE.STRAIT)
            {
                // When SwitchStyle returns false it has already appended a tunnel piece, so this
                // call ends. tempLevel stays unchanged, so the next call tries again.
                if (SwitchStyle())
                {
                    preStyle = tempStyle;
                    tempLevel = LevelController.levelN;
                    tempStyle = (ROADSTYLE)UnityEngine.Random.Range(0, 5);
					// && binds tighter than ||, so a reroll happens on a repeat or on a
					// GRASS/RIVER swap in either direction. GRASS moves two steps and any other
					// value moves one step, modulo 5, so 4 wraps to 0 or 1.
					if (tempStyle == preStyle || (tempStyle == ROADSTYLE.RIVER && preStyle == ROADSTYLE.GRASS || preStyle == ROADSTYLE.RIVER && tempStyle == ROADSTYLE.GRASS))
                    {
                        if (tempStyle == ROADSTYLE.GRASS)
                        {
                            tempStyle = (ROADSTYLE)(((int)tempStyle + 2) % 5);
                        }
                        else
                        {
                            tempStyle = (ROADSTYLE)(((int)tempStyle + 1) % 5);
                        }

                    }
					roadPool.curRoadStyle=tempStyle;
                }
                else return;
            }
        }
        // After a successful switch, control falls through here, so the same call already appends
        // a piece of the new style.
        switch (tempStyle)
        {
            case ROADSTYLE.BEACH:
                UpdateBeachRoad();
                break;
            case ROADSTYLE.CITY:
                UpdateCityRoad();
                break;
            case ROADSTYLE.COUNTRY:
                UpdateCountryRoad();
                break;
            case ROADSTYLE.GRASS:
                UpdateHighWayRoad();
                break;
            case ROADSTYLE.RIVER:
                UpdateHighWayRoad();
                break;
        }
    }
    /// <summary>
    /// Trace from 0: the first call sets tunnelCount to 1 and adds a tunnel and returns false; the
    /// second sets it to 2 and adds another and returns false. The third finds 2, resets it to 0
    /// and returns true.
    /// </summary>
    public bool SwitchStyle()
    {
        if (tunnelCount == 2)
        {
            tunnelCount = 0;
            return true;
        }
        else
        {
            tunnelCount++;
            UpdateTunnel();
            return false;
        }
    }
    public void UpdateTunnel()
    {
        // Same recycle-then-append pattern as the other Update*Road methods, so the chain length
        // stays the same.
        roadPool.Recycle(tempRoad.roadList[0]);
        tempRoad.roadList.RemoveAt(0);
        newRoad = roadPool.GetTunnelRoad();
        // SwitchStyle increments tunnelCount before calling this method, so 1 marks the first
        // tunnel (stone shown, dam hidden) and 2 the second (the reverse).
        if (tunnelCount == 1)
        {
            newRoad.stone.SetActiveRecursively(true);
            newRoad.dam.SetActiveRecursively(false);
        }
        if (tunnelCount == 2)
        {
            newRoad.stone.SetActiveRecursively(false);
            newRoad.dam.SetActiveRecursively(true);
        }

        tempRoad.roadList.Add(newRoad);
        tempRoad.roadList[tempRoad.roadList.Count - 1].transform.position = tempRoad.roadList[tempRoad.roadList.Count - 2].endPos.transform.position;
        tempRoad.roadList[tempRoad.roadList.Count - 1].transform.rotation = tempRoad.roadList[tempRoad.roadList.Count - 2].endPos.transform.rotation;
    }
}
