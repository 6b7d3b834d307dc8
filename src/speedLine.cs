/*
 * Scrolls a renderer's texture sideways each frame and sets its alpha from the player car's speed.
 * The scroll rate follows player speed, with direction set by isLeft, unless isBack switches to
 * the fixed speed field. The offset wraps to stay between -1 and 1. When lerpToZero is set, alpha
 * fades toward zero while lerpFlag holds; otherwise alpha tracks speed over maxSpeed above 30, and
 * zero below.
 */
using UnityEngine;

public class speedLine : MonoBehaviour {

    private float step;
    private float offset;
    public float speed;
    public Renderer wave;
    public CtrlPlayerCar player;
    public float aph = 0;
    public bool lerpToZero;
    public float temp = 0;
    public bool lerpFlag;
    public bool isBack;
    public bool isLeft;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (!isBack)
        {
            if (isLeft)
            {
                // At a player speed of 40, the offset moves 2 units per second.
                step = (player.speed / 20f) * Time.deltaTime;
            }
            else
            {
                step = -(player.speed / 20f) * Time.deltaTime;
            }
        }
        else
        {
            step = speed * Time.deltaTime;
        }
        offset += step;
        if (offset > 1)
        {
            // Wrapping keeps the offset small; for example, 1.1 becomes 0.1.
            offset--;
        }
        else if (offset < -1)
        {
            offset++;
        }
        wave.material.mainTextureOffset = new Vector2(offset, 0);
        if(temp >= 1)
        {
            lerpFlag = false;
        }
        if (lerpToZero)
        {
            
            if (lerpFlag)
            {
                wave.material.color = new Color(wave.material.color.r, wave.material.color.g, wave.material.color.b, Mathf.Lerp(wave.material.color.a, 0f,temp));
                // temp rises by two per second, so after about half a second it reaches 1 and the
                // check above clears lerpFlag, ending the fade.
                temp += Time.deltaTime * 2;
            }
        }
            
            else if (player.speed > 30)
            {
                // A factor of 0.8 moves aph most of the way each frame; speed 60 of 120 targets
                // 0.5.
                aph = Mathf.Lerp(aph, player.speed / player.maxSpeed, 0.8f);
                wave.material.color = new Color(wave.material.color.r, wave.material.color.g, wave.material.color.b, aph);
            }
            else
            {
                aph = Mathf.Lerp(aph, 0, 0.8f);
                wave.material.color = new Color(wave.material.color.r, wave.material.color.g, wave.material.color.b, aph);
            }
            
        

	}

}
