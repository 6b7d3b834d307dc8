/*
 * Takes 4 off aiCar's speed for every 2 seconds that AI cars stay in this trigger while on an
 * even-numbered lane.
 */
using UnityEngine;

public class LeftSpeedCheck : MonoBehaviour
{
    public AICar aiCar;
    public float sumTime;
    public float checkTime;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("AICar"))
        {
            // Unity calls OnTriggerStay once for each overlapping collider on every physics step,
            // so two cars inside make the time add up twice as fast.
            sumTime += Time.fixedDeltaTime;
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
}
