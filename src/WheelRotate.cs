/*
 * Spins four wheels about their local x axis every frame at speed degrees per second; a speed of
 * 360 gives one turn per second.
 */
using UnityEngine;

public class WheelRotate : MonoBehaviour {
	public GameObject wheel0;
	public GameObject wheel1;
	public GameObject wheel2;
	public GameObject wheel3;
	public float speed;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		wheel0.transform.Rotate(Vector3.right *speed * Time.deltaTime,Space.Self);
		wheel1.transform.Rotate(Vector3.right *speed * Time.deltaTime,Space.Self);
		wheel2.transform.Rotate(Vector3.right *speed * Time.deltaTime,Space.Self);
		wheel3.transform.Rotate(Vector3.right *speed * Time.deltaTime,Space.Self);
	}
}
