/*
 * Blinks the turn-signal or hazard lights. In hazard mode (flashBoth) both renderers toggle
 * together every oneFlashTime until the mode is cleared. Otherwise only the side chosen by isLeft
 * toggles, and after flashTime in total that light turns off, done is set and the component
 * disables itself. AIChangePathNew enables it and sets isLeft; AIPool clears flashBoth and
 * disables it on recycle.
 */
using UnityEngine;

public class FlashLight : MonoBehaviour
{
    public Renderer flashLeftLight;
    public Renderer flashRightLight;
    public bool isLeft;

    public float flashTime;
    public float oneFlashTime;

    /// <summary>
    /// Countdown to the next toggle. When it drops below zero the light flips and the countdown
    /// restarts from oneFlashTime.
    /// </summary>
    public float tempTime;




    public bool flag;
    public float sumTime;

    public bool done;

    public bool flashBoth;

    // Use this for initialization
    void Start()
    {
        sumTime = flashTime;
    }

    // Update is called once per frame
    void Update()
    {

        if (flashBoth)
        {
            // sumTime is not checked in hazard mode, so the blinking has no time limit here.
            sumTime -= Time.deltaTime;

            if (tempTime < 0)
            {
                tempTime = oneFlashTime;
                flag = !flag;
                flashRightLight.enabled = flag;
                flashLeftLight.enabled = flag;
            }
            else
            {
                tempTime -= Time.deltaTime;
            }
        }
        else
        {
            if (isLeft)
            {
                done = false;
                // Example: flashTime 2 and oneFlashTime 0.25 give roughly eight toggles before the
                // light turns off.
                if (sumTime <= 0)
                {
                    sumTime = flashTime;
                    flashLeftLight.enabled = false;
                    // sumTime is reset first so the next enable gets a full cycle, and disabling
                    // the component stops Update.
                    enabled = false;

                    done = true;
                }
                else
                {
                    sumTime -= Time.deltaTime;
                    if (tempTime < 0)
                    {
                        tempTime = oneFlashTime;

                        flag = !flag;


                        flashLeftLight.enabled = flag;
                    }
                    else
                    {
                        tempTime -= Time.deltaTime;
                    }
                }

            }
            else
            {
                done = false;
                if (sumTime <= 0)
                {
                    sumTime = flashTime;
                    flashRightLight.enabled = false;
                    enabled = false;

                    done = true;
                }
                else
                {
                    sumTime -= Time.deltaTime;
                    if (tempTime < 0)
                    {
                        tempTime = oneFlashTime;

                        flag = !flag;
                        flashRightLight.enabled = flag;
                    }
                    else
                    {
                        tempTime -= Time.deltaTime;
                    }
                }
            }
        }





    }
}
