/*
 * Starts randomSpark when this trigger meets a non-TRUCK AI car, or a wall, in which case the
 * spark also moves to the wall's position. Entering clears exitFlag, and while exitFlag is true
 * Update keeps all three emitters off.
 */
using UnityEngine;

public class SparkCollider : MonoBehaviour {
	
	public ParticleEmitter leftSpark;
	public ParticleEmitter rightSpart;
	public ParticleEmitter randomSpark;
	public bool exitFlag;
	
	// Update is called once per frame
		void Update () {
		if(exitFlag)
		{
			leftSpark.emit = false;
			rightSpart.emit = false;
			randomSpark.emit = false;
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == LayerMask.NameToLayer("AICar"))
		{
			if (other.GetComponent<Crash>().carRoot.aiCar.carType != CARTYPE.TRUCK)
			{
				exitFlag = false;
				randomSpark.emit = true;
			}
		}
		if(other.gameObject.layer == LayerMask.NameToLayer("Wall"))
		{
			exitFlag = false;
			randomSpark.transform.position = other.transform.position;
			
			randomSpark.emit = true;
		}
		
	}
}
