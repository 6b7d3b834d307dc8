/*
 * Each frame, counts down how far the player gains on the fastest car of the first AI line, then
 * resets to DISTANCE and calls AddALine at zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaceAINew : MonoBehaviour {
	public List<Line> AILines;
	public CtrlPlayerCar player;
	public float btnDistance;
	public float DISTANCE;
	void Start() {
	}

	void Update () {
		// Needs at least one entry in AILines. Example: AI speed 8, player speed 10 and deltaTime
		// 0.5 lower btnDistance by 1.
		btnDistance += (AILines[0].GetFastestCar().aiCar.speed - player.speed) * Time.deltaTime;
		if(btnDistance <= 0) {
			btnDistance = DISTANCE;
			AddALine();
		}
	}

	public void AddALine() {

	}
}
