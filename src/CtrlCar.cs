/*
 * Drives a car from the keyboard. Update turns the car while A/D or the arrows are held, and
 * records a throttle state from W/S or the arrows. FixedUpdate turns that state into a force along
 * forward, scaled by mass so the values act as accelerations. sumDistance adds up speed, which
 * only the FixedUpdate handlers refresh.
 */
using UnityEngine;

public class CtrlCar : MonoBehaviour {
	
	enum TARGET
	{
		FORWARD,
		LEFT,
		RIGHT,
		ACC,
		BARKING,
		NORMAL,
		PUTDOWN,
		RASEUP,
	};
	
	public GameObject FLWheel;
	public GameObject FRWhell ;
	
	public float sumDistance;
	
	//speed
	public float maxSpeed;
	public float maxAccelerate; 
	private float accelerateSpeed;
	private float speed;
	private TARGET tar;
	private TARGET acc;
	
	public AnimationCurve  curve;
	
	// Use this for initialization
	void Start () 
	{
		// Starts the car rolling at 4 units per second along its forward direction.
		rigidbody.velocity = transform.forward * 4.0f;	
		sumDistance = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
		{
			tar = TARGET.LEFT;
		} 
		else if (Input.GetKeyDown (KeyCode.D) || Input.GetKeyDown (KeyCode.RightArrow)) 
		{
			tar = TARGET.RIGHT;
		} 
		else if (Input.GetKeyUp (KeyCode.A) || Input.GetKeyUp (KeyCode.D) || Input.GetKeyUp (KeyCode.LeftArrow) || Input.GetKeyUp (KeyCode.RightArrow)) 
		{
			tar = TARGET.FORWARD;
		}
		
		if (Input.GetKeyDown (KeyCode.W) || Input.GetKeyDown (KeyCode.UpArrow)) 
		{
			setState(TARGET.ACC);
		} 
		else if (Input.GetKeyDown (KeyCode.S) || Input.GetKeyDown (KeyCode.DownArrow)) 
		{
			setState(TARGET.BARKING);
		}
		
		if (Input.GetKeyUp (KeyCode.W) || Input.GetKeyUp (KeyCode.UpArrow))
		{
			acc = TARGET.NORMAL;
		}
		
		if (Input.GetKeyUp (KeyCode.S) || Input.GetKeyUp (KeyCode.DownArrow))
		{
			acc = TARGET.NORMAL;
		}
		
		sumDistance += speed * Time.deltaTime;
		
		RotateCar(tar);
	}
	
	
	void setState(TARGET t)
	{
		// Pressing the same key again leaves the state unchanged.
		if (acc == t) return;
		acc = t;
		switch (acc)
		{
		case TARGET.ACC:
			break;
		}
	}
	
	void FixedUpdate()
	{
		if (acc == TARGET.ACC)
		{
			AccelerateCar();
		} 
		else if( acc == TARGET.BARKING )
		{
			BrakingCar();
		} 
		else 
		{
			NormalState();
		}
	}
	
	void RotateCar(TARGET des)
	{
		if (des == TARGET.LEFT)
		{
			transform.Rotate(Vector3.up, -40 * Time.deltaTime);
			// Turns at 40 degrees per second, then reassigns velocity to keep its size along the
			// new heading.
			rigidbody.velocity = transform.forward * rigidbody.velocity.magnitude;
		} 
		else if (des == TARGET.RIGHT) 
		{
			transform.Rotate(Vector3.up, 40 * Time.deltaTime);
			rigidbody.velocity = transform.forward * rigidbody.velocity.magnitude;
		}
	}
	
	void AccelerateCar()
	{
		speed = rigidbody.velocity.magnitude;
		if (speed < 10.0f)
		{
			// Below 10 the curve is read as if speed were 10, so a stopped car still gets the
			// curve value at 10 / maxSpeed.
			speed = 10.0f;
		}
		accelerateSpeed = curve.Evaluate(speed/maxSpeed ) * maxAccelerate * 2;
		rigidbody.AddForce(transform.forward * accelerateSpeed * rigidbody.mass);
	}
	
	void BrakingCar()
	{
		speed = rigidbody.velocity.magnitude;
		if (speed < 10.0f)
		{
			return;
		}
		// Braking pushes back at twice maxAccelerate and stops acting below speed 10.
		accelerateSpeed = maxAccelerate * 2 * -1;
		rigidbody.AddForce(transform.forward * accelerateSpeed * rigidbody.mass);
	}
	
	void NormalState()
	{
		speed = rigidbody.velocity.magnitude;
		if (rigidbody.velocity.sqrMagnitude > 20)
		{
			// When coasting above a speed of about 4.47 (sqrMagnitude 20), the car slows by 15
			// times the fixed step; a step of 0.02 gives 0.3.
			accelerateSpeed = -3 * Time.fixedDeltaTime * 5;
			rigidbody.AddForce(transform.forward * accelerateSpeed * rigidbody.mass);
		}
	}
}
