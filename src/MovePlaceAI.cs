/*
 * Spawns waves of AI traffic at a point kept a fixed distance ahead of the player car. Each frame,
 * Update counts time. When the randomized interval ends or no AI car remains on the road, it calls
 * CalPos to move this object onto the road path at that distance, then CheckEmpty to flag lanes
 * that already hold a nearby car, then clears the per-wave lane arrays, then calls DoAddLine to
 * place up to four cars. DoAddLine picks lanes through ChoosePath and vehicles through GetAICar,
 * which sets type, facing, lane-change target and speed. NeedATruck and NeedASecuricar insert
 * special vehicles at fixed distance intervals. carPath, occupiedPath and pathFlag are shared
 * state that is only meaningful within one wave.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovePlaceAI : MonoBehaviour
{
    public CtrlPlayerCar player;
    public ManageRoad mnRoad;
    /// <summary>
    /// Distance along world z ahead of the player at which cars spawn; CalPos adds it to the
    /// player's z.
    /// </summary>
    public float DISTANCE;

	/// <summary>
	/// Path points on either side of the spawn z, set by CalPos; the spawn point is placed between
	/// them on a straight segment or a circular arc.
	/// </summary>
	public GameObject prePath;
	public GameObject nextPath;
	/// <summary>
	/// Radius of the turn arc; circleRight below tells on which side of prePath its centre lies.
	/// Both are written by CalCirclePoint.
	/// </summary>
	public float circleLength;
	public Vector3 circlePoint;//转弯圆心位置

	public int roadIndex; //前进方向相应的路面索引
	public int pathIndex;//前方路面相应的路径点索引
	
	/// <summary>
	/// Per-lane flag for lanes 0 to 3, set by CheckEmpty when a car in that lane is within 10 units
	/// of the spawn z; DoAddLine skips flagged lanes. It must hold at least four entries.
	/// </summary>
	public List<bool> pathFlag;
	public RoadCondition roadCondition;
	
	/// <summary>
	/// Seconds since the last wave, compared against FLASHTIME.
	/// </summary>
	public float tempTime = 0f;
	public float posZ;
    
	public float FLASHTIME;

	/// <summary>
	/// Set by CalPos when the spawn point lies on a DIVIDE road or just after one; while it is
	/// true, Update neither spawns nor rerolls FLASHTIME.
	/// </summary>
	public bool stopFlash=false;
	public bool circleRight=false;
	/// <summary>
	/// In ONE_WAY mode this is set after the first car of a wave is placed, and on narrow road
	/// types it blocks any further car in the same wave.
	/// </summary>
	public bool twoWayFlag=false;
	/// <summary>
	/// False on narrow road types and true otherwise; GetAICar reads it to decide whether a forward
	/// car may roll a lane change.
	/// </summary>
	public bool changeFlag=false;
	
	/// <summary>
	/// Lanes already reserved as lane-change targets in this wave (1 = taken), so two cars never
	/// steer into the same lane; Update resets it before each wave.
	/// </summary>
	public int [] occupiedPath=new int[4]{0,0,0,0};
	/// <summary>
	/// Lanes already given a car in this wave (1 = taken); ChoosePath fills it and Update resets
	/// it.
	/// </summary>
	public int[] carPath=new int[4]{0,0,0,0};
    public tempRoadInfo tempRoad;
	public int maxNum;
    /// <summary>
    /// Type of the last car requested, so GetAICar can avoid the same type twice in a row.
    /// </summary>
    public CARTYPE preType;
    /// <summary>
    /// Set by NeedATruck when a truck is due and cleared once one is placed.
    /// </summary>
    public bool needTruck;
    public AIPool aiPool;
    public float changeRate;
    /// <summary>
    /// Multiplier on the upper speed bound, rerolled for each car in GetAICar.
    /// </summary>
    public float lowSpeedRate = 0;

    /// <summary>
    /// Distance block in which a special vehicle was last scheduled (1500 units for trucks, 700 for
    /// securicars), so each block schedules at most one.
    /// </summary>
    public int placeTruckCount = 0;
    public int placeSecuriCarCount = 0;

	// Use this for initialization
	void Start () 
	{	
	}
    
    /// <summary>
    /// 路面是否没有车辆的检查
    /// </summary>
    /// <returns></returns>
    public bool CheckRoad()
    {
        // Returns true only when every lane list in roadCondition is empty; an empty pathInfo list
        // also gives true.
        bool flag = true;
        for (int i = 0; i < roadCondition.pathInfo.Count; i++)
        {
            if (roadCondition.pathInfo[i].aiCars.Count > 0)
            {
                flag = false;
                break;
            }
        }
        return flag;
    }

    /// <summary>
    /// 计算场上ai总数
    /// </summary>
    /// <returns></returns>
    public int CountAI()
    {
        // Sums cars over all lanes; Update skips a wave while this total is ten or more.
        int count = 0;
        for (int i = 0; i < roadCondition.pathInfo.Count; i++)
        {
            count += roadCondition.pathInfo[i].aiCars.Count;
        }
        return count;
    }

	void Update()
	{
		tempTime += Time.deltaTime;
		// A wave fires when the interval ends, or at once when the road holds no AI car at all.
		if(tempTime >= FLASHTIME || CheckRoad())
		{
			// No waves are spawned while GlobalInf.isCrash is set; tempTime keeps growing, so a
			// wave fires as soon as the flag clears.
			if(!GlobalInf.isCrash)
			{
                // tempTime is not reset here, so this check repeats every frame until the count
                // drops below ten.
                if (CountAI() > 9)
                {
                    return;
                }
				// The order matters. CalPos sets the posZ and roadIndex that CheckEmpty and
				// DoAddLine read, and the lane arrays must be cleared before DoAddLine fills them.
				CalPos();
				tempTime = 0f;
				CheckEmpty();
                
				occupiedPath[0]=0;
				occupiedPath[1]=0;
				occupiedPath[2]=0;
				occupiedPath[3]=0;
				
				carPath[0]=0;
				carPath[1]=0;
				carPath[2]=0;
				carPath[3]=0;
				
				if(!stopFlash)
				{
                    
					// Cars spawn at this object's own transform, which CalPos has just placed.
					DoAddLine(gameObject,mnRoad.tempRoad);
                    
					// Higher levels draw shorter intervals, so waves come faster; any level beyond
					// 5 uses the 0.2 to 0.9 second range.
					switch(LevelController.levelNum)
					{
					case 0:
						FLASHTIME=Random.Range(1.2f,1.8f);
						break;
					case 1:
						FLASHTIME=Random.Range(1f,1.5f);
						break;
					case 2:
						FLASHTIME=Random.Range(0.8f,1.3f);
						break;
					case 3:
						FLASHTIME=Random.Range(0.6f,1.2f);
						break;
					case 4:
						FLASHTIME=Random.Range(0.4f,1.1f);
						break;
					case 5:
						FLASHTIME=Random.Range(0.3f,1f);
						break;
					default:
						FLASHTIME=Random.Range(0.2f,0.9f);
						break;
					}
				}
			}
		}
	}

	public void CalPos()
	{
        // roadIndex becomes the last road that starts behind the spawn z, and pathIndex the last
        // path point of that road behind it.
        posZ = player.transform.position.z + DISTANCE;

        roadIndex = InWhichRoad(posZ, mnRoad.tempRoad);
		pathIndex = InWhichPathPoint(posZ,roadIndex, mnRoad.tempRoad);

        // Spawning halts when the road at roadIndex in tempRoad is DIVIDE; stopFlash stays true
        // until a later call lands elsewhere.
        if (tempRoad.roadList[roadIndex].roadType == ROADTYPE.DIVIDE)
        {
            stopFlash = true;
            return;
        }
		
		// A pathIndex of -1 means posZ is before this road's first path point, so the segment runs
		// from the previous road's last point to this road's first point.
		if(pathIndex<0)
		{
            if (mnRoad.tempRoad.roadList[roadIndex - 1].roadType == ROADTYPE.DIVIDE)
            {
                stopFlash = true;
                return;
            }
			prePath=mnRoad.tempRoad.roadList[roadIndex-1].path[mnRoad.tempRoad.roadList[roadIndex-1].path.Count-1];
			nextPath=mnRoad.tempRoad.roadList[roadIndex].path[0];
			stopFlash=false;
		}
		else if(pathIndex<mnRoad.tempRoad.roadList[roadIndex].path.Count-1) //roadIndex内
		{
			prePath=mnRoad.tempRoad.roadList[roadIndex].path[pathIndex];
			nextPath=mnRoad.tempRoad.roadList[roadIndex].path[pathIndex+1];
			stopFlash=false;
		}
		else //连接两个road
		{
			// posZ is past the road's last point, so the segment bridges to the first point of the
			// next road.
			prePath=mnRoad.tempRoad.roadList[roadIndex].path[pathIndex];
			nextPath=mnRoad.tempRoad.roadList[roadIndex+1].path[0];
			stopFlash=false;
		}

		// Equal forwards mean a straight segment. dot is the cosine between prePath's forward and
		// the world-z offset, so the object moves dot times that offset toward nextPath. Example:
		// forward (0,0,1), prePath at z 100 and posZ 120 give dot 1 and a point 20 units along the
		// segment.
		if(prePath.transform.forward == nextPath.transform.forward)
		{
			Vector3 distance=new Vector3(0,0,posZ-prePath.transform.position.z);
			float dot=Vector3.Dot(prePath.transform.forward.normalized,distance.normalized);
			transform.position=prePath.transform.position+dot*distance.magnitude*(nextPath.transform.position-prePath.transform.position).normalized;
			transform.forward=prePath.transform.forward;
		}
		else
		{	
			// Otherwise the segment is an arc. The object is projected from the circle centre
			// toward (prePath.x, prePath.y, posZ) and placed at radius circleLength.
			CalCirclePoint(prePath,nextPath);
			Vector3 distance=(new Vector3(prePath.transform.position.x,prePath.transform.position.y,posZ)-circlePoint).normalized;
			transform.position=circlePoint+distance*circleLength;
			
			// Forward is the radial direction turned 90 degrees about y, with the sign set by the
			// side of the centre, so the car faces along the arc. Example: a centre on the right
			// gives radial (-1,0,0), which yields forward (0,0,1).
			if(circleRight)
			{
				transform.forward=new Vector3(distance.z,distance.y,-distance.x);
			}
			else
			{
				transform.forward=new Vector3(-distance.z,distance.y,distance.x);
			}
		}
	}
	
	/// <summary>
    /// 检查路面是否为空
	/// </summary>
	public void CheckEmpty()
	{
		// Assumes four lanes in both pathFlag and roadCondition.pathInfo. A lane counts as busy if
		// any of its cars is within 10 units of the spawn z, ahead or behind.
		for(int i=0;i<4;i++)
		{
			pathFlag[i]=false;
			for(int j=0;j<roadCondition.pathInfo[i].aiCars.Count;j++)
			{
				if(Mathf.Abs(roadCondition.pathInfo[i].aiCars[j].transform.position.z-posZ)<10)
				{
					pathFlag[i]=true;
					break;
				}
			}
		}
	}


    /// <summary>
    /// 判断某车辆（标记的前一定范围内）位于哪段路面
    /// </summary>
    /// <param name="posZ"></param>
    /// <param name="tpRoad"></param>
    /// <returns></returns>
	public int InWhichRoad(float posZ,tempRoadInfo tpRoad)
	{
		// Scanning from the end returns the highest index whose start z is below posZ; with roads
		// ordered by increasing z, that is the road containing posZ. It returns -1 when every road
		// starts at or beyond posZ.
		for(int i=tpRoad.roadList.Count-1;i>=0;i--)
		{
			if(tpRoad.roadList[i].transform.position.z < posZ)
			{
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
    /// 判断某车辆（标记的前一定范围内）位于该段路面哪个路径点之后
	/// </summary>
	/// <param name="posZ"></param>
	/// <param name="roadIndex"></param>
	/// <param name="tpRoad"></param>
	/// <returns></returns>
	public int InWhichPathPoint(float posZ,int roadIndex,tempRoadInfo tpRoad)
	{
		// The same backward scan over the road's path points; -1 means posZ is before the first
		// point.
		for(int j=tpRoad.roadList[roadIndex].path.Count-1;j>=0;j--)
		{
			if(tpRoad.roadList[roadIndex].path[j].transform.position.z < posZ)
			{
				return j;
			}
		}
		return -1;
	}
	
    /// <summary>
    /// 计算相邻两条道路上AI的可能所处位置所形成的一个圆
    /// </summary>
    /// <param name="source"></param>
    /// <param name="to"></param>
	public void CalCirclePoint(GameObject source,GameObject to)
	{
		// dis is the chord from source to target. The target's forward, seen in source's local
		// space, has positive x when the path turns right, which puts the centre on source's right
		// axis; otherwise it goes on the left.
		Vector3 dis=to.transform.position-source.transform.position;
		Vector3 localCur=source.transform.InverseTransformDirection(to.transform.forward);
		if(localCur.x>0)
		{
			// The centre lies on the side axis at equal distance from both points, which gives
			// radius = half the chord length divided by the cosine between chord and axis.
			// Example: source at the origin facing +z and target at (10,0,10) give chord 14.14,
			// cosine 0.707, radius 10 and centre (10,0,0).
			circleLength=dis.magnitude/2/Vector3.Dot(dis.normalized,source.transform.right.normalized);
			circlePoint=source.transform.position+source.transform.right.normalized*circleLength;
			circleRight=true;
		}
		else
		{
			circleLength=dis.magnitude/2/Vector3.Dot(dis.normalized,source.transform.right.normalized*-1);
			circlePoint=source.transform.position+source.transform.right.normalized*circleLength*-1;
			circleRight=false;
		}
	}
	
	public void DoAddLine(GameObject plPoint,tempRoadInfo tpRoad)
	{
		float width=0f;
		int path=0;

        // tempRate is one of 0.00 to 0.99. The level's carNumRate entries act as cumulative
        // chances for 1, 2 or 3 cars, and the remainder gives 4. Example: rates 0.4, 0.3 and 0.2
        // with tempRate 0.75 fall in [0.7, 0.9) and give 3.
        float tempRate = Random.Range(0, 100) / 100f;

        if (tempRate < LevelController.carNumRate[LevelController.levelNum][0])
        {
            maxNum = 1;
        }
        else if (tempRate >= LevelController.carNumRate[LevelController.levelNum][0] && tempRate < (LevelController.carNumRate[LevelController.levelNum][0] + LevelController.carNumRate[LevelController.levelNum][1]))
        {
            maxNum = 2;
        }
        else if (tempRate >= (LevelController.carNumRate[LevelController.levelNum][0] + LevelController.carNumRate[LevelController.levelNum][1])
            && tempRate < (LevelController.carNumRate[LevelController.levelNum][0] + LevelController.carNumRate[LevelController.levelNum][1] + 
                                LevelController.carNumRate[LevelController.levelNum][2]))
        {
            maxNum = 3;
        }
        else
        {
            maxNum = 4;
        }

		// FOUR_TWO, TWO_FOUR and NARROW roads allow at most two cars per wave.
		if(tpRoad.roadList[roadIndex].roadType==ROADTYPE.FOUR_TWO ||
			tpRoad.roadList[roadIndex].roadType==ROADTYPE.TWO_FOUR||
            tpRoad.roadList[roadIndex].roadType == ROADTYPE.NARROW)
		{
			if(maxNum>2)
			{
				maxNum=2;
			}
		}
		twoWayFlag=false;
		// Each iteration tries one car. An unavailable lane, or one that CheckEmpty flagged, just
		// uses up the iteration, so a wave can place fewer than maxNum cars.
		for(int i=0;i<maxNum;i++)
		{
			path=ChoosePath();
			if(path==-1)
				continue;
			if(pathFlag[path])
				continue;
			
			if(tpRoad.roadList[roadIndex].roadType==ROADTYPE.FOUR_TWO ||
				tpRoad.roadList[roadIndex].roadType==ROADTYPE.TWO_FOUR||
                tpRoad.roadList[roadIndex].roadType == ROADTYPE.NARROW)
			{
				changeFlag=false;
				if(twoWayFlag)
				{
					continue;
				}
				// Outer lanes are rejected on narrow roads, and i-- retries the same iteration.
				// The loop still ends because ChoosePath marks every lane it returns and gives -1
				// once all four are marked.
				if(path==0||path==3)
				{
					i--;
					continue;
				}
			}
			else
			{
				changeFlag=true;
			}

            // In two-way country mode, lane 0 is skipped on a BEGIN road unless the first four
            // roads are all BEGIN. This reads roadList[0] to [3], so the list needs at least four
            // roads.
            if (GameModeInfo.gameMode == GAMEMODE.TWO_WAY && 
                tpRoad.roadList[1].roadStyle == ROADSTYLE.COUNTRY)
            {
                if (tpRoad.roadList[roadIndex].roadType == ROADTYPE.BEGIN && 
                    (tpRoad.roadList[0].roadType != ROADTYPE.BEGIN || 
                    tpRoad.roadList[1].roadType != ROADTYPE.BEGIN || 
                    tpRoad.roadList[2].roadType != ROADTYPE.BEGIN ||
                    tpRoad.roadList[3].roadType != ROADTYPE.BEGIN
                    )&& path == 0)
                {
                    continue;
                }
            }
			
			// Lane offsets are 3.5 units apart and centred on the spawn point: lanes 0 to 3 sit at
			// -5.25, -1.75, 1.75 and 5.25 along its right axis.
			AIMoveCtrl aiMove=GetAICar(path);
			switch(aiMove.aiCar.pathNum)
			{
			case 0:width=-5.25f;break;
			case 1:width=-1.75f;break;
			case 2:width=1.75f;break;
			case 3:width=5.25f;break;
			}
			
			aiMove.transform.position=plPoint.transform.position;
			aiMove.transform.position+=plPoint.transform.right*width;

			// Half the time, outside the beach scene and off LEFT, RIGHT and DIVIDE roads, the car
			// is set 5 units back so a wave does not form a straight row.
			if(GlobalInf.sence_Style != SENCE_STYLE.BEACH && 
                Random.Range(0,2)>0 && 
                tpRoad.roadList[roadIndex].roadType!=ROADTYPE.LEFT &&
				tpRoad.roadList[roadIndex].roadType!=ROADTYPE.RIGHT&&
                tpRoad.roadList[roadIndex].roadType!=ROADTYPE.DIVIDE)
			{
				aiMove.transform.position+=plPoint.transform.forward*-5;
			}
			
			// Forward cars follow the road's path points in order. prePath is the last point of
			// the previous road, or, for road 0, the last point of the final road in tempRoad.
			if(GameModeInfo.gameMode==GAMEMODE.ONE_WAY)
			{
				aiMove.transform.forward=plPoint.transform.forward;
				aiMove.curRoad=tpRoad.roadList[roadIndex];
				for(int j=0; j<tpRoad.roadList[roadIndex].path.Count; j++)
					aiMove.pathList.Add(tpRoad.roadList[roadIndex].path[j]);
				if(roadIndex==0)
				{
					aiMove.prePath=tempRoad.roadList[tempRoad.roadList.Count-1].path[tempRoad.roadList[tempRoad.roadList.Count-1].path.Count-1];
				}
				else
				{
					aiMove.prePath=tpRoad.roadList[roadIndex-1].path[tpRoad.roadList[roadIndex-1].path.Count-1];
				}
			}
			else if(GameModeInfo.gameMode==GAMEMODE.TWO_WAY)
			{
				// In two-way mode, lanes 2 and 3 run with the player as above. Lanes 0 and 1 face
				// the other way, walk the path points in reverse and start from the road's last
				// point.
				if(path>=2)
				{
					aiMove.transform.forward=plPoint.transform.forward;
					aiMove.curRoad=tpRoad.roadList[roadIndex];
					for(int j=0; j<tpRoad.roadList[roadIndex].path.Count; j++)
					{
						aiMove.pathList.Add(tpRoad.roadList[roadIndex].path[j]);
					}
					if(roadIndex==0)
					{
						aiMove.prePath=tempRoad.roadList[tempRoad.roadList.Count-1].path[tempRoad.roadList[tempRoad.roadList.Count-1].path.Count-1];
					}
					else
					{
						aiMove.prePath=tpRoad.roadList[roadIndex-1].path[tpRoad.roadList[roadIndex-1].path.Count-1];
					}
				}
				else
				{
					aiMove.transform.forward=plPoint.transform.forward*-1;
					aiMove.curRoad=tpRoad.roadList[roadIndex];
					for(int j=aiMove.curRoad.path.Count-1;j>=0;j--)
					{
						aiMove.pathList.Add(aiMove.curRoad.path[j]);
					}
					aiMove.prePath=aiMove.curRoad.path[aiMove.curRoad.path.Count-1];
				}
			}

            // In a four-car wave, the car of the third iteration gets a fixed speed of 5.1, which
            // replaces the one GetAICar rolled.
            if (maxNum == 4 && i==2)
            {
                aiMove.aiCar.speed = 5.1f;
            }
						
			// Registering the car in roadCondition makes it count for CheckRoad, CountAI and
			// CheckEmpty.
			roadCondition.AddCar(aiMove.aiCar.pathNum,aiMove);
			// In one-way mode this blocks further cars in the wave, but only on narrow roads,
			// since twoWayFlag is read nowhere else.
			if(GameModeInfo.gameMode==GAMEMODE.ONE_WAY)
			{
				twoWayFlag=true;
			}
		}
	}

	
	public int ChoosePath()
	{
		// Starting at a random lane, this checks up to four lanes in cyclic order and claims the
		// first whose carPath is 0. Example: a start of 2 with lanes 1 and 2 taken returns 3. When
		// all four lanes are taken it returns -1.
		int pos=Random.Range(0,4);
		bool another=true;
		int count=0;
		
		while(another)
		{
			count++;
			if(count>4)
				break;
			
			if(carPath[pos]==0)
			{
				carPath[pos]=1;
				another=false;
				return pos;
			}
			else
			{
				pos=(pos+1)%4;
			}
		}
		return -1;
	}
	
	public AIMoveCtrl GetAICar(int pathNum)
	{
        CARTYPE type;
        // tempTypeRate is one of 0.00 to 1.00. NeedATruck runs first so that needTruck is current.
        float tempTypeRate = Random.Range(0, 101) / 100f;
        NeedATruck();
        // Oncoming two-way lanes never get the scheduled truck or securicar and pick by the
        // level's two carType thresholds. Below the first, the type is GOODSTRUCK or one of 6 to
        // 7; between the two, one of 0 to 2 or 0 to 1 by scene; otherwise one of 3 to 5 or 3 to 4.
        // A value equal to the first threshold goes to the last branch.
        if (GameModeInfo.gameMode == GAMEMODE.TWO_WAY && pathNum <= 1)
        {
            if (tempTypeRate < LevelController.carType[LevelController.levelNum][0])
            {
                if (GlobalInf.sence_Style == SENCE_STYLE.RANDOM || GlobalInf.sence_Style == SENCE_STYLE.COUNTRY)
                {
                    type = CARTYPE.GOODSTRUCK;
                }
                else
                {
                    type = (CARTYPE)Random.Range(6, 8);
                    // A repeat of preType is bumped to the other type in the range: 7 becomes
                    // (7+1-6)%2+6 = 6, and 6 becomes 7.
                    if (type == preType)
                    {
                        type = (CARTYPE)(((int)type + 1 - 6) % 2 + 6);
                    }
                }
            }
            else if (tempTypeRate > LevelController.carType[LevelController.levelNum][0] && tempTypeRate < LevelController.carType[LevelController.levelNum][1])
            {
                if (GlobalInf.sence_Style == SENCE_STYLE.BEACH || GlobalInf.sence_Style == SENCE_STYLE.RANDOM || GlobalInf.sence_Style == SENCE_STYLE.COUNTRY)
                {
                    type = (CARTYPE)Random.Range(0, 3);
                    if (type == preType)
                    {
                        type = (CARTYPE)(((int)type + 1) % 3);
                    }
                }
                else
                {
                    type = (CARTYPE)Random.Range(0, 2);
                    if (type == preType)
                    {
                        type = (CARTYPE)(((int)type + 1) % 2);
                    }
                }
            }
            else
            {
                if (GlobalInf.sence_Style == SENCE_STYLE.COUNTRY || GlobalInf.sence_Style == SENCE_STYLE.BEACH || GlobalInf.sence_Style == SENCE_STYLE.RANDOM)
                {
                    type = (CARTYPE)Random.Range(3, 6);
                }
                else
                {
                    type = (CARTYPE)Random.Range(3, 5);

                    // In the city scene, MINIBUS is replaced by SUV.
                    if (GlobalInf.sence_Style == SENCE_STYLE.CITY && type == CARTYPE.MINIBUS)
                    {
                        type = CARTYPE.SUV;
                    }
 
                }

                // Repeat avoidance cycles within 3 to 5 in the country scene and within 3 to 4
                // elsewhere, so in beach or random scenes a repeated 5 becomes (5-3+1)%2+3 = 4.
                if (type == preType)
                {
                    if (GlobalInf.sence_Style == SENCE_STYLE.COUNTRY)
                    {
                        type = (CARTYPE)(((int)type - 3 + 1) % 3 + 3);
                    }
                    else
                    {
                        type = (CARTYPE)(((int)type - 3 + 1) % 2 + 3);
                    }
                }
            }
        }
        else
        {
            // A scheduled truck goes only into inner lanes 1 or 2, and only while the pool's
            // truckFlag is clear; placing one clears needTruck and sets the flag. Otherwise a due
            // securicar takes priority over the random types.
            if (needTruck && pathNum != 0 && 
                pathNum != 3 && !aiPool.truckFlag)
            {
                needTruck = false;
                type = CARTYPE.TRUCK;
                aiPool.truckFlag = true;
            }
            else if (NeedASecuricar())
            {
                type = CARTYPE.SECURICAR;
                aiPool.securicarFlag = true;
            }
            else
            {
                if (tempTypeRate < LevelController.carType[LevelController.levelNum][0])
                {
                    if (GlobalInf.sence_Style == SENCE_STYLE.RANDOM || GlobalInf.sence_Style == SENCE_STYLE.COUNTRY)
                    {
                        type = CARTYPE.GOODSTRUCK;
                    }
                    else
                    {
                        type = (CARTYPE)Random.Range(6, 8);
                        if (type == preType)
                        {
                            type = (CARTYPE)(((int)type + 1 - 6) % 2 + 6);
                        }
                    }
                }
                else if (tempTypeRate > LevelController.carType[LevelController.levelNum][0]
                    && tempTypeRate < LevelController.carType[LevelController.levelNum][1])
                {
                    if (GlobalInf.sence_Style == SENCE_STYLE.BEACH || GlobalInf.sence_Style == SENCE_STYLE.RANDOM || GlobalInf.sence_Style == SENCE_STYLE.COUNTRY)
                    {
                        type = (CARTYPE)Random.Range(0, 3);
                        if (type == preType)
                        {
                            type = (CARTYPE)(((int)type + 1) % 3);
                        }
                    }
                    else
                    {
                        type = (CARTYPE)Random.Range(0, 2);
                        if (type == preType)
                        {
                            type = (CARTYPE)(((int)type + 1) % 2);
                        }
                    }
                }
                else
                {
                    if (GlobalInf.sence_Style == SENCE_STYLE.COUNTRY || GlobalInf.sence_Style == SENCE_STYLE.BEACH || GlobalInf.sence_Style == SENCE_STYLE.RANDOM)
                    {
                        type = (CARTYPE)Random.Range(3, 6);
                    }
                    else
                    {
                        type = (CARTYPE)Random.Range(3, 5);

                        if (GlobalInf.sence_Style == SENCE_STYLE.CITY && type == CARTYPE.MINIBUS)
                        {
                            type = CARTYPE.SUV;
                        }

                    }

                    if (type == preType)
                    {
                        if (GlobalInf.sence_Style == SENCE_STYLE.COUNTRY)
                        {
                            type = (CARTYPE)(((int)type - 3 + 1) % 3 + 3);
                        }
                        else
                        {
                            type = (CARTYPE)(((int)type - 3 + 1) % 2 + 3);
                        }
                    }
                }
            }
        }

        // Recorded so that the next call avoids repeating this type.
        preType = type;

        AIMoveCtrl aiMove = aiPool.GetAICar(type);
        // The truck's load collider is enabled again on each fetch from the pool.
        if (aiMove.aiCar.carType == CARTYPE.TRUCK)
        {
            aiMove.aiCar.loadTruck.collider.enabled = true;
        }

        aiMove.aiCar.pathNum = pathNum;
 
        // Each light is optional; any light present is hidden.
        if (aiMove.aiCar.redLight != null)
        {
            aiMove.aiCar.redLight.renderer.enabled = false;
        }
        if (aiMove.aiCar.L_YellowLight != null)
        {
            aiMove.aiCar.L_YellowLight.renderer.enabled = false;
        }
        if (aiMove.aiCar.R_YellowLight != null)
        {
            aiMove.aiCar.R_YellowLight.renderer.enabled = false;
        }

        // One-way cars all drive forward; in two-way mode, lanes 0 and 1 drive against the player.
        if (GameModeInfo.gameMode == GAMEMODE.ONE_WAY)
        {
            aiMove.aiCar.directionForward=true;
        }
        else if(GameModeInfo.gameMode==GAMEMODE.TWO_WAY)
        {
            if(pathNum<=1)
            {
                aiMove.aiCar.directionForward=false;
                aiMove.transform.eulerAngles = new Vector3(0,180,0);
            }
            else
            {
                aiMove.aiCar.directionForward=true;
            }
        }
	
		// Only forward cars, and only while changeFlag is true, can roll a lane change, with the
		// level's changePathRate as the chance.
		if(aiMove.aiCar.directionForward)
		{
            if (changeFlag)
            {
                changeRate = Random.Range(0, 101) / 100f;
                if (changeRate < LevelController.changePathRate[LevelController.levelNum])
                {
                    aiMove.aiCar.needChangePath = true;
                }
            } 
		}
		
		// occupiedPath reserves target lanes so that no two cars in a wave merge into the same
		// lane; if the wanted target is taken, the change is cancelled. A middle lane moves away
		// from an already reserved neighbour, or picks a side at random when both are free.
		if(aiMove.aiCar.needChangePath)
		{
        switch(aiMove.aiCar.pathNum)
            {
            case 0:
                if(occupiedPath[1]!=1)
                {
                    aiMove.aiCar.nextPath=1;
                    occupiedPath[1]=1;
                }
                else
                {
                    aiMove.aiCar.needChangePath=false;
                }
                break;
            case 1:
                if(occupiedPath[0]==1 && occupiedPath[2]==0)
                {
                    aiMove.aiCar.nextPath=2;
                    occupiedPath[2]=1;
                }
                else if(occupiedPath[2]==1 && occupiedPath[0]==0)
                {
                    aiMove.aiCar.nextPath=0;
                    occupiedPath[0]=1;
                }
                else if(occupiedPath[2]==0 && occupiedPath[0]==0)
                {
                    aiMove.aiCar.nextPath=(Random.Range(0,2)>0)?0:2;
                    occupiedPath[aiMove.aiCar.nextPath]=1;
                }
                else
                {
                    aiMove.aiCar.needChangePath=false;
                }
                break;
            case 2:
                if(GameModeInfo.gameMode==GAMEMODE.ONE_WAY)
                {
                    if(occupiedPath[1]==1 && occupiedPath[3]==0)
                    {
                        aiMove.aiCar.nextPath=3;
                        occupiedPath[3]=1;
                    }
                    else if(occupiedPath[3]==1 && occupiedPath[1]==0)
                    {
                        aiMove.aiCar.nextPath=1;
                        occupiedPath[1]=1;
                    }
                    else if(occupiedPath[1]==0 && occupiedPath[3]==0)
                    {
                        aiMove.aiCar.nextPath=(Random.Range(0,2)>0)?1:3;
                        occupiedPath[aiMove.aiCar.nextPath]=1;
                    }
                    else
                    {
                        aiMove.aiCar.needChangePath=false;

                    }
                }
                else
                {
                    // In two-way mode lane 1 carries oncoming traffic, so lane 2 may only move to
                    // lane 3.
                    if(occupiedPath[3]==0)
                    {
                        aiMove.aiCar.nextPath=3;
                        occupiedPath[3]=1;
                    }
                    else
                    {
                        aiMove.aiCar.needChangePath=false;
                    }
                }
                break;
            case 3:
                if(occupiedPath[2]==0)
                {
                    aiMove.aiCar.nextPath=2;
                    occupiedPath[2]=1;
                }
                else
                {
                    aiMove.aiCar.needChangePath=false;
                }
                break;
            }
		}

        // One car in three keeps the full upper speed bound, and the rest have it cut to 40
        // percent. Example: a size range of 10 to 30 becomes 10 to 12.
        if (Random.Range(0, 3) == 2)
        {
            lowSpeedRate = 1f;
        }
        else
        {
            lowSpeedRate = 0.4f;
        }

        // The speed range comes from the carSpeed row for the car's size: row 0 for small, 1 for
        // middle, 2 for big.
        if(aiMove.aiCar.carSize == CARSIZE.SMALL)
            {
                aiMove.aiCar.speed=Random.Range(LevelController.carSpeed[0][0],LevelController.carSpeed[0][1]*lowSpeedRate);
            }
        else if(aiMove.aiCar.carSize == CARSIZE.MIDDLE)
            {
                aiMove.aiCar.speed=Random.Range(LevelController.carSpeed[1][0],LevelController.carSpeed[1][1]*lowSpeedRate);
            }
        else if(aiMove.aiCar.carSize == CARSIZE.BIG)
            {
                aiMove.aiCar.speed=Random.Range(LevelController.carSpeed[2][0],LevelController.carSpeed[2][1]*lowSpeedRate);
            }
        return aiMove;
    }


    /// <summary>
    /// 是否该放一辆卡车
    /// </summary>
    public void NeedATruck()
    {
        // sumDistance is split into 1500-unit blocks. A truck is scheduled once per block, in its
        // last 100 units, if no truck is flagged in the pool. Example: 4450 gives block 2 and
        // remainder 1450, so needTruck becomes true and placeTruckCount becomes 2; nothing more
        // happens until block 3.
        if (!needTruck && placeTruckCount != ((int)LevelController.sumDistance / 1500))
        {
            if (LevelController.sumDistance % 1500 > 1400 && !aiPool.truckFlag)
            {
                placeTruckCount = (int)LevelController.sumDistance / 1500;
                needTruck = true;
            }
            else
            {
                needTruck = false;
            }
        }
    }

    public bool NeedASecuricar()
    {
        // The same scheme with 700-unit blocks. In the last 100 units of a new block, with no
        // securicar flagged, this returns true once and records the block. Example: 1350 gives
        // block 1 and remainder 650, so it returns true.
        if (placeSecuriCarCount != ((int)LevelController.sumDistance / 700))
        {
            if (LevelController.sumDistance % 700 > 600 && !aiPool.securicarFlag)
            {
                placeSecuriCarCount = (int)LevelController.sumDistance / 700;
                return true;
            }
            return false;
        }
        else
        {
            return false;
        }
    }
}
