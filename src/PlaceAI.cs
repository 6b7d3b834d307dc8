/*
 * Spawns AI traffic ahead of the player's car. Each frame Update finds the AI car furthest ahead
 * and shrinks a countdown gap by how much faster the player is going. When the gap runs out, or no
 * AI car exists, AddANewLine picks a placement point on the main road or on each branch, and
 * DoAddLine puts a random number of cars into distinct lanes. Each car comes from GetAICar, which
 * draws its type from aiPool and sets its direction, lane-change target and speed. The
 * point-finding methods share circlePoint and circleLength through CalCirclePoint and calPercent,
 * so CalCirclePoint must run first.
 */
using UnityEngine;

public class PlaceAI : MonoBehaviour {

	/// <summary>
	/// Its speed is the reference that the spawn gap shrinks against in Update.
	/// </summary>
	public CtrlPlayerCar playerCar;
	
	/// <summary>
	/// Per-lane car lists in pathInfo; the last car in each list is treated as the one furthest
	/// ahead in that lane.
	/// </summary>
	public RoadCondition roadCondition;
	public float minDistance;
	public float maxDistance;

	public float minSpeed;
	public float MaxSpeed;

	/// <summary>
	/// Percentage threshold read by NeedANewCar; a higher value makes extra cars in occupied lanes
	/// rarer.
	/// </summary>
	public int rate;
	public float callTime;
	/// <summary>
	/// Main road segments, searched from the end by InWhichRoad, which takes their z positions to
	/// increase with index.
	/// </summary>
	public tempRoadInfo tempRoad;
	/// <summary>
	/// When this or divideRight holds segments, AddANewLine spawns on the branches instead of on
	/// tempRoad.
	/// </summary>
	public tempRoadInfo divideLeft;
	public tempRoadInfo divideRight;
	public AIPool aiPool;

	/// <summary>
	/// Number of lanes scanned by GetFastestCar and DoAddDivideLine.
	/// </summary>
	public int maxPathNum;
	/// <summary>
	/// Lanes already claimed as lane-change targets in the current line, so two new cars never aim
	/// for the same lane; 1 means claimed.
	/// </summary>
	public int[] occupiedPath = new int[4];
	/// <summary>
	/// Lanes already handed out by ChoosePath in the current line; 1 means used.
	/// </summary>
	public int[] carPath = new int[4];

	/// <summary>
	/// Frame countdown kept by PlaceReserveCar.
	/// </summary>
	public int callFrame;
	public float changeRate;
	/// <summary>
	/// Set by the spawning methods before each GetAICar call; false on narrowing or country
	/// segments, which rules out lane changes there.
	/// </summary>
	public bool changeFlag;

	public int truckCount;
	public int MAXTRUCKNUM;

	public GameModeInfo gameMode;
	/// <summary>
	/// Remaining distance before the next line is spawned, reduced each frame by the closing speed.
	/// </summary>
	public float btnDistance;
	/// <summary>
	/// Gap ahead of the front car at which a new line is placed; redrawn from the level's range
	/// each time a line is due.
	/// </summary>
	public float DISTANCE ;
	/// <summary>
	/// Refreshed every Update; null means no lane has any AI car.
	/// </summary>
	public AIMoveCtrl fastestCar;
	/// <summary>
	/// Scene object that is moved and turned to mark where the next line of cars goes; its
	/// transform, not a return value, carries the result.
	/// </summary>
	public GameObject placePoint;


	
	/* 以下变量为计算圆弧点的 */
	public float circleLength;
	/// <summary>
	/// Circle centre set by CalCirclePoint and read by calPercent; circleLength holds the matching
	/// radius.
	/// </summary>
	public Vector3 circlePoint;

	/// <summary>
	/// Set by CalPlacePoint when the target falls on a beach turn or before a divide's branch
	/// point; AddANewLine clears it and skips that line.
	/// </summary>
	public bool inDivide;
	public bool flashALine;
	/// <summary>
	/// Type of the last car drawn, so GetAICar can avoid two cars of the same type in a row.
	/// </summary>
	public CARTYPE preType;

	/// <summary>
	/// Stays true from the time NeedATruck sets it until GetAICar actually spawns a truck.
	/// </summary>
	public bool needTruck;

	/// <summary>
	/// Reset per DoAddLine call; in one-way mode it becomes true after the first placed car, which
	/// limits narrowing segments to one car.
	/// </summary>
	public bool twoWayFlag;//方向双车道使用的

	void Start () {
		// The first line waits the full inspector distance.
		btnDistance = DISTANCE;
	}
	
	void Update () {
		// The frontmost car is picked by z position, not by speed.
		fastestCar = GetFastestCar();
		// With no AI car at all, a line is spawned at once in flash mode, which places it just
		// past the second-to-last road segment and slows those cars down.
		if(fastestCar == null){
			btnDistance = DISTANCE;
			flashALine = true;
			AddANewLine();
		} else {
			//经过计算时，车辆靠近新添加车辆所在的位置，则减小btnDistance
			btnDistance += (fastestCar.aiCar.speed - playerCar.speed) * Time.deltaTime;
			// Example: front AI car at 20 and player at 30 units per second take 10 per second off
			// the gap, so a DISTANCE of 100 runs out after about 10 seconds.
			if(btnDistance <= 0){
				// Levels 0 to 4 each use their own carDistance range; any other level reuses the
				// range of level 2.
				switch(LevelController.levelNum){
				case 0:
					DISTANCE = Random.Range(LevelController.carDistance[0][0],LevelController.carDistance[0][1]);
					break;
				case 1:
					DISTANCE = Random.Range(LevelController.carDistance[1][0],LevelController.carDistance[1][1]);
					break;
				case 2:
					DISTANCE = Random.Range(LevelController.carDistance[2][0],LevelController.carDistance[2][1]);
					break;
				case 3:
					DISTANCE = Random.Range(LevelController.carDistance[3][0],LevelController.carDistance[3][1]);
					break;
				case 4:
					DISTANCE = Random.Range(LevelController.carDistance[4][0],LevelController.carDistance[4][1]);
					break;
				default:
					DISTANCE = Random.Range(LevelController.carDistance[2][0],LevelController.carDistance[2][1]);
					break;
				}

				btnDistance = DISTANCE;
				flashALine = false;
				AddANewLine();
			}
		}
	}

