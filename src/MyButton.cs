/*
 * A GUITexture touch button. Each frame, unless disabled, it hands touchBehaviour the only touch,
 * or the second of two when isTwoTouch is set; with no touches it reads mouse button 0 instead.
 * isClick latches when the touch or mouse button is released over the button and stays set until
 * the caller clears it. isTouchEnter is true while the touch or mouse button is held over it.
 */
using UnityEngine;

public class MyButton : MonoBehaviour {

	public ButtonState state = ButtonState.Normal;
	public bool isClick = false;
	public bool isTouchEnter = false;
	public bool isTwoTouch = false;
	public ButtonGroup btnGroup;
	public GUITexture[] btnTeature;

	void Start () {
		init();
	}

	protected void init()
	{
	}

	void Update () {
		if(state==ButtonState.Disable)
		{
			isTouchEnter = false;
			return;
		}

		if(Input.touchCount > 0)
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
		else
		{
			isTouchEnter = false;
			if(!Input.GetMouseButton(0)&&!Input.GetMouseButtonUp(0))
			{
				return;
			}
			if(!TouchInTheBtn((Vector2)Input.mousePosition))
			{
				return;
			}
			if(Input.GetMouseButtonDown(0))
			{
				AudioController.playSound(AudioName.effect_BtnPress);
			}
			isTouchEnter = Input.GetMouseButton(0);
			if(Input.GetMouseButtonUp(0))
			{
				isClick = true;
			}
		}
	}

	protected void touchBehaviour(Touch touch)
	{
		bool inBtn = TouchInTheBtn(touch.position);
		isTouchEnter = inBtn && touch.phase!=TouchPhase.Ended;
		if(!inBtn)
		{
			return;
		}
		if(touch.phase==TouchPhase.Began)
		{
			AudioController.playSound(AudioName.effect_BtnPress);
		}
		if(touch.phase==TouchPhase.Ended)
		{
			isClick = true;
		}
	}

	// A button without its own GUITexture is hit through its active btnTeature textures.
	bool TouchInTheBtn(Vector2 pos)
	{
		if(guiTexture!=null)
		{
			return InTexture(guiTexture,pos);
		}
		for(int i=0;i<btnTeature.Length;i++)
		{
			if(btnTeature[i].gameObject.active&&InTexture(btnTeature[i],pos))
			{
				return true;
			}
		}
		return false;
	}

	bool InTexture(GUITexture tex, Vector2 pos)
	{
		Rect rt = tex.pixelInset;
		rt.x += tex.transform.position.x*Screen.width;
		rt.y += tex.transform.position.y*Screen.height;
		return rt.Contains(pos);
	}
}
