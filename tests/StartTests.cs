/*
 * Writes save values to PlayerPrefs and restarts, then checks that scene 1 opened after the launch
 * wait and that GlobalInf holds the saved values.
 */
using UnityEngine;
using Xunit;

// The start through the host's scene 0, from a saved state.
public class StartTests
{
	[Fact]
	public void LoaderReadsTheSaveAndOpensTheTitleAfterTheLaunchWait()
	{
		Harness.Start();
		PlayerPrefs.SetInt("soundFlag", 0);
		// Five pipe-separated entries, expected back as the array 1, 1, 0, 0, 1.
		PlayerPrefs.SetString("unLockedLevel", "1|1|0|0|1");
		Harness.Restart();
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Time.realtimeSinceStartup >= Platform.lanuchWaitTime);
		Assert.Equal(0, GlobalInf.soundFlag);
		Assert.Equal(new[] { 1, 1, 0, 0, 1 }, GlobalInf.unLockedLevel);
		Assert.Equal(5, GlobalInf.highestScore.Length);
	}
}