	/* 添加下一条线路上的车辆 */
	public void AddANewLine(){
		// Both lane-bookkeeping arrays start clear for each new line.
		occupiedPath[0] = 0;occupiedPath[1] = 0;occupiedPath[2] = 0;occupiedPath[3] = 0;
		carPath[0] = 0;carPath[1] = 0;carPath[2] = 0;carPath[3] = 0;
		if(GameModeInfo.gameMode == GAMEMODE.ONE_WAY){

			// Without branches, one line goes on the main road.
			if(divideLeft.roadList.Count == 0 && divideRight.roadList.Count == 0){
				if(flashALine){
					// Flash placement: 7 units ahead of the second-to-last segment along its
					// forward axis; each such call also takes 50 off DISTANCE.
					placePoint.transform.position = tempRoad.roadList[tempRoad.roadList.Count - 2].transform.position;
					placePoint.transform.position = placePoint.transform.position + tempRoad.roadList[tempRoad.roadList.Count - 2].transform.forward.normalized * 7f;
					DISTANCE -= 50;
				}else if(CalPlacePoint(placePoint) == null && !inDivide){
					return;
				}
				
				// This reads the field; CalPlacePoint setting its own parameter to null does not
				// change it.
				if(placePoint == null){
					return;
				}
				if(inDivide){
					inDivide = false;
					return ;
				}
				DoAddLine(placePoint,tempRoad);
			} else {
				// On branches, the left one gets a line and then the right one; flash mode places
				// each 7 units past its last segment.
				if(flashALine){
					placePoint.transform.position = divideLeft.roadList[divideLeft.roadList.Count - 1].transform.position;
					placePoint.transform.position = placePoint.transform.position + divideLeft.roadList[divideLeft.roadList.Count - 1].transform.forward.normalized * 7f;
				}else{
					CalDividePlacePoint(placePoint,divideLeft);
				}
				DoAddLine(placePoint,divideLeft);
				
				// Only carPath is reset between branches, so each branch may use all four lanes,
				// while lane-change targets claimed on the left stay claimed for the right.
				carPath[0] = 0;carPath[1] = 0;carPath[2] = 0;carPath[3] = 0;
				if(flashALine){
					placePoint.transform.position = divideRight.roadList[divideRight.roadList.Count - 1].transform.position;
					placePoint.transform.position = placePoint.transform.position + divideRight.roadList[divideRight.roadList.Count - 1].transform.forward.normalized * 7f;
				}else{
					CalDividePlacePoint(placePoint,divideRight);
				}
				DoAddLine(placePoint,divideRight);


			}


		} else if(GameModeInfo.gameMode == GAMEMODE.TWO_WAY){

			// Two-way mode follows the one-way main-road logic but fills only the left branch.
			if(divideLeft.roadList.Count == 0 && divideRight.roadList.Count == 0){
				
				if(flashALine){
					placePoint.transform.position = tempRoad.roadList[tempRoad.roadList.Count - 2].transform.position;
					placePoint.transform.position = placePoint.transform.position + tempRoad.roadList[tempRoad.roadList.Count - 2].transform.forward.normalized * 7f;
					DISTANCE -= 50;
				}else if(CalPlacePoint(placePoint) == null && !inDivide){
					return;
				}
				
				if(placePoint == null){
					return;
				}
				if(inDivide){
					inDivide = false;
					return ;
				}
				DoAddLine(placePoint,tempRoad);
				
				
			}else{

				
				if(flashALine){
					placePoint.transform.position = divideLeft.roadList[divideLeft.roadList.Count - 1].transform.position;
					placePoint.transform.position = placePoint.transform.position + divideLeft.roadList[divideLeft.roadList.Count - 1].transform.forward.normalized * 7f;
				}else{
					CalDividePlacePoint(placePoint,divideLeft);
				}
				DoAddLine(placePoint,divideLeft);

			}
			

		}

	}

	/* 为保证最近的车后始终有一辆后续车 */
	public void PlaceReserveCar(tempRoadInfo tpRoad){
		// When the countdown hits zero it is reloaded with the frame count for 0.5 to 1.5 seconds;
		// at 60 frames per second that is 30 to 90 frames.
		if(callFrame == 0){
			callFrame = (int)(Random.Range(1f/2f, 3f/2f) * (1/Time.deltaTime));
		}else{
			callFrame--;
		}
	}
	/// <summary>
	/// For lanes 0 and 1 where NeedANewCar agrees, a pooled car is put 8 units behind the last
	/// segment of tpRoad, shifted sideways to its lane, given that segment's path points, and
	/// registered with roadCondition.
	/// </summary>
	public void AddReserveCar(tempRoadInfo tpRoad){
		AIMoveCtrl aiMove;
		float transPos = 0;

		for(int i=0;i<2;i++){ //只对两个方向的车辆添加后车
			if(NeedANewCar(roadCondition.pathInfo[i])){
				aiMove = GetAICar(i);

				
				// GetAICar set pathNum to i, so only lanes 0 and 1 reach this switch.
				switch(aiMove.aiCar.pathNum){
				case 0:
					transPos = -5.25f;
					break;
				case 1:
					transPos = -1.75f;
					break;
				}
				aiMove.transform.position = tpRoad.roadList[tpRoad.roadList.Count-1].transform.position;
				// The backward step uses the pooled car's current facing, applied before the lane
				// offset.
				aiMove.transform.position -= aiMove.transform.forward * 8f;
				aiMove.transform.position += tpRoad.roadList[tpRoad.roadList.Count-1].transform.right * transPos;
				
				aiMove.curRoad = tpRoad.roadList[tpRoad.roadList.Count - 1];
				for(int j=0;j < tpRoad.roadList[tpRoad.roadList.Count-1].path.Count;j++){
					aiMove.pathList.Add(tpRoad.roadList[tpRoad.roadList.Count-1].path[j]);
				}
				aiMove.prePath = tpRoad.roadList[tpRoad.roadList.Count-1].path[tpRoad.roadList[tpRoad.roadList.Count-1].path.Count - 1];
				roadCondition.AddCar(aiMove.aiCar.pathNum,aiMove);
				
				

				
			}
			
		}
	}

