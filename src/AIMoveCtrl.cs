/*
 * Moves an AI car along a queue of waypoint objects in pathList. Each frame it drops the head
 * waypoint once the car has passed its plane, keeping it as prePath, then steers toward the new
 * head. Where both waypoints face the same way, the car advances at aiCar.speed and slides
 * sideways toward the offset of lane pathNum; on a bend it rotates around a computed circle
 * centre. Reaching the lane offset also clears changing, which completes a change begun by
 * AIChangePathNew. AIPool resets pathList, prePath and changing when cars are recycled.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIMoveCtrl : MonoBehaviour
{
    public List<GameObject> pathList;

    public RoadInfo curRoad;

    public ManageRoad manageRoad;

    public CtrlPlayerCar playerCar;

    public GameObject prePath;

    public Vector3 circlePoint;
    public float circleLength;

    public GameObject pathCol;

    public AICar aiCar;

    public bool circlePointLeft;

    /// <summary>
    /// Target lateral offset in prePath's local x. Lanes 0 to 3 sit 3.5 apart and are centred on
    /// the road.
    /// </summary>
    public float choosedPath;

    public bool changing;

    public RoadCondition roadCondition;

    public AIPool aiPool;

    public LeftDefect leftDefect;
    public LeftDefect rightDefect;

    public ForwardDefectNew forwardDefect;

    public AIChangePathNew aiChangeNew;

    public ForwardDefectNew otherCollider;

    public GameObject subBody;

    public bool flag;


    public float dif;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (pathList.Count == 0)
        {
            return;
        }

        // At most one waypoint is consumed per frame. The second empty check is needed because
        // removing the last waypoint leaves nothing to steer toward.
        if (PassPathCol())
        {

            prePath = pathList[0];
            pathList.RemoveAt(0);


        }

        if (pathList.Count == 0)
        {
            return;
        }
        MoveCar(pathList[0]);



    }

    //检查这条line是否走进一条新的路上了（如果走到了circle上那么不计算）,false是没碰到path ，true是碰到的path


    public bool PassPathCol()
    {
        // The car has passed a waypoint when its offset from the waypoint points along the
        // waypoint's forward axis (backward for reverse traffic), giving a positive dot product.
        // Example: a waypoint at z 100 facing +z and a car at z 101 gives a dot of 1, so the
        // waypoint is consumed.
        if (aiCar.directionForward)
        {
            Vector3 temp = transform.position - pathList[0].transform.position;
            float tempDistance = Vector3.Dot(temp.normalized, pathList[0].transform.forward.normalized);
            if (tempDistance > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            Vector3 temp = transform.position - pathList[0].transform.position;
            float tempDistance = Vector3.Dot(temp.normalized, pathList[0].transform.forward.normalized * -1);
            if (tempDistance > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }




    }

    //向着des方向开，初始为指定从path或者circle弧线开。

    void MoveCar(GameObject des)
    {
        // Lane index to offset: 0 gives -5.25, 1 gives -1.75, 2 gives 1.75 and 3 gives 5.25; any
        // other index uses 1.75.
        switch (aiCar.pathNum)
        {
            case 0:
                choosedPath = -5.25f;
                break;
            case 1:
                choosedPath = -1.75f;
                break;
            case 2:
                choosedPath = 1.75f;
                break;
            case 3:
                choosedPath = 5.25f;
                break;
            default:
                choosedPath = 1.75f;
                break; ;
        }

        if (aiCar.directionForward)  //如果是正方向
        {

            // The straight-segment test compares the two forward axes for equality, so any other
            // pair of headings takes the curve branch.
            if (prePath.transform.forward == pathList[0].transform.forward)
            {
                transform.position = transform.position + aiCar.speed * prePath.transform.forward * Time.deltaTime;


                dif = (prePath.transform.InverseTransformPoint(transform.position).x - (choosedPath));

                // Being within ±0.05 of the lane offset counts as arrived, and that ends a lane
                // change.
                if (dif > -0.05 && dif < 0.05)
                {
                    changing = false;
                }

                // A positive dif means the car is right of the lane, so it moves along -right by
                // changeRoadSpeed times deltaTime. The ±0.05 dead zone stops it from overshooting
                // back and forth.
                if (dif > 0.05f)
                {

                    transform.position = transform.position + prePath.transform.right * aiCar.changeRoadSpeed * Time.deltaTime * -1;

                }
                else if (dif < -0.05f)
                {
                    transform.position = transform.position + prePath.transform.right * aiCar.changeRoadSpeed * Time.deltaTime;

                }

                // The heading eases toward the road direction at a rate of deltaTime times 2,
                // which straightens the car after a bend.
                transform.rotation = Quaternion.Lerp(transform.rotation, prePath.transform.rotation, Time.deltaTime * 2);
            }
            else
            {
                CalCirclePoint(prePath, des);

                if (circlePointLeft)
                {
                    transform.RotateAround(circlePoint, Vector3.up * -1, Time.deltaTime * CalAngleSpeed(des));
                }
                else
                {
                    transform.RotateAround(circlePoint, Vector3.up, Time.deltaTime * CalAngleSpeed(des));
                }

            }

        }
        else    //反向行驶
        {

            // For reverse traffic the car moves along prePath's -forward with the same lateral
            // correction, but the heading is not eased.
            if (prePath.transform.forward == pathList[0].transform.forward)
            {
                transform.position = transform.position + aiCar.speed * prePath.transform.forward * Time.deltaTime * -1;

                dif = (prePath.transform.InverseTransformPoint(transform.position).x - (choosedPath));

                if (dif > 0.05f)
                {

                    transform.position = transform.position + prePath.transform.right * aiCar.changeRoadSpeed * Time.deltaTime * -1;

                }
                else if (dif < -0.05f)
                {
                    transform.position = transform.position + prePath.transform.right * aiCar.changeRoadSpeed * Time.deltaTime;

                }

            }

            else
            {
                CalCirclePoint(prePath, des);

                if (circlePointLeft)
                {
                    transform.RotateAround(circlePoint, Vector3.up * -1, Time.deltaTime * CalAngleSpeed(des));
                }
                else
                {
                    transform.RotateAround(circlePoint, Vector3.up, Time.deltaTime * CalAngleSpeed(des));
                }

            }
        }



    }

    /// <summary>
    /// aimAngle cancels out, so the result is 360·speed/(2π·r), where r is the car's distance from
    /// circlePoint. That is the degree rate at which a point at radius r moves at aiCar.speed.
    /// Example: speed 20 and r 10 give about 114.6 per second.
    /// </summary>
    public float CalAngleSpeed(GameObject des)
    {
        float temp, aimAngle, singleAngleSpeed;
        temp = Vector3.Dot(prePath.transform.forward.normalized, des.transform.forward.normalized);
        aimAngle = Mathf.Acos(temp);
        singleAngleSpeed = Mathf.PI * 2 * (aimAngle / 360) * (aiCar.transform.position - circlePoint).magnitude / aiCar.speed;
        return aimAngle / singleAngleSpeed;
    }

    //小圆圆心沿线的百分比
    private float calPercent(GameObject des)
    {
        // Ratio of the player's angle from prePath around circlePoint to the full arc angle out to
        // des. Example: 30° of a 90° arc gives about 0.33.
        float total, percent;
        total = Mathf.Acos(Vector3.Dot((des.transform.position - circlePoint).normalized, (prePath.transform.position - circlePoint).normalized));
        percent = Mathf.Acos(Vector3.Dot((playerCar.transform.position - circlePoint).normalized, (prePath.transform.position - circlePoint).normalized));

        return percent / total;
    }

    /// <summary>
    /// 计算圆心
    /// </summary>
    /// <param name="source">起始位置</param>
    /// <param name="to">终点目标</param>
    /// <returns></returns>
    public void CalCirclePoint(GameObject source, GameObject to)
    {
        // The centre lies on source's right axis when the target heading has a positive local x,
        // and on its left axis otherwise. The radius is half the chord divided by the cosine
        // between the chord and that axis, which puts the centre equally far from both waypoints.
        // Example: a chord of 10 at 60° to the axis gives 5 / 0.5 = 10.
        Vector3 dif = to.transform.position - source.transform.position;

        Vector3 tempPos = source.transform.InverseTransformDirection(to.transform.forward);

        if (tempPos.x > 0)
        {
            circlePointLeft = false;
            circleLength = dif.magnitude / 2 / Vector3.Dot(dif.normalized, source.transform.right.normalized);  //夹角的一半

            circlePoint = source.transform.position + source.transform.right.normalized * circleLength;



        }
        else
        {

            circlePointLeft = true;
            circleLength = dif.magnitude / 2 / Vector3.Dot(dif.normalized, source.transform.right.normalized * -1);  //夹角的一半

            circlePoint = source.transform.position + source.transform.right.normalized * circleLength * -1;


        }

    }

    /// <summary>
    /// True when the car is more than 10 units behind the player in the player's local z, or when
    /// it has no waypoints left.
    /// </summary>
    public bool checkAvaiable()
    {



        if (playerCar.transform.InverseTransformPoint(transform.position).z < -10)
        {
            return true;
        }

        if (pathList.Count == 0)
        {
            return true;
        }
        return false;
    }

    public void ExploreSelf()
    {
    }




}
