/*
 * Owns one AIArray per car type and resets cars as they leave and return. GetAICar takes a car
 * from the array picked by the CARTYPE value, clears its waypoints and collision counters, shows
 * its renderers and hides its effects. For a securicar it re-seats the money, and for a truck it
 * picks a colour. RecycleAICar undoes movement, lane-change, crash and type-specific state,
 * deactivates the car and returns it to its array. InitializeAI fills the arrays in advance.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIPool : MonoBehaviour
{
    public List<AIArray> aiArrayList = new List<AIArray>();

    public bool truckFlag = false;
    public bool securicarFlag = false;

    public CtrlPlayerCar player;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public AIMoveCtrl GetAICar(CARTYPE carType)
    {
        // The array is picked by casting carType to int, so aiArrayList has to be ordered to match
        // the CARTYPE values.
        AIArray temp = aiArrayList[(int)carType];

        AIMoveCtrl tempAICar = temp.GetAICar();


        // With pathList empty, the car stays idle in AIMoveCtrl.Update until the caller gives it
        // waypoints.
        tempAICar.pathList.Clear();
        tempAICar.forwardDefect.forwardDefectcount = 0;
        tempAICar.forwardDefect.flagCount = 0;

        tempAICar.aiCar.bodyRender.enabled = true;
        tempAICar.aiCar.shadowRender.enabled = true;

        // fire has no null check of its own, so it has to be assigned whenever exploresion is.
        if (tempAICar.aiCar.exploresion != null)
        {
            tempAICar.aiCar.exploresion.SetActiveRecursively(false);
            tempAICar.aiCar.fire.SetActiveRecursively(false);

        }

        if (tempAICar.aiCar.carType == CARTYPE.SECURICAR)
        {
            tempAICar.aiCar.money.transform.parent = tempAICar.aiCar.money.transformParent.transform;
            tempAICar.aiCar.money.state = 0;
            tempAICar.aiCar.money.gameObject.SetActiveRecursively(true);
            tempAICar.aiCar.money.transform.localPosition = new Vector3(0.09674549f, 1.861345f, -1.162041f);
        }

        if (tempAICar.aiCar.carType == CARTYPE.TRUCK)
        {
            tempAICar.aiCar.sparks.SetActiveRecursively(false);
            tempAICar.aiCar.truckExplosion.Clear();
            // The truck body goes back to the "AICar" layer, matching RecycleAICar's reset of the
            // truck's road collider.
            tempAICar.subBody.gameObject.layer = LayerMask.NameToLayer("AICar");

            // Random.Range with int bounds excludes the maximum, so rd is 0, 1 or 2, giving red,
            // blue or yellow.
            int rd = Random.Range(0, 3);

            switch (rd)
            {
                case 0: tempAICar.aiCar.truckColor.material.color = new Color(1, 0, 0, 1); break;
                case 1: tempAICar.aiCar.truckColor.material.color = new Color(0 / 255f, 148 / 255f, 255 / 255f, 1); break;
                case 2: tempAICar.aiCar.truckColor.material.color = new Color(255 / 255f, 209 / 255f, 0 / 255f, 1); break;
                default: tempAICar.aiCar.truckColor.material.color = new Color(1, 0, 0, 1); break;
            }




        }


        return tempAICar;
    }

    public void RecycleAICar(AIMoveCtrl aiCar)
    {
        // AIMoveCtrl is switched back on because the crash handlers disable it. The route is
        // cleared and the car faces +z, so the next run starts fresh.
        aiCar.enabled = true;
        aiCar.pathList.Clear();
        aiCar.prePath = null;
        aiCar.transform.forward = Vector3.forward;
        aiCar.aiCar.directionForward = true;

        aiCar.aiCar.crashFlag = false;

        // In TIME mode, collision between this car and the player is switched back on, but only
        // while the player's collider is enabled.
        if (GameModeInfo.gameType == GAMETYPE.TIME)
        {
            if (player.subBody.collider.enabled)
            {
                Physics.IgnoreCollision(aiCar.subBody.collider, player.subBody.collider, false);
            }

        }



        aiCar.gameObject.SetActiveRecursively(false);

        aiCar.changing = false;

        if (aiCar.aiCar.exploresion != null)
        {
            aiCar.aiCar.exploresion.SetActiveRecursively(false);
            aiCar.aiCar.fire.SetActiveRecursively(false);
        }

        // Lane-change state goes back to idle, with flag true so the next change can start and the
        // signal off.
        if (aiCar.aiChangeNew != null)
        {

            aiCar.aiChangeNew.flag = true;
            aiCar.aiChangeNew.flashLight.enabled = false;
            aiCar.aiChangeNew.flashLight.flashBoth = false;
            aiCar.aiChangeNew.stChange = false;



        }

        aiCar.aiCar.needChangePath = false;
        if (aiCar.aiCar.redLight != null)
        {
            aiCar.aiCar.redLight.renderer.enabled = false;
        }




        // The side sensors have their counts cleared and go back to 3.5 either side of the car.
        if (aiCar.leftDefect != null)
        {
            aiCar.leftDefect.count = 0;
            aiCar.leftDefect.gameObject.transform.localPosition = new Vector3(-3.5f, 0f, 0f);
        }

        if (aiCar.rightDefect != null)
        {
            aiCar.rightDefect.count = 0;
            aiCar.rightDefect.gameObject.transform.localPosition = new Vector3(3.5f, 0f, 0f);
        }

        aiCar.forwardDefect.forwardDefectcount = 0;
        aiCar.forwardDefect.flagCount = 0;

        aiCar.forwardDefect.preAI = null;

        // subBody snaps back under the car and is frozen with gravity off, undoing the physics
        // that Crash.StartCrash and StrachCrash switch on.
        if (aiCar.subBody != null)
        {
            aiCar.subBody.transform.localPosition = Vector3.zero;
            aiCar.subBody.transform.localRotation = Quaternion.identity;
            aiCar.subBody.rigidbody.useGravity = false;
            aiCar.subBody.rigidbody.constraints = RigidbodyConstraints.FreezeAll;

        }



        // The Contains checks stop a car from being added to its pool twice. For trucks and
        // securicars, the type-specific reset is skipped too when the car is already pooled. Each
        // type uses a fixed index: taxi 0, pica 1, sportscar 2, pingweiche 3, minibus 4, suv 5,
        // bus 6, goodstruck 7, truck 8, securicar 9.
        switch (aiCar.aiCar.carType)
        {
            case CARTYPE.TAXI: //出租车
                {
                    if (!aiArrayList[0].aiList.Contains(aiCar))
                        aiArrayList[0].aiList.Add(aiCar);

                        }break;
            case CARTYPE.TRUCK://卡车
                {
                    if (!aiArrayList[8].aiList.Contains(aiCar))
                    {
                        aiArrayList[8].aiList.Add(aiCar);

                        // truckFlag and securicarFlag belong to the whole pool, so recycling any
                        // truck clears truckFlag.
                        truckFlag = false;//不装载

                        aiCar.subBody.transform.localPosition = Vector3.zero;
                        aiCar.subBody.transform.localRotation = Quaternion.identity;

                        aiCar.aiCar.loadPoint.transform.localPosition = new Vector3(0f, 0.1499939f, -9.143211f);

                        aiCar.aiCar.lvCar.state = 0;

                        aiCar.aiCar.loadTruck.startLoading = false;

                        aiCar.aiCar.loadTruck.state = -1;

                        aiCar.aiCar.loadTruck.enabled = true;

                        aiCar.aiCar.lvCar.truckCtrl.enabled = false;
                        aiCar.aiCar.lvCar.truckMove.enabled = true;
                        aiCar.aiCar.lvCar.truckUpdateRoad.collider.enabled = true;
                        aiCar.aiCar.lvCar.truckUpdateRoad.gameObject.layer = LayerMask.NameToLayer("AICar");

                        aiCar.aiCar.loadTruck.exp.Clear();


                    }

                        }break;
            case CARTYPE.SECURICAR://运钞车
                {
                    if (!aiArrayList[9].aiList.Contains(aiCar))
                    {
                        securicarFlag = false;

                        aiCar.aiCar.money.gameObject.SetActiveRecursively(false);


                        aiCar.aiCar.money.transform.parent = aiCar.aiCar.money.transformParent.transform;
                        aiCar.aiCar.money.transform.localPosition = new Vector3(0f, 1.861345f, -1.162041f);
                        aiArrayList[9].aiList.Add(aiCar);
                    }

                        }break;

            case CARTYPE.BUS: //大巴车
                {
                    if (!aiArrayList[6].aiList.Contains(aiCar))
                        aiArrayList[6].aiList.Add(aiCar);

                        }break;
            case CARTYPE.PICA://皮卡车
                {
                    if (!aiArrayList[1].aiList.Contains(aiCar))
                        aiArrayList[1].aiList.Add(aiCar);
                        }break;
            case CARTYPE.PINGWEICHE://平卡车（围栏卡车）
                {
                    if (!aiArrayList[3].aiList.Contains(aiCar))
                        aiArrayList[3].aiList.Add(aiCar);
                        }break;
            case CARTYPE.SUV://SUV
                {
                    if (!aiArrayList[5].aiList.Contains(aiCar))
                        aiArrayList[5].aiList.Add(aiCar);
                        }break;
            case CARTYPE.GOODSTRUCK://货车
                {
                    if (!aiArrayList[7].aiList.Contains(aiCar))
                        aiArrayList[7].aiList.Add(aiCar);
                        }break;
            case CARTYPE.MINIBUS://中巴车
                {
                    if (!aiArrayList[4].aiList.Contains(aiCar))
                        aiArrayList[4].aiList.Add(aiCar);
                        }break;
            case CARTYPE.SPORTSCAR://跑车
                {
                    if (!aiArrayList[2].aiList.Contains(aiCar))
                        aiArrayList[2].aiList.Add(aiCar);
                        }break;
        }
    }

    /// <summary>
    /// Arrays 0 to 7 get four cars each, and arrays 8 and 9 (trucks and securicars) get two each.
    /// InitializeCar only tops a list up, so calling this again creates nothing while the pools are
    /// full.
    /// </summary>
    public void InitializeAI()
    {
        for (int i = 0; i < 8; i++)
        {
            AIArray temp = aiArrayList[i];
            temp.InitializeCar(4);

        }
        AIArray truck = aiArrayList[8];
        truck.InitializeCar(2);

        AIArray security = aiArrayList[9];
        security.InitializeCar(2);

    }



}
