/*
 * Holds four button arrays named Up, Down, Left and Right.
 */
using UnityEngine;

public class ButtonGroup : MonoBehaviour {
	public MyButton[]	btnListUp;
	public MyButton[]	btnListDown;
	public MyButton[]	btnListLeft;
	public MyButton[]	btnListRight;
}
