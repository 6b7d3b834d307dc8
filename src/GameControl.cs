using UnityEngine;

public class GameControl : MonoBehaviour {
	
	//是否需要一个火车在道路前行开过
	public static bool needATrain;
	//是否开始出现第一个火车
	public static bool trainFlag;
	//已经有火车正在过马路
	public static bool hasATrain;
	//切换车道标记
	public static bool changeRoadFlag;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
