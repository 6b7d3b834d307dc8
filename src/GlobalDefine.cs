using UnityEngine;

public static class GlobalDefine {

	// Low-end device flag; no device rule applies on this player, so it stays false.
	public static bool smallPhone = false;
	// Screen size relative to the 800x480 layout the UI is drawn for.
	public static Vector2 screenScale;

	public static void init()
	{
		screenScale = new Vector2(Screen.width/800f,Screen.height/480f);
	}
}