	/* 按概率添加车辆 */
	public void DoAddLine(GameObject plPoint,tempRoadInfo tpRoad){
		float transPos = 0f;
		int carNum; /* 新添加的车辆数（最大四辆，双向道两辆） */
		int pathNum;//计算车辆生成所在的车道
		// Random.Range with ints excludes the maximum, so this yields 0.00 to 1.00 in steps of
		// 0.01.
		float addCarRate = Random.Range(0,101)/100f;
		// Segment index found by the placement point's z; it indexes tpRoad for every car in this
		// line.
		int placePosIndex = InWhichRoad(plPoint.transform.position.z, tpRoad);

		// Cumulative bands from carNumRate: with a row of 0.4, 0.3 and 0.2, a roll of 0.55 gives 2
		// cars, and a roll of 0.9 or above gives 4.
		if(addCarRate < LevelController.carNumRate[LevelController.levelNum][0]){
			carNum = 1;
		} else if(addCarRate >=LevelController.carNumRate[LevelController.levelNum][0] && addCarRate < LevelController.carNumRate[LevelController.levelNum][0] + LevelController.carNumRate[LevelController.levelNum][1]){
			carNum = 2;
		} else if(addCarRate >= LevelController.carNumRate[LevelController.levelNum][0] + LevelController.carNumRate[LevelController.levelNum][1] && addCarRate < LevelController.carNumRate[LevelController.levelNum][0] + LevelController.carNumRate[LevelController.levelNum][1] + LevelController.carNumRate[LevelController.levelNum][2]){
			carNum = 3;
		} else {
			carNum = 4;
		}



		twoWayFlag = false;
		// Skipped iterations still used up a lane in carPath, so fewer cars than carNum may
		// appear.
		for(int i=0;i<carNum;i++){
			
			pathNum = ChoosePath();

			//分时分段代码
			if(tpRoad.roadList[placePosIndex].roadType == ROADTYPE.FOUR_TWO || tpRoad.roadList[placePosIndex].roadType == ROADTYPE.TWO_FOUR || tpRoad.roadList[placePosIndex].roadType == ROADTYPE.NARROW){
				changeFlag = false;
				if (twoWayFlag){
					
						continue;
				}
				if(pathNum == 0 || pathNum == 3){
						continue;
				}

			}else{
				changeFlag = true;
			}

			//方向双车道的代码
			if(GameModeInfo.gameMode == GAMEMODE.TWO_WAY && tpRoad.roadList[1].roadStyle == ROADSTYLE.COUNTRY && tpRoad.roadList[placePosIndex].roadType == ROADTYPE.BEGIN){
				if( (tpRoad.roadList[0].roadType != ROADTYPE.BEGIN || tpRoad.roadList[1].roadType != ROADTYPE.BEGIN || tpRoad.roadList[2].roadType != ROADTYPE.BEGIN || tpRoad.roadList[3].roadType != ROADTYPE.BEGIN)  && i==0){//在这种情况下使得生成的车辆在前方的绿色路面下就能开始切换到正常车中
					continue;
				}
			}


			AIMoveCtrl aiMove = GetAICar(pathNum);
		
			// Lanes lie 3.5 units apart, centred on the placement point along its right axis: lane
			// 0 is furthest left at -5.25, and lane 3 is furthest right at 5.25.
			switch(aiMove.aiCar.pathNum){
			case 0:
				transPos = -5.25f;
				break;
			case 1:
				transPos = -1.75f;
				break;
			case 2:
				transPos = 1.75f;
				break;
			case 3:
				transPos = 5.25f;
				break;
			}
			aiMove.transform.position = plPoint.transform.position;
			//刚生成的车辆布置在loading界面，速度减小
			if(flashALine){
				aiMove.aiCar.speed -= 17;
			}
			// Applied after GetAICar set the speed and stacked with the flash cut, so a flash line
			// on level 0 runs 24 slower.
			if(LevelController.levelNum == 0){
				aiMove.aiCar.speed -= 7;
			}


			aiMove.transform.position += plPoint.transform.right * transPos;
			// Forward cars follow the segment's path points in order; prePath is the last point of
			// the previous segment, or, at index 0, of tempRoad's last segment.
			if(GameModeInfo.gameMode == GAMEMODE.ONE_WAY){
				aiMove.transform.forward = plPoint.transform.forward ;
				aiMove.curRoad = tpRoad.roadList[placePosIndex];
				for(int j=0;j < tpRoad.roadList[placePosIndex].path.Count;j++){
					aiMove.pathList.Add(tpRoad.roadList[placePosIndex].path[j]);
				}
				if(placePosIndex == 0){
					aiMove.prePath = tempRoad.roadList[tempRoad.roadList.Count - 1].path[tempRoad.roadList[tempRoad.roadList.Count - 1].path.Count - 1];
				}else{
					aiMove.prePath = tpRoad.roadList[placePosIndex - 1].path[tpRoad.roadList[placePosIndex - 1].path.Count - 1];
				}
			}else if(GameModeInfo.gameMode == GAMEMODE.TWO_WAY){
				//0、1车道为与行车反向的车道，所以车辆朝向与道路方向应相反
				if(pathNum >= 2){
					aiMove.transform.forward = plPoint.transform.forward ;
					aiMove.curRoad = tpRoad.roadList[placePosIndex];
					for(int j=0;j < tpRoad.roadList[placePosIndex].path.Count;j++){
						aiMove.pathList.Add(tpRoad.roadList[placePosIndex].path[j]);
					}
					if(placePosIndex == 0){
						aiMove.prePath = tempRoad.roadList[tempRoad.roadList.Count - 1].path[tempRoad.roadList[tempRoad.roadList.Count - 1].path.Count - 1];
					}else{
						aiMove.prePath = tpRoad.roadList[placePosIndex - 1].path[tpRoad.roadList[placePosIndex - 1].path.Count - 1];
					}
				}else{
					// Oncoming cars face backwards and walk the segment's path points from the
					// end; prePath is that same segment's last point.
					aiMove.transform.forward = plPoint.transform.forward * -1f;
					aiMove.curRoad = tpRoad.roadList[placePosIndex];
					for(int j= aiMove.curRoad.path.Count - 1;j >= 0;j--){
						aiMove.pathList.Add(aiMove.curRoad.path[j]);
					}
					aiMove.prePath = aiMove.curRoad.path[aiMove.curRoad.path.Count - 1];
				}
			}
			
			// Once registered, the car counts for GetFastestCar and NeedANewCar.
			roadCondition.AddCar(aiMove.aiCar.pathNum,aiMove);

			//方向双车道，两个方向车道只生成一辆
			if(GameModeInfo.gameMode == GAMEMODE.ONE_WAY){
				twoWayFlag = true;
			}
		}
	}

