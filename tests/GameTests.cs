using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu's test. Each plays the example's scenes with its
/// typed lines; the engine's state is static, so they run one at a time, from cleared PlayerPrefs.
/// </summary>
public class GameTests
{
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		PauseMenuScript.isGamePaused = false;
		Player.Start();
	}

	static void Play(params string[] lines) => Array.ForEach(lines, Player.Do);

	static bool Shown(string name) => GameObject.Find(name) != null;

	[Fact]
	public void MainMenuShowsRatePromptOnThirdOpeningAndLikeStoresIt()
	{
		Assert.True(Shown("MainMenuButtons"));
		Assert.False(Shown("RateUsDialog"));
		Play("load MainMenu", "load MainMenu");
		Assert.True(Shown("RateUsDialog"));
		Assert.False(Shown("MainMenuButtons"));
		Play("click MainMenu LikeButtonClicked");
		Assert.Equal(1, PlayerPrefs.GetInt("AlreadyRated"));
		Assert.True(Shown("MainMenuButtons"));
		Assert.Contains("OpenURL market://details", output.ToString());
	}
}
