/*
 * Reacts when the player hits an AI car. StartCrash either throws the body as a free physics
 * object and then shows explosion and fire, or, when the player drives a truck, plays a
 * side-specific crash animation and flags the car to be recycled when the animation ends.
 * StrachCrash gives a sideways physics shove and LowSpeedCrash plays a short animation; crashFlag
 * limits each of them to one use per car. Every path disables the car's AIMoveCtrl so it stops
 * following waypoints, and AIPool.RecycleAICar restores the body later.
 */
using UnityEngine;

public class Crash : MonoBehaviour
{
    public AIMoveCtrl carRoot;
    public bool start;
    public Vector3 pos;
    public Quaternion rotate;
    public CtrlPlayerCar playerCar;

    public bool timeCrash;

    public GameObject bodyAnimi;

    // Use this for initialization
    void Start()
    {
        start = false;
    }

    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void StartCrash(CtrlPlayerCar plCar)
    {
        playerCar = plCar;

        carRoot.aiCar.crashFlag = true;

        if (!playerCar.isTruck)
        {
            rigidbody.useGravity = true;

            Vector3 velocity;

            // The starting velocity is the car's forward direction at a third of its AI speed; for
            // example, speed 30 gives 10.
            velocity = new Vector3(transform.forward.x, transform.forward.y, transform.forward.z) * carRoot.aiCar.speed / 3;





            rigidbody.velocity = velocity;


            rigidbody.constraints = RigidbodyConstraints.None;

            // The push goes away from the side the player is on, judged by world x, and is
            // mirrored for reverse-traffic cars. The force scales with the player's speed times
            // 0.036. Example: player speed 100 gives a factor of 3.6, so the push is (-7.2, 720,
            // 180).
            if (plCar.transform.position.x > transform.position.x)
            {
                if (carRoot.aiCar.directionForward)
                {
                    rigidbody.AddForceAtPosition(new Vector3(-2, 200, 50f) * playerCar.speed * 0.036f, transform.position + new Vector3(0.4f, -0.3f, -1.5f));

                    rigidbody.AddTorque(transform.forward * 100 * playerCar.speed * 0.036f);

                }
                else
                {

                    rigidbody.AddForceAtPosition(new Vector3(2, 200, 50f) * playerCar.speed * 0.036f, transform.position + new Vector3(-0.4f, -0.3f, -1.5f));

                    rigidbody.AddTorque(transform.forward * -100 * playerCar.speed * 0.036f);

                }



            }
            else
            {
                if (carRoot.aiCar.directionForward)
                {
                    rigidbody.AddForceAtPosition(new Vector3(2, 200, 50f) * playerCar.speed * 0.036f, transform.position + new Vector3(-0.4f, -0.3f, -1.5f));

                    rigidbody.AddTorque(transform.forward * -100 * playerCar.speed * 0.036f);

                }
                else
                {

                    rigidbody.AddForceAtPosition(new Vector3(-2, 200, 50f) * playerCar.speed * 0.036f, transform.position + new Vector3(0.4f, -0.3f, -1.5f));

                    rigidbody.AddTorque(transform.forward * 100 * playerCar.speed * 0.036f);

                }
            }
            // start is set only in this branch, so the explosion block below runs only for
            // non-truck crashes.
            start = true;



        }
        else
        {
            LevelController.crashNum += 1;
            if (plCar.transform.position.x < transform.position.x)
            {
                if (carRoot.aiCar.directionForward)
                {
                    animation.Play("TruckCrashRight");
                }
                else
                {
                    animation.Play("TruckCrashLeft");
                }

            }
            else
            {
                if (carRoot.aiCar.directionForward)
                {
                    animation.Play("TruckCrashLeft");
                }
                else
                {
                    animation.Play("TruckCrashRight");
                }
            }

            // AICar.Update recycles the car once the subBody animation has stopped playing.
            carRoot.aiCar.lowSpeedCrashFlag = true;

            AudioController.playSound(AudioName.effect_TruckCrashCar);
        }




        if (start)
        {
            start = false;
            carRoot.aiCar.exploresion.SetActiveRecursively(true);
            carRoot.aiCar.fire.SetActiveRecursively(true);


            // The world pose is read before this transform's local pose is reset, and it is copied
            // to carRoot.
            pos = transform.position;
            rotate = transform.rotation;

            carRoot.transform.position = pos;
            carRoot.transform.rotation = rotate;

            this.transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;

            carRoot.aiCar.speed = 0;



            carRoot.enabled = false;

            // A car-driving player is stopped and its controller disabled; a truck-driving player
            // keeps moving.
            if (!playerCar.isTruck)
            {
                playerCar.speed = 0;
                playerCar.enabled = false;
                playerCar.subBody.rigidbody.velocity = Vector3.zero;
            }

        }



    }


    /// <summary>
    /// The force is applied at a point 1.5 ahead of the centre with a ±250 lateral part, pushing
    /// the car away from the player. Example: a player left of the car pushes it toward +x.
    /// </summary>
    public void StrachCrash(CtrlPlayerCar pCar)
    {
        if (!carRoot.aiCar.crashFlag)
        {
            carRoot.aiCar.crashFlag = true;

            rigidbody.useGravity = true;

            Vector3 velocity;

            velocity = new Vector3(transform.forward.x, transform.forward.y, transform.forward.z) * carRoot.aiCar.speed / 3;





            rigidbody.velocity = velocity;


            rigidbody.constraints = RigidbodyConstraints.None;

            if (pCar.transform.position.x < transform.position.x)
            {
                rigidbody.AddForceAtPosition(new Vector3(250, 100, 150f) * pCar.speed * 0.036f, transform.position + new Vector3(-0.4f, -0.3f, 1.5f));

            }
            else
            {
                rigidbody.AddForceAtPosition(new Vector3(-250, 100, 150f) * pCar.speed * 0.036f, transform.position + new Vector3(0.4f, -0.3f, 1.5f));

            }

            carRoot.enabled = false;
        }





    }

    /// <summary>
    /// The touch sound plays on every call, but the animation and flags are set only on the first.
    /// </summary>
    public void LowSpeedCrash(Transform pCar)
    {
        AudioController.playSound(AudioName.effect_TouchAICar);
        if (!carRoot.aiCar.crashFlag)
        {
            carRoot.aiCar.crashFlag = true;
            carRoot.aiCar.lowSpeedCrashFlag = true;
            if (pCar.position.x < transform.position.x)
            {
                animation.Play("lowSpeedRight");
            }
            else
            {
                animation.Play("lowSpeedLeft");
            }
            carRoot.enabled = false;

        }


    }



    public void FlashSelf()
    {

    }




}
