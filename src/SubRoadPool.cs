using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// this class instance is contained by RoadPool. 
/// corresponding to special style
/// </summary>
public class SubRoadPool : MonoBehaviour {

	public List<SubRoadArray> subRoadArray;
	
	public ROADSTYLE roadStyle;

	public int narrowCount=0;

	public int straitCount=0;

	void Start () {
	
	}
	
	void Update () {
	
	}

	//==========
	//Get some road.
	//=======
	public RoadInfo GetRandomDiv()
	{
		return subRoadArray[Random.Range(0,2)].GetRoad();
	}

	public RoadInfo GetRandomRoad()
	{
		return subRoadArray[ChooseRandomRoad()].GetRoad();
	}

	private int ChooseRandomRoad()
	{

		if(straitCount<4)
		{
			straitCount++;
			return 0;
		}


		int  num;
		if(roadStyle==ROADSTYLE.COUNTRY)
		{
			num=2;
		}
		else if(roadStyle==ROADSTYLE.CITY)
		{
			num=4;
		}
		else 
		{
			num=subRoadArray.Count;
		}
		int  t=Random.Range(0,num);
		if(t!=0)
		{
			straitCount=0;
		}else
		{
			straitCount++;
		}
		return t;
	}

	public RoadInfo GetNarrowRoad()
	{
		return subRoadArray[ChooseNarrowRoad()].GetRoad();
	}

	private int ChooseNarrowRoad()
	{ 
		// train mode is specail
		if(GameControl.hasATrain)
		{
			narrowCount++;
			return 3;
		}

		if(narrowCount<5)
		{
			narrowCount++;
			return 3;
		}
		int t=Random.Range(2,4);
		if(t==2)
		{
			narrowCount=0;
		}else
		{
			narrowCount++;
		}
		return t;
	}

	public RoadInfo GetStraitRoad()
	{
		return subRoadArray[0].GetRoad();
	}

	public RoadInfo GetFourPathRoad()
	{
		return subRoadArray[(int)ChooseFourPathRoad()].GetRoad();
	}

	private ROADTYPE ChooseFourPathRoad()
	{
		ROADTYPE t;
		int num= Random.Range(0,3);
		
		switch(num)
		{
		case 0:
			t=ROADTYPE.STRAIT;
			break;
		case 1:
			t=ROADTYPE.LEFT;
			break;
		case 2:
			t=ROADTYPE.STRAIT;
			break;
		default:
			t=ROADTYPE.STRAIT;
			break;
		}
		return t;
	}


	//Recycle. 
    /// <summary>
    /// current decide road by roadType, This seems ok, but there has 
    /// one problem. That is I can not create new type of road 
    /// without edit code, Must change to let road drive the recycle.
    /// </summary>
    /// <param name="road"></param>
	
	public void Recycle(RoadInfo road)
	{
		switch(road.roadType)
		{
		case ROADTYPE.STRAIT:       subRoadArray[0].roadList.Add(road);
			break;
		case ROADTYPE.LEFT:         subRoadArray[1].roadList.Add(road);
			break;
		case ROADTYPE.RIGHT:        subRoadArray[2].roadList.Add(road);
			break;
		case ROADTYPE.FOUR_TWO:     subRoadArray[1].roadList.Add(road);
			break;
		case ROADTYPE.TWO_FOUR:     subRoadArray[2].roadList.Add(road);
			break;
		case ROADTYPE.DIVIDE:       subRoadArray[2].roadList.Add(road);
			break;
		case ROADTYPE.BRIDGE:       subRoadArray[4].roadList.Add(road);
			break;
		case ROADTYPE.BRIDGE2:      subRoadArray[6].roadList.Add(road);
			break;
		case ROADTYPE.BRIDGE3:      subRoadArray[7].roadList.Add(road);
			break;
		case ROADTYPE.BRIDGEBEGIN:  subRoadArray[3].roadList.Add(road);
			break;
		case ROADTYPE.BRIDGEEND:    subRoadArray[5].roadList.Add(road);
			break;
		case ROADTYPE.NARROW:       subRoadArray[3].roadList.Add(road);
			break;
		case ROADTYPE.CITYCROSS:       subRoadArray[1].roadList.Add(road); 
			break;

		}
	}
}
