/*
 * Slows an AI car when there is a car ahead of it in its lane. CheckForward finds the car in its
 * lane's aiCars list inside pathInfo and takes the car ahead as preAI. That is the next entry when
 * travelling forward and the previous entry when in reverse. While changing lanes it also checks
 * the lane being left and keeps whichever car ahead is nearer along z. Update runs that search
 * each frame and calls ForwardChangeSpeed only when a car ahead was found; ForwardChangeSpeed
 * brakes toward that car's speed and switches redLight on as a brake light.
 */
using UnityEngine;

public class ForwardDefectNew : MonoBehaviour {
    public GameObject forwardDefect;
    public AIMoveCtrl ai;
    /// <summary>
    /// Set to 1 by CheckForward when it finds a car ahead and to 0 when it finds none;
    /// ForwardChangeSpeed uses it to choose between speeding up and braking.
    /// </summary>
    public int forwardDefectcount = 0;

    public Renderer redLight;
    /// <summary>
    /// Only read here: a positive value stops the free speed-up in ForwardChangeSpeed.
    /// </summary>
    public int flagCount;

    public AIMoveCtrl preAI;

    public GameObject flag;

    public float difDis;

    /// <summary>
    /// Position of ai in its current lane list. It is not reset before each search, so if ai is
    /// missing from the list the previous value is used.
    /// </summary>
    public int index;
    public int preIndex;

    // Use this for initialization
    void Start () {
	
	}

    public bool CheckForward()
    {
        // Travelling forward, the list is read so that the car ahead sits at index + 1; in reverse
        // it sits at index - 1.
        if (ai.aiCar.directionForward)
        {
            for (int i = 0; i < ai.roadCondition.pathInfo[ai.aiCar.pathNum].aiCars.Count; i++)
            {
                if (ai.roadCondition.pathInfo[ai.aiCar.pathNum].aiCars[i] == ai)
                {
                    index = i;
                    break;
                }
            }
            // A second copy of ai directly after its first entry is removed, so the entry at index
            // + 1 is always a different car.
            if (index != ai.roadCondition.pathInfo[ai.aiCar.pathNum].aiCars.Count - 1 && ai.roadCondition.pathInfo[ai.aiCar.pathNum].aiCars[index + 1] == ai)
            {
                ai.roadCondition.pathInfo[ai.aiCar.pathNum].aiCars.RemoveAt(index + 1);
            }
            // While changing lanes the car must still respect traffic in the lane it is leaving
            // (prePath), so both lists are searched.
            if (ai.changing)
            {
                for (int i = 0; i < ai.roadCondition.pathInfo[ai.aiCar.prePath].aiCars.Count; i++)
                {
                    if (ai.roadCondition.pathInfo[ai.aiCar.prePath].aiCars[i] == ai)
                    {
                        preIndex = i;
                        break;
                    }
                }


                if (preIndex != ai.roadCondition.pathInfo[ai.aiCar.prePath].aiCars.Count - 1 && ai.roadCondition.pathInfo[ai.aiCar.prePath].aiCars[preIndex + 1] == ai)
                {
                    ai.roadCondition.pathInfo[ai.aiCar.prePath].aiCars.RemoveAt(preIndex + 1);
                }
                // If there is no car ahead in the new lane, the next car in the old lane is used;
                // if that lane is also clear, none is reported.
                if (index == ai.roadCondition.pathInfo[ai.aiCar.pathNum].aiCars.Count - 1)
                {
                    //this condition no car
                    if(preIndex == ai.roadCondition.pathInfo[ai.aiCar.prePath].aiCars.Count - 1)
                    {
                        forwardDefectcount = 0;
                        return false;
                    }
                    preAI = ai.roadCondition.pathInfo[ai.aiCar.prePath].aiCars[preIndex + 1];
                    forwardDefectcount = 1;
                    return true;
                }
                else
                {
                    if (preIndex == ai.roadCondition.pathInfo[ai.aiCar.prePath].aiCars.Count - 1)
                    {
                        preAI = ai.roadCondition.pathInfo[ai.aiCar.pathNum].aiCars[index + 1];
                        forwardDefectcount = 1;
                        return true;
                    }
                    else
                    {
                        // When both lanes have a car ahead, the one with the smaller z counts as
                        // nearer. Example: a new-lane car at z 40 and an old-lane car at z 30 give
                        // 40 > 30, so the old-lane car is chosen.
                        if(ai.roadCondition.pathInfo[ai.aiCar.pathNum].aiCars[index + 1].transform.position.z > ai.roadCondition.pathInfo[ai.aiCar.prePath].aiCars[preIndex + 1].transform.position.z)
                        {
                            preAI = ai.roadCondition.pathInfo[ai.aiCar.prePath].aiCars[preIndex + 1];
                            forwardDefectcount = 1;
                            return true;

                        }
                        else
                        {
                            preAI = ai.roadCondition.pathInfo[ai.aiCar.pathNum].aiCars[index + 1];
                            forwardDefectcount = 1;
                            return true;
                        }
                    }
                }
            }
            else
            {
                if (index == ai.roadCondition.pathInfo[ai.aiCar.pathNum].aiCars.Count - 1)
                {
                    forwardDefectcount = 0;
                    return false;
                }
                else
                {
                    preAI = ai.roadCondition.pathInfo[ai.aiCar.pathNum].aiCars[index + 1];
                    forwardDefectcount = 1;
                    return true;
                }
            }
        }
        else
        {
            for (int i = 0; i < ai.roadCondition.pathInfo[ai.aiCar.pathNum].aiCars.Count; i++)
            {
                if (ai.roadCondition.pathInfo[ai.aiCar.pathNum].aiCars[i] == ai)
                {
                    index = i;
                    break;
                }
            }
            // In reverse travel, the first entry has nobody ahead of it.
            if (index == 0)
            {
                forwardDefectcount = 0;
                return false;
            }
            else
            {
                forwardDefectcount = 1;
                preAI = ai.roadCondition.pathInfo[ai.aiCar.pathNum].aiCars[index - 1];
                return true;
            }
            
        }
    }

