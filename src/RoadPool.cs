/*
 * Hands out pooled road segments, choosing a scenery style and letting that style's SubRoadPool
 * pick the segment. The counting getters share typeCount and COUNTNUM: once typeCount passes
 * COUNTNUM, a new style is rolled. A roll that differs from the current style resets the count and
 * sets isChangeStyle. Each getter also shows or hides the segment's optional stone and dam.
 * Recycle sends a segment back to the pool for its style.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadPool : MonoBehaviour {

	//===============
	// Public members.
	//===============

	public List<SubRoadPool> subRoadPool;

	/// <summary>
	/// Read only when switching to grass, to check the style of the last segment in its list.
	/// </summary>
	public tempRoadInfo tempRoad;

	public int typeCount=0;

	/// <summary>
	/// Its integer value indexes subRoadPool. The list order must therefore match the
	/// style-to-index mapping in Recycle.
	/// </summary>
	public ROADSTYLE curRoadStyle=ROADSTYLE.GRASS;
	
	public bool isChangeStyle=false;

	/// <summary>
	/// Holds the last segment handed out. Every getter except GetBridgeRoad writes it.
	/// </summary>
	public RoadInfo road;

	/// <summary>
	/// The number of segments allowed before a new style is rolled. Start sets it to 4, and country
	/// runs raise it to 14.
	/// </summary>
	public int COUNTNUM;
	
	/// <summary>
	/// Tracks the step in GetBridgeRoad's four-step cycle, from 0 to 3.
	/// </summary>
	public int bridgeCount;

	void Start () 
	{
		COUNTNUM=4;

	}
	
	void Update () 
	{

	}

	public RoadInfo GetRandomRoad()
	{
		typeCount++;
		// With COUNTNUM at 4, the fifth call after a change is the first to roll. A roll that
		// matches the current style leaves typeCount climbing, so each later call rolls again
		// until the style differs.
		if(typeCount>COUNTNUM)
		{
			ROADSTYLE styleTemp=(ROADSTYLE )Random.Range(0,6);
			if(styleTemp!=curRoadStyle)
			{
				typeCount=0;
				curRoadStyle=styleTemp;
				isChangeStyle=true;
				// Country runs last 14 segments before the next roll, and any other style lasts 4.
				if(curRoadStyle==ROADSTYLE.COUNTRY)
				{
					COUNTNUM=14;
				}
				else
				{
					COUNTNUM=4;
				}
				road=subRoadPool[(int)styleTemp].GetRandomRoad();

				switch(styleTemp)
				{
				case ROADSTYLE.GRASS:
					//and the type of last road before this grass is river
					if(tempRoad.roadList[tempRoad.roadList.Count-1].roadStyle==ROADSTYLE.RIVER)
					{
						// A grass segment that follows a river segment shows its dam and hides any
						// stone.
						road.dam.SetActiveRecursively(true);
						if(road.stone!=null)
						road.stone.SetActiveRecursively(false);
					}
					break;

				}
			}
			else
			{
				road=subRoadPool[(int)curRoadStyle].GetRandomRoad();
				if(road.dam!=null)
				road.dam.SetActiveRecursively(false);
				if(road.stone!=null)
				road.stone.SetActiveRecursively(false);
			}
		}
		else
		{

			road=subRoadPool[(int)curRoadStyle].GetRandomRoad();
			if( typeCount%2==0
			    &&  Random.Range(0,1)==1
			    )
			{
				if(road.stone!=null)
				road.stone.SetActiveRecursively(true);

			}
			else 
			{
				if(road.stone!=null)
				road.stone.SetActiveRecursively(true);
				
			}
				if(road.dam!=null)
				road.dam.SetActiveRecursively(false);
		}

		return road;
	}
	
	/// <summary>
	/// Draws from pool 3, which Recycle uses for CITY. It does not touch typeCount or the current
	/// style.
	/// </summary>
	public RoadInfo GetRandomCity()
	{
		road=subRoadPool[3].GetRandomRoad();
		return road;
	}
	public RoadInfo GetBridgeRoad()
	{
		// Successive calls take arrays 4, 6, 7 and 5 of pool 3 and then wrap. These are the slots
		// SubRoadPool.Recycle uses for BRIDGE, BRIDGE2, BRIDGE3 and BRIDGEEND.
		if(bridgeCount==0)
		{
			bridgeCount++;
			return subRoadPool[3].subRoadArray[4].GetRoad() ;
		}
		else if(bridgeCount==1)
		{
			bridgeCount++;
			return subRoadPool[3].subRoadArray[6].GetRoad() ;
		}
		else if(bridgeCount==2)
		{
			bridgeCount++;
			return subRoadPool[3].subRoadArray[7].GetRoad() ;
		}
		else if(bridgeCount==3)
		{
			bridgeCount=0;
			return subRoadPool[3].subRoadArray[5].GetRoad() ;
		}
		return null;
	}

	public RoadInfo GetFourPathCity()
	{
		road=subRoadPool[3].GetRandomDiv();
		return road;
	}

	public RoadInfo GetRandomHighWay()
	{
		typeCount++;
		if(typeCount>COUNTNUM)
		{
			// Rolls only style 0 or 1, and COUNTNUM is not changed here.
			ROADSTYLE styleTemp=(ROADSTYLE )Random.Range(0,2);
			
			if(styleTemp!=curRoadStyle)
			{
				typeCount=0;
				curRoadStyle=styleTemp;
				isChangeStyle=true;
				road=subRoadPool[(int)styleTemp].GetRandomRoad();

				switch(styleTemp)
				{
				case ROADSTYLE.GRASS:
					//and the type of last road before this grass is river
					if(tempRoad.roadList[tempRoad.roadList.Count-1].roadStyle==ROADSTYLE.RIVER)
					{
						road.dam.SetActiveRecursively(true);
						
						if(road.stone!=null)
							road.stone.SetActiveRecursively(false);
					}
					break;

				}
			}
			else
			{
				road=subRoadPool[(int)curRoadStyle].GetRandomRoad();
				if(road.dam!=null)
					road.dam.SetActiveRecursively(false);
				
				if(road.stone!=null)
					road.stone.SetActiveRecursively(false);
			}
		}
		else
		{
			
			road=subRoadPool[(int)curRoadStyle].GetRandomRoad();
			if( typeCount%2==0
			   &&  Random.Range(0,1)==1
			   )
			{
				if(road.stone!=null)
					road.stone.SetActiveRecursively(true);				
			}
			else 
			{
				if(road.stone!=null)
					road.stone.SetActiveRecursively(true);				
			}
			if(road.dam!=null)
				road.dam.SetActiveRecursively(false);
		}
		
		return road;
	}

	public RoadInfo GetRandomBeachRoad()
	{
		// Beach segments come from pool 4. They show their stone and dam whenever those exist.
		road=subRoadPool[4].GetRandomRoad();
		int d=Random.Range(0,2);
		if(d==1)
		{
			if(road.stone!=null)
			road.stone.SetActiveRecursively(true);
		}
		else
		{
			if(road.stone!=null)
			road.stone.SetActiveRecursively(true);

		}
		
		d=Random.Range(0,2);
		if(d==1)
		{
			if(road.dam!=null)
			road.dam.SetActiveRecursively(true); 
		}
		else
		{
			if(road.dam!=null)
			road.dam.SetActiveRecursively(true); 
		}
		return road;
	}

	public RoadInfo GetFourPathHighWay()
	{
		typeCount++;
		if(typeCount>COUNTNUM)
		{
			// Works like the highway getter but always takes straight segments. Switching to
			// country sets COUNTNUM to 14, and other styles leave it unchanged.
			ROADSTYLE styleTemp=(ROADSTYLE )Random.Range(0,2);
			
			if(styleTemp!=curRoadStyle)
			{
				typeCount=0;
				curRoadStyle=styleTemp;
				isChangeStyle=true;
				road=subRoadPool[(int)styleTemp].GetStraitRoad();
				
				switch(styleTemp)
				{
				case ROADSTYLE.GRASS:
					//and the type of last road before this grass is river
					if(tempRoad.roadList[tempRoad.roadList.Count-1].roadStyle==ROADSTYLE.RIVER)
					{
						road.dam.SetActiveRecursively(true);
						if(road.stone!=null)
							road.stone.SetActiveRecursively(false);
					}
					break;
				case ROADSTYLE.COUNTRY:
					COUNTNUM=14;
					break;
					
				}
			}
			else
			{
				road=subRoadPool[(int)curRoadStyle].GetStraitRoad();
				if(road.dam!=null)
				road.dam.SetActiveRecursively(false);
				if(road.stone!=null)
				road.stone.SetActiveRecursively(false);

			}
		}
		else
		{
			road=subRoadPool[(int)curRoadStyle].GetStraitRoad();
			// The stone shows only on the second segment of a run, at even odds. For example,
			// typeCount 2 with a roll of 1 shows it.
			if(typeCount==2 
			   &&  Random.Range(0,2)==1
			   )
			{
				if(road.stone!=null)
				road.stone.SetActiveRecursively(true);

			}
			else 
			{
				if(road.stone!=null)
				road.stone.SetActiveRecursively(false);
			}
			if(road.dam!=null)
			road.dam.SetActiveRecursively(false);
		}
		
		return road;
	}

	public RoadInfo GetRandomCountry()
	{
		road=subRoadPool[2].GetRandomRoad();
		return road;
	}
	
	public RoadInfo GetNarrowRoad()
	{

		road=subRoadPool[2].GetNarrowRoad();
		return road;
	}

	public RoadInfo GetStraitRoad()
	{
		// Reads typeCount without incrementing it, so the stone odds depend on the count left by
		// the last counting getter.
		road=subRoadPool[(int)curRoadStyle].GetStraitRoad();

		if(typeCount==2 &&
		   Random.Range(0,2)==1
		   )
		{
			if(road.stone!=null)
			road.stone.SetActiveRecursively(true);
		}
		else 
		{
			if(road.stone!=null)
			road.stone.SetActiveRecursively(false);
		}

		if(road.dam!=null)
		road.dam.SetActiveRecursively(false);

		return road;
	}

	public RoadInfo GetFourPathRoad()
	{
		typeCount++;
		if(typeCount>COUNTNUM)
		{
			ROADSTYLE styleTemp;
			// Country scenes always roll country, so once the style is country, every later roll
			// matches and the country run continues.
			if(GlobalInf.sence_Style==SENCE_STYLE.COUNTRY)
				styleTemp=ROADSTYLE.COUNTRY;
			else 
				styleTemp=(ROADSTYLE)Random.Range(0,2);
			
			if(styleTemp!=curRoadStyle)
			{
				typeCount=0;
				curRoadStyle=styleTemp;
				isChangeStyle=true;
				road=subRoadPool[(int)styleTemp].GetStraitRoad();
				
				switch(styleTemp)
				{
				case ROADSTYLE.GRASS:
					//and the type of last road before this grass is river
					if(tempRoad.roadList[tempRoad.roadList.Count-1].roadStyle==ROADSTYLE.RIVER)
					{
						road.dam.SetActiveRecursively(true);
						if(road.stone!=null)
							road.stone.SetActiveRecursively(false);
					}
					break;
				case ROADSTYLE.COUNTRY:
					COUNTNUM=14;
					break;
				
				}
			}
			else
			{
				road=subRoadPool[(int)curRoadStyle].GetStraitRoad();
				if(road.dam!=null)
				road.dam.SetActiveRecursively(false);

				if(road.stone!=null)
				road.stone.SetActiveRecursively(false);

			}
		}
		else
		{
			road=subRoadPool[(int)curRoadStyle].GetStraitRoad();

			if(typeCount==2 &&
			   Random.Range(0,2)==1
			   )
			{
				if(road.stone!=null)
				road.stone.SetActiveRecursively(true);
			}
			else 
			{
				if(road.stone!=null)
				road.stone.SetActiveRecursively(false);
			}
			if(road.dam!=null)
			road.dam.SetActiveRecursively(false);
		}
		return road;
	
	}

	public RoadInfo GetTunnelRoad()
	{
		road=subRoadPool[5].GetStraitRoad();
		return road;
	}

	//—=======
	// Recycle.
	//========

    /// <summary>
    /// this function has a problem.
    /// see [class SubRoadPool]
    /// </summary>
    /// <param name="road"></param>
	public void Recycle(RoadInfo road)
	{
		// The flags are cleared and the object hidden before it goes back, so a reused segment
		// starts out inactive. A style outside the six cases is hidden but not pooled.
		road.changeFlag=false;
		road.ChangeLvFlag=false;
		road.gameObject.SetActiveRecursively(false);
		switch(road.roadStyle)
		{
		case ROADSTYLE.GRASS:subRoadPool[0].Recycle(road);
			break;
		case ROADSTYLE.RIVER:subRoadPool[1].Recycle(road);
			break;
		case ROADSTYLE.COUNTRY:subRoadPool[2].Recycle(road);
			break;
		case ROADSTYLE.CITY:subRoadPool[3].Recycle(road);
			break;
		case ROADSTYLE.BEACH:subRoadPool[4].Recycle(road);
			break;
		case ROADSTYLE.TUNNEL:subRoadPool[5].Recycle(road);
			break;

		}

	}
}