	public int ChoosePath(){
		// Starts at a random lane and steps upward with wraparound to the first lane not yet used
		// in carPath, which it marks. Example: carPath 1,1,0,0 with start 1 returns 2.
		int chosenPath = Random.Range(0,4);
		bool loop = true;
		while(loop){
			if(carPath[chosenPath] != 1){
				carPath[chosenPath] = 1;
				loop = false;
				return chosenPath;
			}else{
				chosenPath = (chosenPath + 1)%4;
				continue;
			}
		}
		return -1;
	}

	/* 分叉处，按概率添加车辆，只有两辆 */
	public void DoAddDivideLine(GameObject plPoint, tempRoadInfo tpRoad){
		float transPos = 0f;
		int carNum = 0; //双向2辆，单向4辆

		for(int pathNum =0;pathNum < maxPathNum;pathNum++){
				//某一车道有空间放置车辆就放置新车
				if(GameModeInfo.gameMode == GAMEMODE.TWO_WAY && pathNum <=1){
					continue;
				}

				if(NeedANewCar(roadCondition.pathInfo[pathNum])){
					if(tpRoad.roadList[tpRoad.roadList.Count-1].roadStyle == ROADSTYLE.COUNTRY){
						changeFlag = false;
						if(carNum == 1){
							return;
						}
						if(pathNum == 0 || pathNum == 3){
							continue;
						}
						
					}else{
						changeFlag = true;
					}
					
					
					// The counter rises before placement, so the call returns on reaching a fourth
					// qualifying lane without placing a car there.
					carNum++;
					if(carNum == 4){
						return;
					}
					
					
					AIMoveCtrl aiMove = GetAICar(pathNum);
					
					switch(aiMove.aiCar.pathNum){
					case 0:
						transPos = -5.25f;
						break;
					case 1:
						transPos = -1.75f;
						break;
					case 2:
						transPos = 1.75f;
						break;
					case 3:
						transPos = 5.25f;
						break;
					}
					aiMove.transform.position = plPoint.transform.position;
					// The segment index is recomputed for every car, although plPoint does not
					// move inside the loop.
					int placePosIndex = InWhichRoad(plPoint.transform.position.z, tpRoad);
					aiMove.transform.position += plPoint.transform.right * transPos;
					aiMove.curRoad = tpRoad.roadList[placePosIndex];
					for(int i=0;i < tpRoad.roadList[placePosIndex].path.Count;i++){
						aiMove.pathList.Add(tpRoad.roadList[placePosIndex].path[i]);
					}
					if(placePosIndex == 0){
						aiMove.prePath = tempRoad.roadList[tempRoad.roadList.Count - 1].path[tempRoad.roadList[tempRoad.roadList.Count - 1].path.Count - 1];
					}else{
						aiMove.prePath = tpRoad.roadList[placePosIndex - 1].path[tpRoad.roadList[placePosIndex - 1].path.Count - 1];
					}
					roadCondition.AddCar(aiMove.aiCar.pathNum,aiMove);
					
				}
				
		}
		
	}

