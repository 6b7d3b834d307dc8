/*
 * Works as an on-screen colour button. Start picks a body colour and a reflection tint for the
 * chosen enum value. A click or touch inside the button's screen rectangle then paints both onto
 * the car renderer that CarList's index selects.
 */
using UnityEngine;

public class ChangeColor : MonoBehaviour {

	public Rect rc;
	
	public CARCOLOR color;
	
	private Color tempColor;
	
	private Color refectColor;
	
	public CarList cList;
	// Use this for initialization
	void Start () {
		switch(color)
		{
		case CARCOLOR.RED:
			tempColor=new Color(1,0,0);
			refectColor=new Color(0.1764706f,0.09411765f,0.3647059f,0.5019608f);
			break;
		case CARCOLOR.GREEN:
			tempColor=new Color(0.34117648f,1,0);
			refectColor=new Color(0.34117648f,0.40392157f,0.47058824f,0.5019608f);
			break;
		case CARCOLOR.YELLOW:
			tempColor=new Color(1f,0.81960785f,0);
			refectColor=new Color(0.70980394f,0.53333336f,0.3372549f,0.5019608f);
			break;
		
		}

		
	}
	
	// Update is called once per frame
	void Update () {

		
		rc=guiTexture.pixelInset;
		// The pixel inset is offset from the transform's viewport position, so that position times
		// the screen size is added to it. For example, x 0.5 on an 800-pixel-wide screen adds 400.
		rc.x+=transform.position.x*Screen.width;
		rc.y+=transform.position.y*Screen.height;
		if(Application.platform==RuntimePlatform.Android)
		{
			if(Input.touchCount>0)
			{
				Touch touch=Input.GetTouch(0);
				if(touch.phase==TouchPhase.Began)
				{
					if(rc.Contains(Input.GetTouch(0).position)){
						cList.carList[cList.index].color.material.color=tempColor;
						cList.carList[cList.index].color.material.SetColor("_ReflectColor",refectColor);
					}
				}
			}
		
		}else
		{
			if(rc.Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
			{
				cList.carList[cList.index].color.material.color=tempColor;
				
				cList.carList[cList.index].color.material.SetColor("_ReflectColor",refectColor);

			}
		}
	}
}
