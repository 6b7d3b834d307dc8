/*
 * Each frame, sets inBtn to whether any current touch lies inside this object's GUITexture
 * rectangle; inBtn is cleared when there are no touches.
 */
using UnityEngine;

public class GameButton : MonoBehaviour {
	public bool inBtn = false;
	public bool needInit = false;

	
	// Update is called once per frame
	void Update () {
		if(Input.touchCount == 0){
			inBtn = false;
			return;
		}
		for(int i = 0; i < Input.touchCount; i++){
			if(TouchInTheBtn(Input.GetTouch(i).position)){
				inBtn = true;	
				break;
			}
			else{
				inBtn = false;
			}
		}
	}
	/// <summary>
	/// The inset keeps its size but is moved to the transform position, read as screen fractions: x
	/// 0.5 on an 800-pixel-wide screen puts the left edge at 400.
	/// </summary>
	public bool TouchInTheBtn(Vector2 t ){
		Rect rt;
		Vector3 pos;
		rt = guiTexture.pixelInset;
		pos = transform.position;
		rt.x = pos.x * Screen.width;
		rt.y = transform.position.y * Screen.height;
		if(rt.Contains(t)){
			return true;
		}
		return false;
	}
}
