/*
 * Runs a lane change for forward-moving AI cars that have needChangePath set. Once the player is
 * within startDistance, or stChange forces it, it picks a side from nextPath versus pathNum,
 * starts the turn signal and waits for checkCondition to find the target lane clear. It then
 * registers the car in the new lane and sets changing, and AIMoveCtrl slides the car sideways.
 * When AIMoveCtrl clears changing, this script turns the signal off and drops the car from its
 * previous lane's list. flag makes the start steps run once per change.
 */
using UnityEngine;

public class AIChangePathNew : MonoBehaviour
{
    public AIMoveCtrl aiMoveCtrl;
    public AICar aiCar;
    public CtrlPlayerCar playerCar;
    public FlashLight flashLight;
    public int pPath;           //move to where
    public float startDistance;

    public Renderer redLight;

    public bool left;

    public bool leftFlag;
    public bool rightFlag;

    public LeftDefect leftDefect;
    public LeftDefect rightDefect;

    public bool stChange;

    /// <summary>
    /// True while a change is waiting to start and false while one is in progress; RecycleAICar
    /// sets it back to true.
    /// </summary>
    public bool flag;
    public bool mustChange;

    public RoadCondition roadCondition;
    // Use this for initialization
    void Start()
    {

        flag = true;
        mustChange = false;
    }

    // Update is called once per frame
    void Update()
    {
        ChangePath();
    }

    public void ChangePath()
    {
        if (aiCar.needChangePath)
        {
            if (aiCar.directionForward)
            {
                // stChange skips the distance test, so a change can begin however far away the
                // player is.
                if (stChange || startChange())
                {
                    if (flag)
                    {


						// A nextPath above pathNum means the right side; an equal value counts as
						// left.
						if (aiCar.nextPath>aiCar.pathNum){
							left = false;							
						}else{
							left = true;
						}
				
                        if (left)
                        {
                            if (flashLight != null)
                                flashLight.isLeft = true;
                        }
                        else
                        {
                            if (flashLight != null)
                                flashLight.isLeft = false;
                        }
						if (flashLight != null)
							flashLight.enabled=true;

                       


                        // While the lane is blocked the signal keeps flashing and the check
                        // repeats each frame. With mustChange set, the car also stops at speed 0
                        // until the lane clears.
                        if (!checkCondition())
                        {
                            if (mustChange)
                            {
                                aiCar.speed = 0;


                            }

                            return;
                        }

                        // flag is cleared before start(), so this block runs only once per change.
                        flag = false;
                        mustChange = false;


						if (redLight!=null)
                        redLight.enabled = false;


                        start();
                    }

                }

                // This waits for AIMoveCtrl.MoveCar to set changing to false, which happens when
                // the car is within 0.05 of the new lane's offset.
                if (aiMoveCtrl.changing == false && flag == false)
                {
                    aiCar.needChangePath = false;

                    flag = true;

                    flashLight.flashLeftLight.enabled = false;
                    flashLight.flashRightLight.enabled = false;

                    flashLight.enabled = false;


                    // prePath now holds the lane being left (set in stratBegin), so this loop
                    // removes this car from that lane's list.
                    for (int i = 0; i < roadCondition.pathInfo[aiCar.prePath].aiCars.Count; i++)
                    {
                        if (roadCondition.pathInfo[aiCar.prePath].aiCars[i] == aiMoveCtrl)
                        {
                            roadCondition.pathInfo[aiCar.prePath].aiCars.RemoveAt(i);
                        }
                    }



                }
            }
        }
    }

    public void start()
    {
        roadCondition.pathInfo[aiCar.nextPath].AddCar(aiMoveCtrl);
        stratBegin();




    }

    /// <summary>
    /// prePath must be saved before pathNum is overwritten. MoveCar reads pathNum to choose the new
    /// lateral offset.
    /// </summary>
    public void stratBegin()
    {
        aiCar.prePath = aiCar.pathNum;
        aiCar.pathNum = aiCar.nextPath;

        aiMoveCtrl.changing = true;


    }

    public bool startChange()
    {
        if (Vector3.Distance(transform.position, playerCar.transform.position) < startDistance)
            return true;

        return false;
    }

    /// <summary>
    /// The target lane is blocked if any other car in it is within a world-z gap of twice carLength
    /// plus 6 (left) or plus 12 (right). Example: with carLength 4 the limits are 14 and 20, so a
    /// car 15 away blocks a right change but not a left one.
    /// </summary>
    public bool checkCondition()
    {
        bool flag = true;

        if (left)
        {

            for (int i = 0; i < roadCondition.pathInfo[aiCar.pathNum - 1].aiCars.Count; i++)
            {
                if (aiCar.car.roadCondition.pathInfo[aiCar.pathNum - 1].aiCars[i] != aiCar.car)
                {
                    Vector3 temp = aiCar.car.roadCondition.pathInfo[aiCar.pathNum - 1].aiCars[i].transform.position;


                    if (Mathf.Abs(temp.z - transform.position.z) < aiCar.carLength * 2 + 6)
                    {


                        flag = false;
                        break;


                    }

                }


            }
            return flag;

        }
        else
        {
            for (int i = 0; i < roadCondition.pathInfo[aiCar.pathNum + 1].aiCars.Count; i++)
            {
                if (aiCar.car.roadCondition.pathInfo[aiCar.pathNum + 1].aiCars[i] != aiCar.car)
                {
                    Vector3 temp = aiCar.car.roadCondition.pathInfo[aiCar.pathNum + 1].aiCars[i].transform.position;


                    if (Mathf.Abs(temp.z - transform.position.z) < aiCar.carLength * 2 + 12)
                    {


                        flag = false;
                        break;


                    }

                }


            }
            return flag;

        }

    }




}