	/* 计算放置点的位置，根据当前园内最快车辆的速度计算 */
	public GameObject CalPlacePoint(GameObject plPoint){
		float posZ; //目标点的坐标
		int pointPos = -1; //点所在的道路在tempRoad.roadList中的位置
		int btnPoint = -1; 
		Vector3 dir;
		float percent,lerpAngle;
		// Target z is the front car's z plus DISTANCE; only segments up to index 4 are used.
		posZ = fastestCar.transform.position.z + DISTANCE;
		//计算当前的点所在的道路序号
		pointPos = InWhichRoad(posZ, tempRoad);
		// If the target lies past segment 4, the nearer target 10 ahead of the front car is tried;
		// if that is still past, there is no placement.
		if(pointPos > 4){
			posZ = fastestCar.transform.position.z + 10f;
			pointPos = InWhichRoad(posZ, tempRoad);
			if(pointPos > 4){
				plPoint = null;
				return null;
			}
		}
		// A target before segment 4, including -1 when it lies before every segment, snaps to 7
		// units past segment 4.
		if(pointPos < 4){
			plPoint.transform.position = new Vector3(tempRoad.roadList[4].transform.position.x,
			                                         tempRoad.roadList[4].transform.position.y,
			                                         tempRoad.roadList[4].transform.position.z + 7f);
			plPoint.transform.forward = tempRoad.roadList[4].transform.forward;
		}else{
			// Straight-like segment types keep the segment's x and y but take the target z.
			if(tempRoad.roadList[pointPos].roadType == ROADTYPE.BEGIN || 
			   tempRoad.roadList[pointPos].roadType == ROADTYPE.NARROW ||
			   tempRoad.roadList[pointPos].roadType == ROADTYPE.FOUR_TWO ||
			   tempRoad.roadList[pointPos].roadType == ROADTYPE.TWO_FOUR||
			   tempRoad.roadList[pointPos].roadType == ROADTYPE.BRIDGE ||
			   tempRoad.roadList[pointPos].roadType == ROADTYPE.BRIDGEBEGIN || tempRoad.roadList[pointPos].roadType == ROADTYPE.CITYCROSS ||
			   tempRoad.roadList[pointPos].roadType == ROADTYPE.BRIDGEEND || tempRoad.roadList[pointPos].roadType == ROADTYPE.BRIDGE2 || tempRoad.roadList[pointPos].roadType == ROADTYPE.BRIDGE3){
				plPoint.transform.position = new Vector3(tempRoad.roadList[pointPos].transform.position.x,
				                                         tempRoad.roadList[pointPos].transform.position.y,
				                                         posZ);
				plPoint.transform.forward = tempRoad.roadList[pointPos].transform.forward;
			}else if(tempRoad.roadList[pointPos].roadType == ROADTYPE.LEFT){
				//当此路为广场时，目标点在此路的下一条路
				if(tempRoad.roadList[pointPos].roadStyle == ROADSTYLE.BEACH){
						inDivide = true;
						return null;
				}
				else{
					// The interval is looked up 10 units further on; btnPoint 2 or more means the
					// last stretch of the turn, so the point snaps 7 units before segment 4's
					// endPos.
					btnPoint = BtnWhichPathPoint(posZ + 10f, pointPos, tempRoad);
					if(btnPoint >= 2){
						plPoint.transform.position = new Vector3(tempRoad.roadList[4].endPos.transform.position.x,
						                                         tempRoad.roadList[4].endPos.transform.position.y,
						                                         tempRoad.roadList[4].endPos.transform.position.z - 7f);
						plPoint.transform.forward = tempRoad.roadList[4].transform.forward;
						return plPoint;
					}
					// Within a turn, the point is put on the arc between path points btnPoint and
					// btnPoint+1, at radius circleLength toward the target. Its heading is the two
					// points' yaw blended by how far along the arc it sits.
					CalCirclePoint(tempRoad.roadList[pointPos].path[btnPoint],tempRoad.roadList[pointPos].path[btnPoint + 1]);
					//在圆弧上求点
					dir = new Vector3(tempRoad.roadList[pointPos].path[1].transform.position.x, tempRoad.roadList[pointPos].path[1].transform.position.y,posZ + 10f) - circlePoint;
					plPoint.transform.position = circlePoint + dir.normalized * circleLength;

					// calPercent reads the placePoint field, which is the object AddANewLine
					// passes in as plPoint.
					percent = calPercent(tempRoad.roadList[pointPos].path[btnPoint].gameObject,tempRoad.roadList[pointPos].path[btnPoint + 1].gameObject,placePoint.transform.position);
					lerpAngle = Mathf.LerpAngle(tempRoad.roadList[pointPos].path[btnPoint].transform.eulerAngles.y, tempRoad.roadList[pointPos].path[btnPoint + 1].transform.eulerAngles.y, percent);
					plPoint.transform.eulerAngles = new Vector3(0f,lerpAngle,0f);
				}
			}else if(tempRoad.roadList[pointPos].roadType == ROADTYPE.RIGHT){
				if(tempRoad.roadList[pointPos].roadStyle == ROADSTYLE.BEACH){
						inDivide = true;
						return null;
				}

				btnPoint = BtnWhichPathPoint(posZ + 10f, pointPos, tempRoad);
				if(btnPoint >= 2){
					plPoint.transform.position = new Vector3(tempRoad.roadList[4].transform.position.x,
					                                         tempRoad.roadList[4].transform.position.y,
					                                         tempRoad.roadList[4].transform.position.z + 7f);
					plPoint.transform.forward = tempRoad.roadList[4].transform.forward;
					return plPoint;
				}
				CalCirclePoint(tempRoad.roadList[pointPos].path[btnPoint],tempRoad.roadList[pointPos].path[btnPoint + 1]);
				//在圆弧上求点
				dir = new Vector3(tempRoad.roadList[pointPos].path[1].transform.position.x, tempRoad.roadList[pointPos].path[1].transform.position.y,posZ + 10f) - circlePoint;
				plPoint.transform.position = circlePoint + dir.normalized * circleLength;
				
				percent = calPercent(tempRoad.roadList[pointPos].path[btnPoint].gameObject,tempRoad.roadList[pointPos].path[btnPoint + 1].gameObject,placePoint.transform.position);
				lerpAngle = Mathf.LerpAngle(tempRoad.roadList[pointPos].path[btnPoint].transform.eulerAngles.y, tempRoad.roadList[pointPos].path[btnPoint + 1].transform.eulerAngles.y, percent);
				plPoint.transform.eulerAngles = new Vector3(0f,lerpAngle,0f);
			}else if(tempRoad.roadList[pointPos].roadType == ROADTYPE.DIVIDE){
				//当前距离此路的下一条路的距离依然大于DISTANCE时，下一条路不放置车辆，直接处理此路
				if(posZ > tempRoad.roadList[pointPos].path[1].transform.position.z){ //当前点跟此路的下一条路的差距大于此路的距离时，先不放置车辆
					inDivide = true;
				}else{
					plPoint.transform.position = new Vector3(tempRoad.roadList[pointPos].transform.position.x,
					                                         tempRoad.roadList[pointPos].transform.position.y,
					                                         posZ + 10f);
					plPoint.transform.forward = tempRoad.roadList[pointPos].transform.forward;
				}
			}
		}
		// Segment types not matched above leave plPoint where it was.
		return plPoint;

	}
	public GameObject CalDividePlacePoint(GameObject plPoint, tempRoadInfo divideRoad){

		float posZ; //目标点的坐标
		int pointPos = -1; //点所在的道路在divideRoad.roadList中的位置
		int btnPoint = -1; 
		Vector3 dir;
		// Same target rule as CalPlacePoint but on a branch road, with no retry and no inDivide.
		posZ = fastestCar.transform.position.z + DISTANCE;
		//计算当前的点所在的道路序号
		pointPos = InWhichRoad(posZ, divideRoad);
		if(pointPos < 0){
			plPoint.transform.position = new Vector3(divideRoad.roadList[0].transform.position.x,
			                                         divideRoad.roadList[0].transform.position.y,
			                                         divideRoad.roadList[0].transform.position.z + 7f);
			plPoint.transform.forward = divideRoad.roadList[0].transform.forward;
		}else if(pointPos < divideRoad.roadList.Count - 1){
			plPoint.transform.position = new Vector3(divideRoad.roadList[divideRoad.roadList.Count - 1].transform.position.x,
			                                         divideRoad.roadList[divideRoad.roadList.Count - 1].transform.position.y,
			                                         divideRoad.roadList[divideRoad.roadList.Count -1].transform.position.z + 13f);
			plPoint.transform.forward = divideRoad.roadList[divideRoad.roadList.Count - 1].transform.forward;
		}else{
			if(divideRoad.roadList[pointPos].roadType == ROADTYPE.BEGIN || 
			   divideRoad.roadList[pointPos].roadType == ROADTYPE.NARROW ||
			   divideRoad.roadList[pointPos].roadType == ROADTYPE.FOUR_TWO ||
			   divideRoad.roadList[pointPos].roadType == ROADTYPE.TWO_FOUR||
			   divideRoad.roadList[pointPos].roadType == ROADTYPE.BRIDGE ||
			   divideRoad.roadList[pointPos].roadType == ROADTYPE.BRIDGEBEGIN || divideRoad.roadList[pointPos].roadType == ROADTYPE.CITYCROSS ||
			   divideRoad.roadList[pointPos].roadType == ROADTYPE.BRIDGEEND){
				plPoint.transform.position = new Vector3(divideRoad.roadList[pointPos].transform.position.x,
				                                         divideRoad.roadList[pointPos].transform.position.y,
				                                         posZ);
				plPoint.transform.forward = divideRoad.roadList[pointPos].transform.forward;
			}else if(divideRoad.roadList[pointPos].roadType == ROADTYPE.LEFT){
				// Unlike the main road, the interval is looked up at posZ itself, and only
				// btnPoint exactly 2 triggers the snap to the end.
				btnPoint = BtnWhichPathPoint(posZ, pointPos, divideRoad);
				//如果到了最后一段则直接新生成
				if(btnPoint == 2){
					plPoint.transform.position = new Vector3(divideRoad.roadList[divideRoad.roadList.Count -1].transform.position.x,
					                                         divideRoad.roadList[divideRoad.roadList.Count -1].transform.position.y,
					                                         divideRoad.roadList[divideRoad.roadList.Count -1].transform.position.z + 7f);
					plPoint.transform.forward = divideRoad.roadList[divideRoad.roadList.Count -1].transform.forward;
					return plPoint;
				}
				CalCirclePoint(divideRoad.roadList[pointPos].path[btnPoint],divideRoad.roadList[pointPos].path[btnPoint + 1]);
				//在圆弧上求点
				dir = new Vector3(divideRoad.roadList[pointPos].path[1].transform.position.x, divideRoad.roadList[pointPos].path[1].transform.position.y,posZ) - circlePoint;
				plPoint.transform.position = circlePoint + dir.normalized * circleLength;
				plPoint.transform.eulerAngles = new Vector3(0f,Mathf.LerpAngle(divideRoad.roadList[pointPos].path[btnPoint].transform.eulerAngles.y, 
				                                                               divideRoad.roadList[pointPos].path[btnPoint + 1].transform.eulerAngles.y,
				                                                               calPercent(divideRoad.roadList[pointPos].path[btnPoint].gameObject,
				                                                                          divideRoad.roadList[pointPos].path[btnPoint + 1].gameObject,
				                                                                          placePoint.transform.position)), 0f);
			}
		}

		return plPoint;
	}
	/* 
	 *	计算点在某段路线的哪个位置（prePath,des为圆弧起点和终点，point为要计算的点)
	 * 
	 */
	private float calPercent(GameObject prePath, GameObject des, Vector3 point){
		// Both angles are measured at circlePoint from the arc start, so the ratio is 0 at prePath
		// and 1 at des. Example: a 90 degree arc with the point 30 degrees along gives about 0.33.
		// Acos gives an unsigned angle.
		float angle1, angle2;
		Vector3 desTocircle;
		desTocircle = des.transform.position - circlePoint;
		angle1 = Mathf.Acos(Vector3.Dot(desTocircle.normalized,(prePath.transform.position - circlePoint).normalized));
		angle2 = Mathf.Acos(Vector3.Dot((point - circlePoint).normalized,(prePath.transform.position - circlePoint).normalized));
		return angle2 / angle1;
	}

