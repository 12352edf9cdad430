/*
 * Runs the game through Player.Do just as typed lines would, then checks which objects are active,
 * what the Text and Image components hold, what Time and PlayerPrefs hold, and what was printed.
 * The constructor points Console at a StringWriter before the main menu opens, so every printed
 * line, from Debug.Log to Player's error lines, can be searched. The helpers Park, Board and
 * DropOff build on each other to reach each stage of a level, and Fail runs the level timer out.
 * Player prints a bad line rather than throwing, so a mistyped line shows up only as a failed
 * assertion after it.
 */
using System;
using System.IO;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each thing the game does, then the rules those rest on. Each plays the example's scenes with its
/// typed lines; the engine's state is static, so they run one at a time, from cleared PlayerPrefs.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Holds everything written to the console during one test; xUnit makes a new instance, and so
	/// a new writer, for each test.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		// Set before Player.Start, so lines from opening the main menu are caught too.
		Console.SetOut(output);
		// Writes an empty PlayerPrefs file, so GetInt gives its default for every key.
		PlayerPrefs.DeleteAll();
		// This static flag is not reset by loading a scene, so each test sets it back to false.
		PauseMenuScript.isGamePaused = false;
		// Opens MainMenu, which the main menu tests count as the first opening.
		Player.Start();
	}

	/// <summary>
	/// Each line goes through Player.Do in order; errors are printed to output, not thrown.
	/// </summary>
	static void Play(params string[] lines) => Array.ForEach(lines, Player.Do);

	/// <summary>
	/// True only for an object that exists and is active in the hierarchy.
	/// </summary>
	static bool Shown(string name) => GameObject.Find(name) != null;

	/// <summary>
	/// Throws NullReferenceException if TimeText is not active; the text stays null until a script
	/// writes it.
	/// </summary>
	static string TimeText => GameObject.Find("TimeText").GetComponent<Text>().text;

	static GameObject Bus => GameObject.Find("Bus");

	/// <summary>
	/// wait 1.1 is 55 frames, past the end of the parking fill, which the snapping test sees near
	/// half at 0.5 s and done by 1.1 s.
	/// </summary>
	static void Park(string level = "Level1") => Play("load " + level, "click ObjectiveDialog OkButtonClicked", "enter bus1parkingpos Bus", "wait 1.1");

	static void Board(string level = "Level1")
	{
		Park(level);
		// wait 3.1 passes the three seconds after the third passenger before the bus drives on.
		Play("click bus1parkingpos DoorOpenButtonClicked", "enter PassengerEndPosition Passenger1", "enter PassengerEndPosition Passenger2", "enter PassengerEndPosition Passenger3", "wait 3.1");
	}

	/// <summary>
	/// After Board the spot is hidden and the final position shown, so these names find that final
	/// position's trigger and passengers; wait 0.1 gives five frames for the Update that sees the
	/// count of three.
	/// </summary>
	static void DropOff() => Play("enter PassengerEndPositionFinalPosition Passenger1", "enter PassengerEndPositionFinalPosition Passenger2", "enter PassengerEndPositionFinalPosition Passenger3", "wait 0.1");

	/// <summary>
	/// 90.1 seconds is 4505 frames, just past the 90-second level time.
	/// </summary>
	static void Fail() => Play("load Level1", "click ObjectiveDialog OkButtonClicked", "wait 90.1");

	[Fact]
	public void MainMenuShowsRatePromptOnThirdOpeningAndLikeStoresIt()
	{
		// The constructor's load is the first opening, so no prompt yet.
		Assert.True(Shown("MainMenuButtons"));
		Assert.False(Shown("RateUsDialog"));
		// Two more loads make the third opening.
		Play("load MainMenu", "load MainMenu");
		Assert.True(Shown("RateUsDialog"));
		Assert.False(Shown("MainMenuButtons"));
		Play("click MainMenu LikeButtonClicked");
		Assert.Equal(1, PlayerPrefs.GetInt("AlreadyRated"));
		Assert.True(Shown("MainMenuButtons"));
		// Liking goes through Application.OpenURL, which only prints the address.
		Assert.Contains("OpenURL market://details", output.ToString());
	}

	[Fact]
	public void RatePromptLaterClosesItAndOnceRatedItNeverShows()
	{
		Play("load MainMenu", "load MainMenu", "click MainMenu LaterButtonClicked");
		Assert.False(Shown("RateUsDialog"));
		Assert.True(Shown("MainMenuButtons"));
		// Stored straight into PlayerPrefs, as if rated earlier; three openings then show nothing.
		PlayerPrefs.SetInt("AlreadyRated", 1);
		Play("load MainMenu", "load MainMenu", "load MainMenu");
		Assert.False(Shown("RateUsDialog"));
	}

	[Fact]
	public void PlayFreeModeAndMoreAppsLeadOn()
	{
		Play("click MainMenu PlayButtonClicked");
		Assert.Equal("LevelSelection", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("ModeSelection"));
		Play("load MainMenu", "click MainMenu FreeModeButtonClicked");
		// Free mode opens index 3, the scene spelled Evnironment Selection, not the one the scroll
		// selection opens.
		Assert.Equal("Evnironment Selection", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("ModeSelection"));
		Play("load MainMenu", "click MainMenu MoreAppsButtonClicked");
		Assert.Contains("OpenURL market://search", output.ToString());
	}

	[Fact]
	public void EscapeShowsExitDialogAfterAnAdNoGoesBackYesQuits()
	{
		// One frame with Escape pressed.
		Play("key Escape");
		Assert.True(Shown("ExitDialog"));
		Assert.Contains("Ad shown", output.ToString());
		Play("click MainMenu NoButtonClicked");
		Assert.False(Shown("ExitDialog"));
		Assert.True(Shown("MainMenuButtons"));
		// Quit shows the exit dialog again before Yes; Application.Quit sets Engine.quit, which
		// would end the example's read loop.
		Play("click MainMenu QuitButtonClicked", "click MainMenu YesButtonClicked");
		Assert.Contains("Application.Quit", output.ToString());
	}

	[Fact]
	public void MainMenuShowsItsPicturesInTurnEverySixSeconds()
	{
		// One frame is enough to show the first picture; wait 6 is 300 more frames.
		Play("wait 0.02");
		Assert.True(Shown("img1"));
		Assert.False(Shown("img2"));
		Play("wait 6");
		Assert.True(Shown("img2"));
		Assert.False(Shown("img1"));
	}

	[Fact]
	public void LevelSelectionLocksLevelsNotUnlockedAndOpensBusSelection()
	{
		// With three levels unlocked, Lock1 to Lock3 are hidden and Lock4 onward stay.
		PlayerPrefs.SetInt("totalLevels", 3);
		Play("load LevelSelection");
		Assert.False(Shown("Lock3"));
		Assert.True(Shown("Lock4"));
		// Button indexes start at 0, so index 2 stores CurrentLevel 3.
		Play("click LevelSelection LevelButtonClicked 2");
		Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Equal("BusSelection", Application.loadedLevelName);
		Assert.Contains("Interstitial ad shown", output.ToString());
		Play("load LevelSelection", "click LevelSelection BackButtonClicked");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ScrollLevelSelectionStoresLevelAndOpensEnvironmentSelection()
	{
		// Index 4 stores level 5 here, and the scroll screen opens the Environment Selection
		// spelling.
		Play("load LevelSelection", "click LevelSelectionScroll LevelButtonClicked 4");
		Assert.Equal(5, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Equal("Environment Selection", Application.loadedLevelName);
		Play("load LevelSelection", "click LevelSelectionScroll BackButtonClicked");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void LevelStartsWithItsSpotAndObjectiveThenControlsAndTimer()
	{
		// The objective dialog is still up, so one second passes with no controls and no running
		// timer.
		Play("load Level1", "wait 1");
		// Instantiate adds (Clone) to the loaded asset's name; Resources.Load returns null unless
		// a matching .prefab file sits in the Resources folder beside the program.
		Assert.True(Shown("conceptBusEnv 1(Clone)"));
		// A line that is exactly Bus must have been printed; Object.ToString gives the name.
		Assert.Contains("Bus" + Environment.NewLine, output.ToString());
		Assert.True(Shown("bus1parkingpos"));
		Assert.False(Shown("LeftButton"));
		Assert.Null(TimeText);
		Play("click ObjectiveDialog OkButtonClicked", "wait 1.5");
		Assert.False(Shown("ObjectiveDialog"));
		Assert.True(Shown("LeftButton") && Shown("RightButton"));
		Assert.False(Shown("Steering"));
		// The timer starts at OK: 90 - 1.5 leaves 88.5 s, shown as 1 : 28, consistent with cutting
		// down to whole seconds.
		Assert.Equal("1 : 28", TimeText);
	}

	[Fact]
	public void TimerCountsDownAndFailsTheLevelAtZero()
	{
		// 84.5 s after OK leaves 5.5 s, shown as 0 : 05; 5.6 s more goes past zero.
		Play("load Level1", "click ObjectiveDialog OkButtonClicked", "wait 84.5");
		Assert.Equal("0 : 05", TimeText);
		Assert.False(Shown("GameFailDialog"));
		Play("wait 5.6");
		Assert.True(Shown("GameFailDialog"));
		Assert.False(Shown("LeftButton"));
		// Failing slows time to 0.01, not 0.
		Assert.Equal(0.01f, Time.timeScale);
		Assert.Contains("LevelFailSound plays", output.ToString());
		Assert.Contains("Interstitial ad shown", output.ToString());
	}

	[Fact]
	public void FailDialogRestartsAtNormalSpeedOrGoesHomeAfterAnAd()
	{
		Fail();
		Play("click GameFailDialog RestartButtonClicked");
		Assert.Equal("Level1", Application.loadedLevelName);
		// Restart puts timeScale back from the 0.01 the failure left.
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown("ObjectiveDialog"));
		Fail();
		Play("click GameFailDialog HomeButtonClicked");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Contains("Ad shown", output.ToString());
	}

	[Fact]
	public void PauseStopsTimerAndTimeUntilResume()
	{
		// Paused with 88.5 s left; with timeScale 0 every frame's deltaTime is 0, so wait 2 moves
		// nothing.
		Play("load Level1", "click ObjectiveDialog OkButtonClicked", "wait 1.5", "click PauseMenu PauseButtonClicked", "wait 2");
		Assert.True(Shown("PauseDialog"));
		Assert.False(Shown("LeftButton"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("1 : 28", TimeText);
		Assert.Contains("Ad shown", output.ToString());
		Play("click PauseMenu ResumeButtonClicked", "wait 1");
		Assert.False(Shown("PauseDialog"));
		Assert.False(Shown("startEngin"));
		Assert.True(Shown("LeftButton"));
		// One more second after resuming leaves 87.5 s, shown as 1 : 27.
		Assert.Equal("1 : 27", TimeText);
		Play("click PauseMenu PauseButtonClicked", "click PauseMenu RestartButtonClicked");
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		// Restart and Home from the pause dialog both clear the static pause flag.
		Assert.False(PauseMenuScript.isGamePaused);
		Play("click PauseMenu PauseButtonClicked", "click PauseMenu HomeButtonClicked");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.False(PauseMenuScript.isGamePaused);
	}

	[Fact]
	public void PauseMenuOptionsStoreControlsAndSwitchCheckMarks()
	{
		Play("load Level1", "click ObjectiveDialog OkButtonClicked", "click PauseMenu SteeringOptionClicked");
		// Controls codes as stored: 1 is buttons, 2 steering, 3 tilt.
		Assert.Equal(2, PlayerPrefs.GetInt("Controls"));
		Assert.True(Shown("steeringchecked") && Shown("Steering"));
		Assert.False(Shown("buttonschecked") || Shown("LeftButton"));
		Play("click PauseMenu TiltOptionClicked");
		Assert.Equal(3, PlayerPrefs.GetInt("Controls"));
		Assert.Equal(1, PlayerPrefs.GetInt("tiltEnabled"));
		Assert.True(Shown("tiltchecked"));
		Assert.False(Shown("steeringchecked") || Shown("Steering"));
		Play("click PauseMenu ButtonsOptionClicked");
		Assert.Equal(1, PlayerPrefs.GetInt("Controls"));
		Assert.Equal(0, PlayerPrefs.GetInt("tiltEnabled"));
		Assert.True(Shown("buttonschecked") && Shown("LeftButton") && Shown("RightButton"));
		Assert.False(Shown("tiltchecked") || Shown("Steering"));
	}

	[Theory]
	[InlineData(2, false, true)]
	[InlineData(3, false, false)]
	public void SavedControlModeDecidesTheControlsShown(int controls, bool buttons, bool steering)
	{
		// Read when the level starts; code 3, tilt, shows neither buttons nor steering.
		PlayerPrefs.SetInt("Controls", controls);
		Play("load Level1", "click ObjectiveDialog OkButtonClicked");
		Assert.Equal(buttons, Shown("LeftButton") || Shown("RightButton"));
		Assert.Equal(steering, Shown("Steering"));
	}

	[Fact]
	public void BusInsideItsSpotIsSnappedThereAfterTheFill()
	{
		// No OK click: parking works while the objective dialog is still up.
		Play("load Level1", "enter bus1parkingpos Bus", "wait 0.5");
		// Half a second in, the fill is near one half.
		Assert.InRange(GameObject.Find("parkingImage").GetComponent<Image>().fillAmount, 0.4f, 0.6f);
		Assert.False(Shown("OpenGateButton"));
		Play("wait 0.6");
		// x and z come from bus1parkingpos at (10 * 1, 0, 20); the bus keeps its own height of
		// 0.5.
		Assert.Equal(new Vector3(10, 0.5f, 20), Bus.transform.position);
		Assert.Equal(GameObject.Find("bus1parkingpos").transform.rotation, Bus.transform.rotation);
		Assert.True(Bus.GetComponent<Rigidbody>().isKinematic);
		Assert.True(Shown("ParkingCamera") && Shown("OpenGateButton"));
		Assert.False(Shown("MainCamera") || Shown("Marker"));
	}

	[Fact]
	public void LeavingTheSpotBeforeTheFillEndsResetsIt()
	{
		Play("load Level1", "enter bus1parkingpos Bus", "wait 0.5", "exit bus1parkingpos Bus");
		Assert.False(Shown("parkingImage"));
		// Starting over shows near one half again after 0.5 s, not a full bar, so leaving the spot
		// reset the fill.
		Play("enter bus1parkingpos Bus", "wait 0.5");
		Assert.InRange(GameObject.Find("parkingImage").GetComponent<Image>().fillAmount, 0.4f, 0.6f);
		Assert.False(Shown("OpenGateButton"));
	}

	[Fact]
	public void TriggersIgnoreObjectsWithOtherTags()
	{
		// A passenger in the spot and the bus in the boarding trigger, then long enough for a full
		// fill: nothing reacts.
		Play("load Level1", "enter bus1parkingpos Passenger1", "enter PassengerEndPosition Bus", "wait 1.1");
		Assert.False(Shown("parkingImage") || Shown("OpenGateButton") || Shown("cha"));
		Assert.Equal(0, ParkingPositionScript.PassengerCount);
	}

	[Fact]
	public void ThreePassengersBoardAndTheBusDrivesOnThreeSecondsLater()
	{
		Park();
		Play("click bus1parkingpos DoorOpenButtonClicked");
		Assert.True(GameObject.Find("Passenger1").GetComponent<splineMove>().enabled);
		Assert.False(Shown("OpenGateButton"));
		Play("enter PassengerEndPosition Passenger1");
		// Each boarding is counted in ParkingPositionScript's static count.
		Assert.Equal(1, ParkingPositionScript.PassengerCount);
		Assert.False(Shown("Passenger1"));
		Assert.True(Shown("cha"));
		// 2.9 s after the third passenger the spot is still shown; 0.2 s more passes three
		// seconds.
		Play("enter PassengerEndPosition Passenger2", "enter PassengerEndPosition Passenger3", "wait 2.9");
		Assert.True(Shown("bus1parkingpos"));
		Play("wait 0.2");
		Assert.False(Shown("bus1parkingpos") || Shown("ParkingCamera"));
		Assert.True(Shown("bus1FinalPosition") && Shown("MainCamera"));
		Assert.False(Bus.GetComponent<Rigidbody>().isKinematic);
		Assert.Contains("Door animation close = True", output.ToString());
	}

	[Fact]
	public void ThreePassengersGettingOffCompleteTheLevelOnce()
	{
		Board();
		DropOff();
		Assert.True(Shown("GameCompleteDialog"));
		Assert.False(Shown("ssound"));
		Assert.Equal(0f, Time.timeScale);
		// From empty PlayerPrefs, finishing Level1 sets totalLevels to 2 and UserCash to 1000.
		Assert.Equal(2, PlayerPrefs.GetInt("totalLevels"));
		Assert.Equal(1000, PlayerPrefs.GetInt("UserCash"));
		Assert.Contains("LevelCompleteSound plays", output.ToString());
		Assert.Contains("Interstitial ad shown", output.ToString());
	}

	[Fact]
	public void ReplayingAnOlderLevelUnlocksNothingAndPaysThatLevel()
	{
		// CurrentLevel 2 with three levels unlocked: the level is not the newest, so totalLevels
		// stays 3, and it pays 2000.
		PlayerPrefs.SetInt("totalLevels", 3);
		PlayerPrefs.SetInt("CurrentLevel", 2);
		Board("Level2");
		DropOff();
		Assert.Equal(3, PlayerPrefs.GetInt("totalLevels"));
		Assert.Equal(2000, PlayerPrefs.GetInt("UserCash"));
	}

	[Fact]
	public void BusFiveCopiesFrontAndRearWheelRotationsEachFrame()
	{
		// Bus 5 picks the fifth parking spot when the level loads.
		PlayerPrefs.SetInt("SelectedBus", 5);
		Play("load Level1");
		Assert.True(Shown("bus5parkingpos"));
		Assert.False(Shown("bus1parkingpos"));
		// One frame runs the Update that copies the rotations.
		Play("wait 0.02");
		// Each pair names two wheels whose rotations must match; Level gave every wheel field its
		// own rotation, so a match shows a copy was made.
		foreach (string pair in new[] { "posfrb posfr", "posflb posfl", "pos1 posrr", "pos5 posrr", "pos6 posrl", "pos10 posrl" })
		{
			string[] wheels = pair.Split(' ');
			Assert.Equal(GameObject.Find(wheels[1]).transform.rotation, GameObject.Find(wheels[0]).transform.rotation);
		}
	}
}
