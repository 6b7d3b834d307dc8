/*
 * Repeats the flashLight0 animation after a random delay and at a random interval, each 0 to 4.99
 * seconds, so scene lights flash out of step.
 */
using UnityEngine;

public class senceLight : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	void Awake(){
		float ranVal = Random.Range(0.0f,4.99f);
		float ranVal2 = Random.Range(0.0f,4.99f);

		InvokeRepeating("PlayAnimi",ranVal2,ranVal);
		
	}	
	// Update is called once per frame
	void Update () {

	}

	public void PlayAnimi(){
		animation.Play("flashLight0");
	}
}
