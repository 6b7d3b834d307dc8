/*
 * Keeps an AI car from closing on the car ahead in its lane. check finds AI in its lane's aiCars
 * list. If the next car is closer than 10 units, check stores a braking rate in decrease and
 * returns false. Update then takes that rate per second off the speed, stops speed at 0 and lights
 * redLight; otherwise it switches the light off.
 */
using UnityEngine;

public class ForwardDetect : MonoBehaviour {
    public AICar aiCar;
    public AIMoveCtrl AI;
    public RoadCondition roadCondition;
    public Renderer redLight;
    public float distance;
    public float decrease;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (!check())
        {
            // decrease keeps its last computed value, and a value of zero falls back to 3 per
            // second.
            aiCar.speed -= ((decrease > 0) ? decrease : 3f) * Time.deltaTime;
            if (aiCar.speed < 0.0f)
            {
                aiCar.speed = 0.0f;
            }
            if (redLight == null)
            {
                return;
            }
            redLight.enabled = true;;
        }
        else
        {
            if (redLight == null)
            {
                return;
            }
            redLight.enabled = false;
        }
	}

    public bool check()
    {
        // A lone car has nobody ahead; the same holds for the last car in the list, or for a car
        // that is not found.
        if (roadCondition.pathInfo[aiCar.pathNum].aiCars.Count == 1)
        {
            return true;
        }

        for (int i = 0;i < roadCondition.pathInfo[aiCar.pathNum].aiCars.Count;i++)
        {
            if (roadCondition.pathInfo[aiCar.pathNum].aiCars[i] == AI)
            {
                if (i == roadCondition.pathInfo[aiCar.pathNum].aiCars.Count - 1)
                {
                    return true;
                }
                else
                {
                    distance = Vector3.Distance(roadCondition.pathInfo[aiCar.pathNum].aiCars[i].transform.position, roadCondition.pathInfo[aiCar.pathNum].aiCars[i + 1].transform.position);
                    if (distance < 10)
                    {
                        // The rate is three times Δv² / (2d), where Δv is the gap to 2 below the
                        // next car's speed and d is the centre distance minus 4, raised to 1 when
                        // below zero. Example: speeds 8 and 6 give Δv 4, and a distance of 8 gives
                        // d 4, so 3 * 16 / 8 = 6 per second.
                        decrease = 3 * (roadCondition.pathInfo[aiCar.pathNum].aiCars[i].aiCar.speed - (roadCondition.pathInfo[aiCar.pathNum].aiCars[i + 1].aiCar.speed - 2)) * (roadCondition.pathInfo[aiCar.pathNum].aiCars[i].aiCar.speed - (roadCondition.pathInfo[aiCar.pathNum].aiCars[i + 1].aiCar.speed - 2)) / (2 * ((Vector3.Distance(roadCondition.pathInfo[aiCar.pathNum].aiCars[i].transform.position, roadCondition.pathInfo[aiCar.pathNum].aiCars[i + 1].transform.position) - 4 < 0) ? 1 : Vector3.Distance(roadCondition.pathInfo[aiCar.pathNum].aiCars[i].transform.position, roadCondition.pathInfo[aiCar.pathNum].aiCars[i + 1].transform.position) - 4));
                        return false;
                    }
                }
            }
        }
        return true;
    }
}
