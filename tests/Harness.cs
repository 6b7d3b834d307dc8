using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the host as a player would, each test on its own preferences file. A start in
// the same process first puts the game's static state back as a new process would have it.
public static class Harness
{
	public static string prefs;

	public static void Start()
	{
		prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		Restart();
	}

	// Quits and starts again on the same preferences file.
	public static void Restart()
	{
		if (Engine.frameCount > 0)
			PlayerPrefs.Save();
		ResetStatics(typeof(GlobalInf).Assembly.GetTypes());
		Host.Start(prefs);
	}

	static void ResetStatics(Type[] types)
	{
		foreach (Type t in types.Where(t => !t.ContainsGenericParameters && !t.Name.StartsWith("<")))
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer != null)
				unsafe { ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
		}
	}

	// Into a race as the level map starts one (through the loader), after setup has set what the garage and
	// the map would have; the tutorial already seen.
	public static void Race(Action setup)
	{
		Start();
		PlayerPrefs.SetInt("FirstOpenGame", 1);
		setup();
		GlobalInf.nextSence = 2;
		GlobalInf.loadFlag = true;
		Application.LoadLevel(0);
		for (int i = 0; i < 10 && Application.loadedLevel != 2; i++)
			Engine.Step();
		Assert.Equal(2, Application.loadedLevel);
	}

	// Runs the commands and returns the screen after the last.
	public static string Run(params string[] commands)
	{
		foreach (string c in commands)
			Host.Do(c);
		return Host.Screen();
	}
}
