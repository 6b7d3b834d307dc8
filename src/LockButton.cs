/*
 * MyButton with a lock flag and icon that polls touches each frame unless disabled. It hands
 * touchBehaviour the only touch, or the second of two when isTwoTouch is set.
 */
using UnityEngine;

public class LockButton : MyButton {

	public bool isLocked = false;
	public GameObject lockIcon;
	// Use this for initialization
	void Start () {
		init();
	}
	
	// Update is called once per frame
	void Update () {
		if(state==ButtonState.Disable)
		{	
			return;
		}
		
		if(Input.touchCount > 0)//if the touch number is larger than 0 
		{
			if(Input.touchCount==1)
			{
				touchBehaviour(Input.GetTouch(0));
			}
			else if(Input.touchCount==2&&isTwoTouch)
			{
				touchBehaviour(Input.GetTouch(1));
			}
				
		}		
		
	}
}