	/*	求两点之间的最小弧线的圆心位置和长度
	 * 	to为终点情况(用此段弧线的起点对应的模型来计算,右侧转弯用左侧转弯函数来运算)
	 * 
	 */
	public void CalCirclePoint(GameObject source,GameObject to){
		Vector3 dir;
		Vector3 localDir;
		float cosTheta;
		
		// The chord runs from source to to; its turn side comes from to's forward expressed in
		// source's local axes, where positive x means to the right.
		dir = to.transform.position - source.transform.position;
		localDir = source.transform.InverseTransformDirection(to.transform.forward);
		if(localDir.x > 0){
			cosTheta = Vector3.Dot(dir.normalized, source.transform.right.normalized);
			// The centre lies on source's side axis, and a chord of length d at angle theta to it
			// gives radius d / (2 cos theta). Example: d 10 and theta 60 degrees give radius 10.
			circleLength = dir.magnitude / 2 / cosTheta;
			circlePoint = source.transform.position + source.transform.right.normalized * circleLength;
		}else{
			cosTheta = Vector3.Dot(dir.normalized, (source.transform.right.normalized * -1));
			circleLength = dir.magnitude / 2 / cosTheta;
			circlePoint = source.transform.position + source.transform.right.normalized * circleLength * -1;
		}
	}


