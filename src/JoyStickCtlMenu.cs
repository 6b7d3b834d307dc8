/*
 * Moves gamepad focus between MyButton objects in TV mode. Each button's btnGroup lists its
 * neighbours in four directions. A stick push past 0.6 on the main or 5th/6th axes moves focus
 * once, and the stick must come back within 0.3 of center on all four axes before the next move.
 * Focus shows as a tint at half alpha: 0.65 grey on the focused button's textures, 0.39 on the
 * previous one. Releasing joystick button 0 clicks the focused button even while lockCurBtn
 * freezes movement. preBtnStack lets other screens save and restore focus.
 */
using UnityEngine;
using System.Collections.Generic;


public class JoyStickCtlMenu : MonoBehaviour {

	public MyButton curBtn;
	public MyButton preBtn;
	/// <summary>
	/// Re-arm latch: cleared on each move and set again only when every axis is near center, so
	/// holding the stick moves just one step.
	/// </summary>
	public bool changeBtnFlag=false;
	public bool lockCurBtn=false;
	public MyStack<MyButton> preBtnStack = new MyStack<MyButton>();
	/// <summary>
	/// Hidden buttons one stick move has passed through, so a chain that comes round again stops.
	/// </summary>
	List<MyButton> passBtns = new List<MyButton>();
	
	
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Sets focus directly. Whatever preBtn holds is dimmed, so callers point it at the old button
	/// first, as ExitGameController does. Unlike the stick path, every active texture is tinted,
	/// not only the first. A null btn leaves curBtn null and only dims preBtn.
	/// </summary>
	public void SetJoyStickBtn(MyButton btn)
	{
		
		curBtn = btn;
		if(preBtn!=null)
		{
			if(preBtn.btnTeature.Length==0)
			{
				preBtn.gameObject.guiTexture.color = new Color(0.39f,0.39f,0.39f,0.5f);
			}
			else
			{
				for(int i =0;i<preBtn.btnTeature.Length;i++)
				{
					if(preBtn.btnTeature[i].gameObject.active)
					{
						preBtn.btnTeature[i].color = new Color(0.39f,0.39f,0.39f,0.5f);
					}	
				}	
			}
		}
		
		//将curButton 的颜色变一下
		if(btn!=null)
		{
			if(curBtn.btnTeature.Length==0)
			{
				curBtn.gameObject.guiTexture.color = new Color(0.65f,0.65f,0.65f,0.5f);
			}
			else
			{
				for(int i =0;i<curBtn.btnTeature.Length;i++)
				{
					if(curBtn.btnTeature[i].gameObject.active)
					{
						curBtn.btnTeature[i].color = new Color(0.65f,0.65f,0.65f,0.5f);
					}
						
				}	
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!GlobalInf.isTVMode)
		{
			return;
		}
		if(curBtn==null)
		{
			return;
		}
		//执行curBtn的动作
		if(Input.GetKeyUp(KeyCode.JoystickButton0)&&curBtn!=null)
		{
			curBtn.isClick=true;
		}
		
		if(lockCurBtn)
		{
			return;
		}
		passBtns.Clear();
		
		// Negative Vertical or 6th axis means up. Directions are tested up, down, left, right in
		// that order, so a diagonal push resolves to the vertical move.
		if(Input.GetAxis("Vertical")<-0.6f||Input.GetAxis("6thAxis")<-0.6f)
		{
			if(changeBtnFlag)
			{
				changeBtnFlag=false;

				preBtn = curBtn;
				
				// With no reachable neighbour this restores curBtn to preBtn. The dimming below is
				// then skipped, and the same button is tinted again.
				MoveCurBtnUp();
				
				if(preBtn!=curBtn)
				{
					if(preBtn.btnTeature.Length==0)
						{
							preBtn.gameObject.guiTexture.color = new Color(0.39f,0.39f,0.39f,0.5f);
						}
						else
						{
							for(int i =0;i<preBtn.btnTeature.Length;i++)
							{
								// Only the first active texture is recoloured, then the loop
								// stops.
								if(preBtn.btnTeature[i].gameObject.activeSelf)
								{
									preBtn.btnTeature[i].color = new Color(0.39f,0.39f,0.39f,0.5f);	
									break;
								}
							}	
						}
				}

				if(curBtn.btnTeature.Length==0)
					{
						curBtn.gameObject.guiTexture.color = new Color(0.65f,0.65f,0.65f,0.5f);
					}
					else
					{
						for(int i =0;i<curBtn.btnTeature.Length;i++)
						{
							if(curBtn.btnTeature[i].gameObject.activeSelf)
							{
								curBtn.btnTeature[i].color = new Color(0.65f,0.65f,0.65f,0.5f);
								break;
							}
								
						}	
					}
			}
			
			
		
		}else if(Input.GetAxis("Vertical")>0.6f||Input.GetAxis("6thAxis")>0.6f)
		{
			if(changeBtnFlag)
			{
				changeBtnFlag=false;

				preBtn = curBtn;
	
				MoveCurBtnDown();
				
				if(preBtn!=curBtn)
				{
					if(preBtn.btnTeature.Length==0)
						{
							preBtn.gameObject.guiTexture.color = new Color(0.39f,0.39f,0.39f,0.5f);
						}
						else
						{
							for(int i =0;i<preBtn.btnTeature.Length;i++)
							{
								if(preBtn.btnTeature[i].gameObject.activeSelf)
								{
									preBtn.btnTeature[i].color = new Color(0.39f,0.39f,0.39f,0.5f);	
									break;
								}
							}	
						}
				}

				if(curBtn.btnTeature.Length==0)
					{
						curBtn.gameObject.guiTexture.color = new Color(0.65f,0.65f,0.65f,0.5f);
					}
					else
					{
						for(int i =0;i<curBtn.btnTeature.Length;i++)
						{
							if(curBtn.btnTeature[i].gameObject.activeSelf)
							{
								curBtn.btnTeature[i].color = new Color(0.65f,0.65f,0.65f,0.5f);
								break;
							}
								
						}	
					}				
			}
			
		}else if(Input.GetAxis("Horizontal")<-0.6f||Input.GetAxis("5thAxis")<-0.6f)
		{
			if(changeBtnFlag)
			{
				changeBtnFlag=false;

				preBtn = curBtn;


				MoveCurBtnLeft();
				
				if(preBtn!=curBtn)
				{
					if(preBtn.btnTeature.Length==0)
						{
							preBtn.gameObject.guiTexture.color = new Color(0.39f,0.39f,0.39f,0.5f);
						}
						else
						{
							for(int i =0;i<preBtn.btnTeature.Length;i++)
							{
								if(preBtn.btnTeature[i].gameObject.activeSelf)
								{
									preBtn.btnTeature[i].color = new Color(0.39f,0.39f,0.39f,0.5f);	
									break;
								}
							}	
						}
				}

				if(curBtn.btnTeature.Length==0)
					{
						curBtn.gameObject.guiTexture.color = new Color(0.65f,0.65f,0.65f,0.5f);
					}
					else
					{
						for(int i =0;i<curBtn.btnTeature.Length;i++)
						{
							if(curBtn.btnTeature[i].gameObject.activeSelf)
							{
								curBtn.btnTeature[i].color = new Color(0.65f,0.65f,0.65f,0.5f);
								break;
							}
								
						}	
					}
			}
			
			
		}else if(Input.GetAxis("Horizontal")>0.6f||Input.GetAxis("5thAxis")>0.6f)
		{
			if(changeBtnFlag)
			{
				changeBtnFlag=false;

				preBtn = curBtn;

				
				MoveCurBtnRight();
				
				if(preBtn!=curBtn)
				{
					if(preBtn.btnTeature.Length==0)
						{
							preBtn.gameObject.guiTexture.color = new Color(0.39f,0.39f,0.39f,0.5f);
						}
						else
						{
							for(int i =0;i<preBtn.btnTeature.Length;i++)
							{
								if(preBtn.btnTeature[i].gameObject.activeSelf)
								{
									preBtn.btnTeature[i].color = new Color(0.39f,0.39f,0.39f,0.5f);	
									break;
								}
							}	
						}
				}

				if(curBtn.btnTeature.Length==0)
					{
						curBtn.gameObject.guiTexture.color = new Color(0.65f,0.65f,0.65f,0.5f);
					}
					else
					{
						for(int i =0;i<curBtn.btnTeature.Length;i++)
						{
							if(curBtn.btnTeature[i].gameObject.activeSelf)
							{
								curBtn.btnTeature[i].color = new Color(0.65f,0.65f,0.65f,0.5f);
								break;
							}
								
						}	
					}
			}
			
		}
		else if(Input.GetAxis("Vertical")>-0.3f&&Input.GetAxis("Vertical")<0.3f
				&& Input.GetAxis("6thAxis")<0.3f&&Input.GetAxis("6thAxis")>-0.3f
				&& Input.GetAxis("Horizontal")>-0.3f&&Input.GetAxis("Horizontal")<0.3f
				&& Input.GetAxis("5thAxis")<0.3f&&Input.GetAxis("5thAxis")>-0.3f
				)
		{
			// Reached only when no axis is past 0.6; a reading between 0.3 and 0.6 leaves the
			// latch as it was.
			changeBtnFlag=true;
		}
		
		
	}
	
	
	/// <summary>
	/// Picks the first active button in the up list. If none is active, it jumps to the last listed
	/// button and searches again from that button's own up list, following the chain until an
	/// active one turns up. An empty list at any step, or a button met again, restores preBtn, the
	/// button focus started on.
	/// Example: an up list of [A inactive, B active] moves focus to B.
	/// </summary>
	public void MoveCurBtnUp()
	{
	
		if(curBtn.btnGroup.btnListUp.Length==0||passBtns.Contains(curBtn))
		{
			curBtn=preBtn;
			return;
		}
		
		for(int i =0;i<curBtn.btnGroup.btnListUp.Length;i++)
		{
			if(curBtn.btnGroup.btnListUp[i].gameObject.activeSelf)
			{
				curBtn=curBtn.btnGroup.btnListUp[i];
				return;			
			}
		}
		
		
		
		passBtns.Add(curBtn);
		curBtn = curBtn.btnGroup.btnListUp[curBtn.btnGroup.btnListUp.Length-1];
		//执行递归
		MoveCurBtnUp();
		
	}
	
	/// <summary>
	/// Same search as MoveCurBtnUp, over the down lists.
	/// </summary>
	public void MoveCurBtnDown()
	{
		if(curBtn.btnGroup.btnListDown.Length==0||passBtns.Contains(curBtn))
		{
			curBtn=preBtn;
			return;
		}		
		
		for(int i =0;i<curBtn.btnGroup.btnListDown.Length;i++)
		{
			if(curBtn.btnGroup.btnListDown[i].gameObject.activeSelf)
			{
				curBtn=curBtn.btnGroup.btnListDown[i];
				return;			
			}
		}
		
		
		
		passBtns.Add(curBtn);
		curBtn = curBtn.btnGroup.btnListDown[curBtn.btnGroup.btnListDown.Length-1];
		//执行递归
		MoveCurBtnDown();		
		
	}
	
	
	
	/// <summary>
	/// Same search as MoveCurBtnUp, over the left lists.
	/// </summary>
	public void MoveCurBtnLeft()
	{
		if(curBtn.btnGroup.btnListLeft.Length==0||passBtns.Contains(curBtn))
		{
			curBtn=preBtn;
			return;
		}		
		
		for(int i =0;i<curBtn.btnGroup.btnListLeft.Length;i++)
		{
			if(curBtn.btnGroup.btnListLeft[i].gameObject.activeSelf)
			{
				curBtn=curBtn.btnGroup.btnListLeft[i];
				return;			
			}
		}
		
		
		
		passBtns.Add(curBtn);
		curBtn = curBtn.btnGroup.btnListLeft[curBtn.btnGroup.btnListLeft.Length-1];
		//执行递归
		MoveCurBtnLeft();		
	}
	
	
	
	
	/// <summary>
	/// Same search as MoveCurBtnUp, over the right lists.
	/// </summary>
	public void MoveCurBtnRight()
	{
		if(curBtn.btnGroup.btnListRight.Length==0||passBtns.Contains(curBtn))
		{
			curBtn=preBtn;
			return;
		}			
		
		for(int i =0;i<curBtn.btnGroup.btnListRight.Length;i++)
		{
			if(curBtn.btnGroup.btnListRight[i].gameObject.activeSelf)
			{
				curBtn=curBtn.btnGroup.btnListRight[i];
				return;			
			}
		}
		
		
		
		passBtns.Add(curBtn);
		curBtn = curBtn.btnGroup.btnListRight[curBtn.btnGroup.btnListRight.Length-1];
		//执行递归
		MoveCurBtnRight();		
	}	
	
}
