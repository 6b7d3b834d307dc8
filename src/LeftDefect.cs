/*
 * Counts other AI cars inside this trigger. While left is set and at least one such car is
 * present, it takes 4 off aiCar's speed every 2 seconds on even-numbered lanes. OnTriggerEnter and
 * OnTriggerExit keep count and ignore the car's own object in self.
 */
using UnityEngine;

public class LeftDefect : MonoBehaviour {
    public AIChangePathNew aiChange;
    public bool left;
    /// <summary>
    /// The number of AICar-layer colliders now overlapping the trigger, not counting self.
    /// </summary>
    public int count;
    public GameObject self;
    public AICar aiCar;
    public float sumTime = 0;

    public bool leftFlag = false;
    public bool rightFlag = false;
	// Use this for initialization
	void Start () {
        count = 0;
	}

    void Update()
    {
        if (left && count > 0)
        {
            sumTime += Time.deltaTime;
            // sumTime is reset only after the speed drop, so time gathered before the trigger
            // emptied carries over to the next overlap.
            if(sumTime > 2)
            {
                sumTime = 0;
                if (aiCar.pathNum % 2 == 0)
                {
                    aiCar.speed -= 4;
                }
            }
        }
        
    }

    public void CheckLeftSide()
    {
        for(int i = 0;i < aiCar.car.roadCondition.pathInfo[aiCar.pathNum - 1].aiCars.Count;i++)
        {
            if (aiCar.car.roadCondition.pathInfo[aiCar.pathNum - 1].aiCars[i] != aiCar.car)
            {
                if(Mathf.Abs(aiCar.car.roadCondition.pathInfo[aiCar.pathNum - 1].aiCars[i].transform.position.z - transform.position.z) < (aiCar.carLength * 2) + 12)
                {

                }
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("AICar"))
        {
            if (other.gameObject == self)
            {
                return;
            }
            count++;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("AICar"))
        {
            if (other.gameObject == self)
            {
                return;
            }
            count--;
        }
    }
}