	/*	查询corresPath位于哪个roadList的line中
	 * 
	 */
	public int InWhichRoad(float posZ, tempRoadInfo tpRoad){
		// Returns the highest index whose z is below posZ, or -1 if posZ is at or before all of
		// them. Example: segments at z 0, 40 and 80 with posZ 50 give 1.
		for(int i=tpRoad.roadList.Count - 1;i >= 0;i--){
			if(tpRoad.roadList[i].transform.position.z < posZ)
				return i;
		}
		return -1;
	}

	/* corresPath和corresRoad的关系
	 * 
	 * corresPath(路径点) = corresRoad.path[]
	 * corresRoad(路段) = tempRoad.roadList[]
	 */
	/* 在一条完整直线水平段中寻找当前点位于哪个路径点至哪个路径点之间
	 * 
	 */
	public int BtnWhichPathPoint(float posZ, int roadIndex, tempRoadInfo tpRoad){
		// Same search as InWhichRoad, applied to the path points of one segment.
		for(int i = tpRoad.roadList[roadIndex].path.Count - 1;i >= 0; i--){
			if(tpRoad.roadList[roadIndex].path[i].transform.position.z < posZ){
				return i;
			}
		}
		return -1;
	}

	/* 从各方向找到最前方的车，只能在前进四方向中查找
	 * 
	 */
	public AIMoveCtrl GetFastestCar(){
		// Compares the last car of each non-empty lane and keeps the largest z, with ties going to
		// the higher lane; it returns null only when every scanned lane is empty.
		int fastestCarIndex = 0;
		bool allZero = true;
		for(int i=0;i < maxPathNum;i++){
			if(roadCondition.pathInfo[i].aiCars.Count == 0)
				continue;
			if(roadCondition.pathInfo[fastestCarIndex].aiCars.Count == 0){
				fastestCarIndex = i;
				allZero = false;
				continue;
			}
			if(roadCondition.pathInfo[i].aiCars[roadCondition.pathInfo[i].aiCars.Count - 1].transform.position.z >=
			   roadCondition.pathInfo[fastestCarIndex].aiCars[roadCondition.pathInfo[fastestCarIndex].aiCars.Count - 1].transform.position.z){
				allZero = false;
				fastestCarIndex = i;
			}
		}
		if(allZero)
			return null;
		return roadCondition.pathInfo[fastestCarIndex].aiCars[roadCondition.pathInfo[fastestCarIndex].aiCars.Count - 1];
	}

	/* 双车道时，添加车辆 */
	public void PutAICars(){
	}

