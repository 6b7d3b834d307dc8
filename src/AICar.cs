/*
 * Holds per-car state that the movement, lane-change, pool and crash scripts share. Each frame it
 * decides whether the car goes back to its pool: once a low-speed crash animation has finished, or
 * when the car is outside a band from 10 units behind to 120 ahead of the player. A truck with
 * loadPlayerFlag set is never recycled this way.
 */
using UnityEngine;

public class AICar : MonoBehaviour
{
    public AIMoveCtrl car;
    public float speed;
    public float changeRoadTime;
    public CARTYPE carType;
    public CARSIZE carSize;

    public int pathNum;
    public int prePath;

    public float changeRoadSpeed;

    public bool directionForward;
    public GameObject redLight;

    public GameObject L_YellowLight; //change path
    public GameObject R_YellowLight;
    public bool needChangePath;//that mean change light on
    public int nextPath;   //which path change

    public DropMoney money;
    public LoadTruck loadTruck;
    public GameObject loadPoint;
    public LeaveCar lvCar;

    public FlashLight flashLight;

    public GameObject exploresion;
    public GameObject fire;
    public GameObject sparks;

    public bool crashFlag;

    public bool lowSpeedCrashFlag;

    public MeshRenderer bodyRender;
    public MeshRenderer shadowRender;

    public float carLength;

    public ParticleSystem truckExplosion;

    public Renderer truckColor;

    public bool loadPlayerFlag;

    void Update()
    {
        if (lowSpeedCrashFlag)
        {
            if (!car.subBody.animation.isPlaying)
            {
                lowSpeedCrashFlag = false;
                RecycleSelf();
            }
        }
        // The distance test runs only while the car still has waypoints; an empty path list falls
        // through to recycling. Example: a local z of 50 keeps the car, while -15 or 130 recycles
        // it.
        if (car.pathList.Count != 0)
        {
            Vector3 tempVec = car.playerCar.transform.InverseTransformPoint(transform.position);
            if (tempVec.z < -10)
            {
            }
            else if (car.playerCar.transform.InverseTransformPoint(transform.position).z > 120)
            {
            }
            else
            {
                return;
            }
        }



        if (carType == CARTYPE.TRUCK && loadPlayerFlag)
        {

            return;
        }

        RecycleSelf();
    }

    /// <summary>
    /// Removes the car from its lane record, and also from the lane it is leaving if it is
    /// mid-change, before pooling it, so no lane list keeps a stale entry.
    /// </summary>
    public void RecycleSelf()
    {
        car.roadCondition.RemoveCar(pathNum, car);
        if (car.changing)
        {
            car.roadCondition.RemoveCar(prePath, car);
        }
        car.aiPool.RecycleAICar(car);
    }

}
