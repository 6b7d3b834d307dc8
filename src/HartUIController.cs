/*
 * Shows lives as up to five heart icons and, when none are left, a countdown to the next one.
 * ShowHart redraws the row from GlobalInf.hart, capping it at 5 and saving it to PlayerPrefs under
 * "hart". CountHartTime runs every frame. It adds Platform.getHarts() to the count and compares
 * the result with last frame's preHart to switch between the heart row and the timer.
 */
using UnityEngine;

public class HartUIController : MonoBehaviour {

	public GameObject hartObj;
	public GameObject[] harts;
	public GameObject hartLine0;
	public GameObject hartLine1;
	public GameObject hartCountObj;
	public GUIText hartMin;  
	public GUIText hartSec;  
	
	
	public int preHart =0 ;
	
	// Use this for initialization
	void Start () {
	  
	}

	
	// Update is called once per frame
	void Update () {

		CountHartTime();
		
	}

	public void ShowHart()
	{
		if(GlobalInf.hart==0)
		{
			for(int i =0 ;i<5;i++)
			{
				harts[i].SetActiveRecursively(false);
				harts[i].transform.localPosition = new Vector3(0,0,2);
				harts[i].guiTexture.color = new Color(harts[i].guiTexture.color.r,harts[i].guiTexture.color.g,harts[i].guiTexture.color.b,0.5f);

			}
			hartLine0.SetActiveRecursively(false);
			hartLine1.SetActiveRecursively(true);
			hartCountObj.SetActiveRecursively(true);
			return ;
			
		}
		
		
		hartLine0.SetActiveRecursively(true);
		hartLine1.SetActiveRecursively(false);
		hartCountObj.SetActiveRecursively(false);
		
		if(GlobalInf.hart>=5)
		{
			GlobalInf.hart=5;
		}
		
		for(int i=0;i<5;i++)
		{
				harts[i].SetActiveRecursively(false);
		}
		for(int i=0;i<GlobalInf.hart;i++)
		{
				harts[i].SetActiveRecursively(true);		
		}
		
		
		PlayerPrefs.SetInt("hart",GlobalInf.hart);
	}
	
	
	public void LooseHart()
	{
		// Animates the icon at index GlobalInf.hart, so with a count of 4 the fifth icon plays;
		// the count must be a valid index into harts.
		harts[GlobalInf.hart].animation.Play("looseHartAnimi");
	}

	public void CountHartTime()
	{
		GlobalInf.hart = Platform.getHarts()+GlobalInf.hart;
		// A drop from 1 to 0 shows the timer; a rise of exactly one redraws the row through
		// ShowHart.
		if(preHart ==1&&GlobalInf.hart ==0)
		{
				hartLine0.SetActiveRecursively(false);
				hartLine1.SetActiveRecursively(true);
				hartCountObj.SetActiveRecursively(true);
			
				for(int i =0 ;i<5;i++)
				{
					harts[i].SetActiveRecursively(false);	
				}		
		}
		else if(GlobalInf.hart-preHart==1)
		{
			hartLine0.SetActiveRecursively(true);
			hartLine1.SetActiveRecursively(false);
			hartCountObj.SetActiveRecursively(false);
			ShowHart();
		}
		
		
		if(GlobalInf.hart==0)
		{
			// Example: if getRemainHartTime returns 125, timer is 475, shown as 07 and 55; minutes
			// always get one leading zero.
			int timer = 600-Platform.getRemainHartTime();
			

			hartMin.text="0"+timer/60;
			if(timer%60<10)
				hartSec.text="0"+timer%60;
			else
				hartSec.text=""+timer%60;	
		}
		preHart = GlobalInf.hart;
	}		
}
