using System;
using UnityEngine;

// Console start: `dotnet run --project host`, then one command a line (see README.md).
static class Program
{
	static void Main(string[] args)
	{
		Host.Start(Environment.GetEnvironmentVariable("PREFS_PATH") ?? "PlayerPrefs.txt");
		Console.Write(Host.Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			bool goOn;
			try
			{
				goOn = Host.Do(line);
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("? " + line);
				continue;
			}
			Console.WriteLine("> " + line);
			Console.Write(Host.Screen());
			if (!goOn)
				break;
		}
		PlayerPrefs.Save();
	}
}
