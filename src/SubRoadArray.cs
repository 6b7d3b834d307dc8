using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// child  class of [class SubRoadPool], a instance related to one style road eg.[straite] [left]
/// </summary>
public class SubRoadArray : MonoBehaviour {

	public GameObject    prefabRoad;

	public List<RoadInfo> roadList=new List<RoadInfo>();

	public string roadName;
	

	//-----------
	//SubRoadArray.
	//=========
    /// <summary>
    /// this fun is used to get a road from [roadList], if there has not any road in [roadList], then 
    /// create a new one from the prefab
    /// and return it.
    /// </summary>
    /// <returns>{RoadInfo}</returns>
    public RoadInfo GetRoad()
	{
		if(prefabRoad==null)
		{
			prefabRoad=Instantiate(Resources.Load("RoadPool/"+roadName)) as GameObject;
			roadList.Add(prefabRoad.GetComponent<RoadInfo>());
		}
		if(roadList.Count==0)
		{
			GameObject go=Instantiate(prefabRoad) as GameObject;

			RoadInfo  tempInfo=go.GetComponent<RoadInfo>();
			tempInfo.changeFlag=false;
			go.SetActiveRecursively(true);

			return tempInfo;
			
		}
		RoadInfo info=roadList[0];
		info.gameObject.SetActiveRecursively(true);
		roadList.RemoveAt(0);
		info.changeFlag=false;

		return info;
	}

    /// <summary>
    /// this fun is used to create road that equals to param num, add the road into [roadList], and set
    /// it invisiable.
    /// </summary>
    /// <param name="num"></param>
	//=========
	public void  InializeRoad(int num)
	{
		if(prefabRoad==null)
		{
			prefabRoad=Instantiate(Resources.Load("RoadPool/"+roadName)) as GameObject;
			roadList.Add(prefabRoad.GetComponent<RoadInfo>());
			prefabRoad.SetActiveRecursively(false);
		}
		while(roadList.Count<num)
		{
			GameObject go=Instantiate(prefabRoad) as GameObject;
			RoadInfo  tempInfo=go.GetComponent<RoadInfo>();
			tempInfo.changeFlag=false;

			roadList.Add(tempInfo);
			go.SetActiveRecursively(false);

		}
	}

	//=============
	//unload road.
	//==========
	public void UnloadRoad()
	{
		while(roadList.Count!=0)
		{
			Destroy(roadList[0].gameObject);
			roadList.RemoveAt(0);
		}
	}

}
