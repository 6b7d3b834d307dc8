/*
 * Blends its object (the game camera), once enabled, from startPos/startRotation to its parent's origin
 * over the time setSwitchTime gives, then disables itself.
 */
using UnityEngine;

public class CamSwitch : MonoBehaviour {

	public Vector3 startPos;

	public Quaternion startRotation = Quaternion.identity;

	float switchTime;

	float curTime;

	public void setSwitchTime(float time){
		switchTime = time;
		curTime = 0;
	}

	void Update () {
		curTime += Time.deltaTime;
		float t = switchTime > 0 ? curTime / switchTime : 1;
		transform.localPosition = Vector3.Lerp(startPos, Vector3.zero, t);
		transform.localRotation = Quaternion.Lerp(startRotation, Quaternion.identity, t);
		if(t >= 1){
			enabled = false;
		}
	}
}
