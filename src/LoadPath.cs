/*
 * Adds road segments to an AI car's route as it passes marker triggers. A LoadPathCol-layer
 * trigger works only for forward-moving cars and appends its road's path to ai.pathList. On
 * FOUR_TWO or NARROW roads it also stops non-truck cars in lanes 0 and 3 and keeps other cars in
 * their lane. A LoadPathColReverse trigger works only for reversing cars and adds only entries not
 * yet in the list.
 */
using UnityEngine;

public class LoadPath : MonoBehaviour {
    public AIMoveCtrl ai;
    public CtrlPlayerCar truck;
    public LoadTruck ldTruck;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("LoadPathCol"))
        {
            if (!ai.aiCar.directionForward)
            {
                return;
            }
            // curRoad is overwritten before the null check, so a marker without a road clears it.
            ai.curRoad = other.GetComponent<LoadPathCol>().road;
            if (ai.curRoad == null)
            {
                return;
            }
            // Forward entries are appended in order, with no check for duplicates.
            for (int i = 0; i < ai.curRoad.path.Count; i++)
            {
                ai.pathList.Add(ai.curRoad.path[i]);
            }
            // Non-truck cars in lanes 0 and 3 come to a stop. Cars in other lanes cancel any
            // pending lane change by setting nextPath to their current lane.
            if (ai.curRoad.roadType == ROADTYPE.FOUR_TWO || ai.curRoad.roadType == ROADTYPE.NARROW)
            {
                if (ai.aiCar.carType == CARTYPE.TRUCK)
                {
                    return;
                }
                if (ai.aiCar.pathNum == 0)
                {
                    ai.aiCar.speed = 0;
                }
                else if (ai.aiCar.pathNum == 3)
                {
                    ai.aiCar.speed = 0;
                }
                else
                {
                    ai.aiCar.needChangePath = false;
                    ai.aiCar.nextPath = ai.aiCar.pathNum;
                }
            }
            
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer("LoadPathColReverse"))
        {
            if (ai.aiCar.directionForward)
            {
                return;
            }

            LoadPathCol loadPathCol = other.GetComponent<LoadPathCol>();
            ai.curRoad = loadPathCol.road;
            if (ai.curRoad == null)
            {
                return;
            }
            // On a DIVIDE road, the marker's own dividePath list is used instead of the road's
            // path.
            if (ai.curRoad.roadType == ROADTYPE.DIVIDE)
            {
                for (int i = 0;i < loadPathCol.dividePath.Count;i++)
                {
                    if (ai.pathList.Contains(loadPathCol.dividePath[i]))
                    {
                        continue;
                    }
                    ai.pathList.Add(loadPathCol.dividePath[i]);

                }

            }
            
            else
            {
                // Entries are added from last to first, the opposite of the forward branch, which
                // suits reverse travel.
                for (int i = ai.curRoad.path.Count - 1; i >= 0; i--)
                {
                    if (ai.pathList.Contains(ai.curRoad.path[i]))
                    {
                        continue;
                    }
                    ai.pathList.Add(ai.curRoad.path[i]);
                    
                }
            }
        }
    }
}