	// Update is called once per frame
	void Update () {
        if (!CheckForward())
        {
            return;
        }
        ForwardChangeSpeed();
	}
    public void ForwardChangeSpeed()
    {
        // Below speed 20 the car gains 1 unit per second while nothing is ahead and flagCount is
        // not positive. Speed is also kept from going below 0.
        if (ai.aiCar.speed < 20)
        {
            if (forwardDefectcount <= 0 && flagCount <= 0)
            {
                ai.aiCar.speed += Time.deltaTime;
            }
            if (ai.aiCar.speed < 0.0f)
            {
                ai.aiCar.speed = 0.0f;
            }
        }
        if(forwardDefectcount > 0)
        {
            // Braking applies only when the car ahead is slower and within 15 units along z.
            if(preAI.aiCar.speed < ai.aiCar.speed)
            {
                if(preAI.transform.position.z - ai.transform.position.z < 15)
                {

                    // The gap is the distance between centres minus both car lengths minus a 1
                    // unit margin. A negative gap means the cars overlap, so speed drops straight
                    // to 2 below the other car's speed.
                    if (Vector3.Distance(ai.transform.position, preAI.transform.position) - ai.aiCar.carLength - preAI.aiCar.carLength - 1 < 0)
                    {
                        if(ai.aiCar.speed > preAI.aiCar.speed)
                        {
                            ai.aiCar.speed = preAI.aiCar.speed - 2;
                        }
                        
                    }
                    else
                    {
                        // The deceleration that brings speed to 2 below the other car's speed
                        // within the gap, from v² = u² - 2as. Example: speed 10, other car 6,
                        // target 4, centre distance 12, lengths 2 and 2, so gap 7 and decrease 36
                        // / 14 ≈ 2.57 per second.
                        float decrease = (ai.aiCar.speed - (preAI.aiCar.speed - 2)) * (ai.aiCar.speed - (preAI.aiCar.speed - 2)) / (2 * ((Vector3.Distance(ai.transform.position, preAI.transform.position) - ai.aiCar.carLength - preAI.aiCar.carLength - 1)));
                        if (decrease < 0)
                        {
                            ai.aiCar.speed = 0;
                        }
                        else
                        {
                            // Multiplied by frame time so that decrease acts as a rate per second.
                            ai.aiCar.speed -= decrease * Time.deltaTime;
                        }
                        if (redLight != null)
                        {
                            redLight.enabled = true;
                        }
                    }                    
                }
                else
                {
                    // When the car ahead is too far away, braking stops and the brake light goes
                    // off.
                    if (redLight != null)
                    {
                        redLight.enabled = false;
                    }
                }                
            }
            else
            {
                if (redLight != null)
                {
                    redLight.enabled = false;
                }
            }
        }
    }
}