	public AIMoveCtrl GetAICar(int pathNum){
		CARTYPE select;

		// Roll in 0.00 to 1.00. Bands from carType: below [0] gives types 6 to 7, between [0] and
		// [1] gives 0 to 2, and anything else, including a roll exactly at [0], gives 3 to 5.
		float carTypeRate = Random.Range(0,101)/100f;
		NeedATruck();
		//双车道的时候只有两种类型的车,方向双车道使用
		if(GameModeInfo.gameMode == GAMEMODE.TWO_WAY && pathNum <=1){
			if(carTypeRate < LevelController.carType[LevelController.levelNum][0]){
				select = (CARTYPE)Random.Range(6,8);
				if(select == preType){
					// A repeat of preType moves to the next type in the same band with wraparound;
					// in band 6 to 7, a repeat of 7 gives 6.
					select = (CARTYPE)((int)(select + 1 - 6) % 2 + 6);
				}
			}else if(carTypeRate > LevelController.carType[LevelController.levelNum][0] && carTypeRate < LevelController.carType[LevelController.levelNum][1]){
				select = (CARTYPE)Random.Range(0,3);
				if(select == preType){
					select = (CARTYPE)((int)(select + 1 ) % 3);
				}
			}else{
				select = (CARTYPE)Random.Range(3,6);
				if(select == preType){
					// In band 3 to 5, a repeat of 5 gives (5+1-3)%3+3 = 3.
					select = (CARTYPE)((int)(select + 1 - 3) % 3 + 3);
				}
			}
		}
		else if(needTruck && pathNum != 0 && pathNum != 3 && !aiPool.truckFlag){
			//每800到900米之间添加一辆货车
			needTruck = false;
			select = CARTYPE.TRUCK;
			aiPool.truckFlag = true;
		}else if(NeedASecuricar()){
			//每300米到500米，随机出现一辆军车
			select = CARTYPE.SECURICAR;
			aiPool.securicarFlag = true;
		}else if(carTypeRate < LevelController.carType[LevelController.levelNum][0]){
			select = (CARTYPE)Random.Range(6,8);
			if(select == preType){
				select = (CARTYPE)((int)(select + 1 - 6) % 2 + 6);
			}
		}else if(carTypeRate > LevelController.carType[LevelController.levelNum][0] && carTypeRate < LevelController.carType[LevelController.levelNum][1]){
			select = (CARTYPE)Random.Range(0,3);
			if(select == preType){
				select = (CARTYPE)((int)(select + 1 ) % 3);
			}
		}else{
			select = (CARTYPE)Random.Range(3,6);
			if(select == preType){
				select = (CARTYPE)((int)(select + 1 - 3) % 3 + 3);
			}
		}
		preType = select;
		AIMoveCtrl aiMove = aiPool.GetAICar(select);
		if(aiMove.aiCar.carType == CARTYPE.TRUCK){
			// The load collider is switched back on for every truck taken from the pool.
			aiMove.aiCar.loadTruck.collider.enabled = true;
		}
		aiMove.aiCar.pathNum = pathNum;
		// Lights are reset for each car taken from the pool, whether or not it has each light.
		if(aiMove.aiCar.redLight != null){
			aiMove.aiCar.redLight.renderer.enabled = false;
		}
		if(aiMove.aiCar.L_YellowLight != null){
			aiMove.aiCar.L_YellowLight.renderer.enabled = false;
		}
		if(aiMove.aiCar.R_YellowLight != null){
			aiMove.aiCar.R_YellowLight.renderer.enabled = false;
		}
		//方向单车道时0、1车道为顺行车道，方向双车道2、3为顺行车道，0、1为反走车道
		if(GameModeInfo.gameMode == GAMEMODE.ONE_WAY){
			aiMove.aiCar.directionForward = true;
		}else if(GameModeInfo.gameMode == GAMEMODE.TWO_WAY){
			if(pathNum <= 1){
				aiMove.aiCar.directionForward = false;
				aiMove.transform.eulerAngles = new Vector3(0f,180f,0f);
			}else{
				aiMove.aiCar.directionForward = true;
			}
		}
		//计算添加的车辆是否有变换车道的概率
		if(aiMove.aiCar.directionForward && changeFlag){
			//方向单车道的处理
			changeRate = Random.Range(0,101)/100f;
			if(changeRate < LevelController.changePathRate[LevelController.levelNum]){
				aiMove.aiCar.needChangePath = true;
			}
		}
		
		//已经计算好是否需要变道，现在变道执行(12种情况)
		if(aiMove.aiCar.needChangePath){
			// The target lane is claimed in occupiedPath; if no neighbouring lane is free, the
			// change is cancelled. Cars that draw no lane change are left as they are.
			switch(aiMove.aiCar.pathNum){
			case 0:
				//没有右侧车则向右
				if(occupiedPath[1] != 1){
					aiMove.aiCar.nextPath = 1;
					occupiedPath[1] = 1; //重新置右侧有车
				}else{//右侧有车不变道
					aiMove.aiCar.needChangePath = false;
				}
				break;
			case 1:
				//若右侧无车，左侧有车，则向右侧变道
				if(occupiedPath[0] == 1 && occupiedPath[2] == 0){
					aiMove.aiCar.nextPath = 2;
					occupiedPath[2] = 1;
				}else if(occupiedPath[2] == 1 && occupiedPath[0] == 0){ //若右侧有车，左侧没车，则向左侧变道
					aiMove.aiCar.nextPath = 0;
					occupiedPath[0] = 1;
				}else if(occupiedPath[2] == 0 && occupiedPath[0] == 0){ // 两侧都没车，随机向左右变道
					//随机选择左右相邻道路
					aiMove.aiCar.nextPath = Random.Range(0,2) <= 0 ? 2 : 0;
					occupiedPath[aiMove.aiCar.nextPath] = 1;
				}else{ //若两侧都有车，则不变道
					aiMove.aiCar.needChangePath = false;
				}
				break;
			case 2:
				//方向双车道中与形式方向的其他车道不同
				if(GameModeInfo.gameMode == GAMEMODE.ONE_WAY){
					//若左侧无车，右侧有车，则向左侧变道
					if(occupiedPath[1] == 1 && occupiedPath[3] == 0){
						aiMove.aiCar.nextPath = 3;
						occupiedPath[3] = 1;
					}else if(occupiedPath[3] == 1 && occupiedPath[1] == 0){ //若左侧有车，右侧无车，则向右侧变道
						aiMove.aiCar.nextPath = 1;
						occupiedPath[1] = 1;
					}else if(occupiedPath[1] == 0 && occupiedPath[3] == 0){ //两侧都无车，随机向左右两侧变道
						//随机选择左右相邻道路
						aiMove.aiCar.nextPath = Random.Range(0,2) <= 0 ? 3 : 1;
						occupiedPath[aiMove.aiCar.nextPath] = 1;
					}else{ //若两侧都有车，则不变道
						aiMove.aiCar.needChangePath = false;
					}
				}else{
					//右侧无车则向右侧变道
					if(occupiedPath[3] == 0){
						aiMove.aiCar.nextPath = 3;
						occupiedPath[3] = 1;
					}else{ //右侧有车则不变道
						aiMove.aiCar.needChangePath = false;
					}
				}
				break;
			case 3:
				//若左侧无车，则向左
				if(occupiedPath[2] == 0){
					aiMove.aiCar.nextPath = 2;
					occupiedPath[2] = 1;
				}else{ //左侧有车则不变道
					aiMove.aiCar.needChangePath = false;
				}
				break;
			}
		}
		

		//计算车辆速度
		if(aiMove.aiCar.carSize == CARSIZE.SMALL){
			aiMove.aiCar.speed = Random.Range(LevelController.carSpeed[0][0], LevelController.carSpeed[0][1]);
		}else if(aiMove.aiCar.carSize == CARSIZE.MIDDLE){
			aiMove.aiCar.speed = Random.Range(LevelController.carSpeed[1][0], LevelController.carSpeed[1][1]);
		}else if(aiMove.aiCar.carSize == CARSIZE.BIG){
			aiMove.aiCar.speed = Random.Range(LevelController.carSpeed[2][0], LevelController.carSpeed[2][1]);
		}
		
		return aiMove;
	}
	public bool NeedASecuricar(){
		// True during the last 100 of every 500 units of sumDistance while the pool has no
		// securicar flagged. Example: 1430 gives 430, which is true.
		float now = LevelController.sumDistance % 500;
		//距离超过400米
		if(now > 400 && !aiPool.securicarFlag){
			return true;
		}
		return false;
	}
	public void NeedATruck(){
		// Re-evaluated only while needTruck is false; the window is the last 100 of every 1000
		// units.
		if(!needTruck){
			float now = LevelController.sumDistance % 1000;
			//距离超过900米
			if(now > 900 && !aiPool.truckFlag){
				needTruck = true;
			}else{
				needTruck = false;
			}
		}
	}
	public bool NeedANewCar(PathInfo pInfo){
		// An empty lane always gets a car; otherwise a roll of 0 to 99 must exceed rate, so a rate
		// of 80 gives a 19 percent chance.
		if(pInfo.aiCars.Count == 0 || Random.Range(0,100) > rate){
			return true;
		}
		return false;
	}
}
