using UnityEngine;

public class LimArea : MonoBehaviour {
	
	
	public CtrlPlayerCar playerCar;
	//左边的障碍
	public bool isLeft;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isLeft)
		{
			if (Vector3.Distance(playerCar.transform.position,transform.position) < 1.0f)
			{
				playerCar.leftLimit = true;
			}
			else
			{
				playerCar.leftLimit = false;
			}
		}
	}
}
