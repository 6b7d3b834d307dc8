using UnityEngine;

public class difSpeed : MonoBehaviour {
	public LeftDefect leftDefect;
	public LeftDefect rightDefect;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
