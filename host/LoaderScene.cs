using UnityEngine;

// Scene 0, the loader, standing in for its missing scene file: LoadSence and Platform.
static class LoaderScene
{
	public static void Register()
	{
		Engine.RegisterScene(0, Load);
	}

	static void Load()
	{
		GameObject loader = new GameObject("LoadSence");
		loader.AddComponent<LoadSence>();
		GameObject platform = new GameObject("Platform");
		platform.AddComponent<Platform>();
		Host.Fill(loader);
		Host.Fill(platform);
	}
}
