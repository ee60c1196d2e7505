/*
 * Xunit tests drive whole levels of a stunt-driving game frame by frame and check what the player
 * sees and what gets saved or posted: start screen, countdown, stunt scoring and combos, trophies,
 * out-of-time continues, pause, steering modes, car switching and leaving a level. GameTest's
 * constructor clears the shared static state each test relies on, and the assembly attribute stops
 * tests from running in parallel because that state is static. Level builds a scene by build index
 * and Playing goes on past the countdown. Jump, SpeedRun and Drift hold one stunt condition for a
 * time, release it and run one more frame, and Posted gathers one form field from every recorded
 * web request, in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene and fresh saved settings, in the editor, online.</summary>
public abstract class GameTest {
	protected GameTest() {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		WWW.requests.Clear();
		// The level logger keeps itself in this static, and SceneScriptTests expects the first
		// logger created to claim it and a later one not to, so one left over from an earlier test
		// is cleared here.
		QualatraLevelLogs.instance = null;
		Input.held.Clear();
		Input.touches = new Touch[0];
		// Editor platform and a reachable network are the defaults; tests that need a phone set
		// Application.platform after this and before building their level.
		Application.platform = RuntimePlatform.WindowsEditor;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	protected static StuntMain Level(int buildIndex = 3, bool logger = true) {
		var main = Program.BuildLevel(buildIndex);
		// With logger false the logger object is removed before any frame runs; the win and
		// continue tests use this to check that neither depends on it.
		if (!logger) UnityEngine.Object.Destroy(GameObject.Find("QualatraLevelLogs"));
		Engine.Frame(0.1f);
		return main;
	}

	/// <summary>
	/// Steps in 0.1-second frames until LevelStarted is true, which the countdown test shows comes
	/// after 3, 2, 1 and GO; if the level never starts, this loop does not end.
	/// </summary>
	protected static StuntMain Playing(bool logger = true) {
		var main = Level(3, logger);
		main.StartGame();
		while (!main.LevelStarted) Engine.Frame(0.1f);
		return main;
	}

	/// <summary>
	/// Holds the car in the state Program.Wheels(..., false) sets for the given seconds, then
	/// restores it; the extra frame lets the score appear before the caller asserts. The tests
	/// expect 2.5 seconds to give 20 air points and 1.9 seconds to give 10.
	/// </summary>
	protected static void Jump(StuntMain main, float seconds) {
		Program.Wheels(main.currentCar, false);
		Program.Run(seconds);
		Program.Wheels(main.currentCar, true);
		Engine.Frame(0.1f);
	}

	/// <summary>
	/// Speed 120 held for the time earns speed points, 3.2 seconds giving 15 in the tests (three
	/// whole seconds at 5 each); speed goes back to 0 before the extra frame.
	/// </summary>
	protected static void SpeedRun(StuntMain main, float seconds) {
		main.currentCar.speed = 120;
		Program.Run(seconds);
		main.currentCar.speed = 0;
		Engine.Frame(0.1f);
	}

	/// <summary>
	/// Same pattern for drifting: 2.2 seconds give 20 points, two whole seconds at 10 each, and 0.9
	/// seconds give none.
	/// </summary>
	protected static void Drift(StuntMain main, float seconds) {
		main.SkidMarkControl.isDrifting = true;
		Program.Run(seconds);
		main.SkidMarkControl.isDrifting = false;
		Engine.Frame(0.1f);
	}

	/// <summary>
	/// First throws InvalidOperationException if any recorded request lacks the field, so every
	/// request a test posts must carry it.
	/// </summary>
	protected static IEnumerable<string> Posted(string field) {
		return WWW.requests.Select(w => w.form.fields.First(f => f.Key == field).Value);
	}
}

public class LevelPlayTests : GameTest {
	static Text Find(string name) { return GameObject.Find(name).GetComponent<Text>(); }

	[Fact]
	public void StartScreenShowsTheLevelsLineOfScores() {
		// Level 3 is expected to be the sand track, with lines of 50, 100 and 150 points for
		// bronze, silver and gold, and headlights off.
		var main = Level(3);
		Assert.Equal(new[] { "50", "100", "150" }, new[] { main.StartTextBronce.text, main.StartTextSilver.text, main.StartTextGold.text });
		Assert.Equal("Sand Track", Find("TrackTitle").text);
		Assert.Equal(main.SandTitleColor, Find("TrackTitle").color);
		Assert.Equal("Dune Jump", Find("TrackStage").text);
		Assert.False(main.NormalCarContol.headLightsOn);
		Assert.StartsWith("ambientclip", main.AmbientAudio.clip.name);
		Assert.True(main.AmbientAudio.isPlaying);

		// No PlayerPrefs.DeleteAll follows this reset, so saved settings carry over; level 18 is
		// expected to be a night track with a 350 bronze line and headlights on in all three cars.
		Engine.Reset();
		main = Level(18);
		Assert.Equal(350, main.BronzeMustHave);
		Assert.Equal("Night Track", Find("TrackTitle").text);
		Assert.Equal(main.NigthTitleColor, Find("TrackTitle").color);
		Assert.True(main.NormalCarContol.headLightsOn && main.MiniCarContol.headLightsOn && main.MonsterTruckCarContol.headLightsOn);
	}

	[Fact]
	public void AmbientAudioPicksEveryOneOfTheFiveClips() {
		var picked = new HashSet<string>();
		for (int i = 0; i < 60; i++) {
			Engine.Reset();
			picked.Add(Level().AmbientAudio.clip.name);
		}
		Assert.Equal(5, picked.Count);
	}

	[Fact]
	public void StartCountsDownThenHandsOverTheCar() {
		var main = Level();
		main.StartGame();
		var shown = new List<string>();
		var spoken = new List<string>();
		// Only changes of the countdown text and speaker clip are recorded, so a value held over
		// several frames makes one entry; the game UI must stay hidden on every frame until the
		// level starts.
		while (!main.LevelStarted) {
			Assert.False(main.GameUI.activeSelf);
			Engine.Frame(0.1f);
			if (shown.LastOrDefault() != main.CountdownText.text) shown.Add(main.CountdownText.text);
			if (spoken.LastOrDefault() != main.SpeakerVoice.clip?.name) spoken.Add(main.SpeakerVoice.clip.name);
		}
		Assert.Equal(new[] { "3", "2", "1", "GO" }, shown);
		Assert.Equal(new[] { "3", "2", "1", "Go" }, spoken);
		Assert.True(main.GameUI.activeSelf);
		Assert.False(main.StartUI.activeSelf);
		Assert.True(main.NormalCarContol.canControl);
		// Once driving starts the banner is held back and exactly one log request, with s set to
		// "s", has been posted.
		Assert.True(GameObject.Find("QualatraAdsManager").GetComponent<QualatraAdsManager>().dontShowBannerNow);
		Assert.Equal(new[] { "s" }, Posted("s"));
	}

	[Fact]
	public void StuntsScoreTheirWholeSecondsWithALabelThatFollowsTheCar() {
		var main = Playing();
		Jump(main, 2.5f);
		Assert.Equal("+ 20 Air Points", Program.Label());
		Assert.Equal(main.AirTimeColor, GameObject.Find("TextFeedBack(Clone)").GetComponent<StuntTextFeedBack>().text.color);
		Assert.Contains(main.SpeakerVoice.clip, main.SpeakerVoices);
		// With the car moved to (5, 0, 7), one frame later the label is expected 0.4 above it.
		main.NormalStuntCar.transform.position = new Vector3(5, 0, 7);
		Engine.Frame(0.1f);
		Assert.Equal(new Vector3(5, 0.4f, 7), GameObject.Find("TextFeedBack(Clone)").transform.position);
		Program.Run(4);
		SpeedRun(main, 3.2f);
		Assert.Equal("+ 15 Speed Points", Program.Label());
		Program.Run(4);
		Drift(main, 2.2f);
		Assert.Equal("+ 20 Drift Points", Program.Label());
		Assert.Equal(55, main.Points);
		// Exactly one label object is expected after three stunts and the idle runs between them.
		Assert.Single(Engine.objects, o => o.name == "TextFeedBack(Clone)");
		Assert.Equal("55 Points", main.PointsFeedBack.text);
	}

	[Fact]
	public void ComboChainGrowsInsideTheWindowAndFallsBackAfterIt() {
		var main = Playing();
		Jump(main, 2.5f);
		SpeedRun(main, 3.2f);
		Assert.Equal("+ 15 Speed Points x2", Program.Label());
		Drift(main, 2.2f);
		Assert.Equal("+ 20 Drift Points x3", Program.Label());
		Assert.Equal(20 + 30 + 60, main.Points);
		Program.Run(3.5f);
		Jump(main, 2.5f);
		Assert.Equal("+ 20 Air Points", Program.Label());
		Assert.Equal(130, main.Points);
	}

	[Fact]
	public void OnlyWholeSecondsScoreAndOneOrZeroPointsGiveNothing() {
		var main = Playing();
		Jump(main, 1.9f);
		Assert.Equal(10, main.Points);
		main.AirTimePoints = 1;
		Jump(main, 1.5f);
		Drift(main, 0.9f);
		Assert.Equal(10, main.Points);
		Assert.Equal(1.9f + 1.5f, main.TotalAirTime, 2);
		Assert.Equal("+ 10 Air Points", Program.Label());
	}

	[Fact]
	public void SpeakerShufflePlaysEveryVoiceAndWorksWithOne() {
		var main = Playing();
		var voices = new HashSet<AudioClip>();
		for (int i = 0; i < 12; i++) {
			main.SpawnPoints("air", 10, 1);
			voices.Add(main.SpeakerVoice.clip);
		}
		Assert.Equal(4, voices.Count);

		Engine.Reset();
		main = Program.BuildLevel(3);
		main.SpeakerVoices.RemoveRange(1, 3);
		Engine.Frame(0.1f);
		main.StartGame();
		while (!main.LevelStarted) Engine.Frame(0.1f);
		main.SpawnPoints("air", 10, 1);
		Assert.Equal("Awesome", main.SpeakerVoice.clip.name);
	}

	[Fact]
	public void TimeUpWithEnoughPointsAwardsTheTrophyAndUnlocksTheNextLevel() {
		var main = Playing();
		Jump(main, 2.5f);
		SpeedRun(main, 3.2f);
		Drift(main, 2.2f);
		Program.Run(100, 1);
		Assert.True(main.LevelCompletUI.activeSelf);
		Assert.True(main.SilverPokal.activeSelf);
		Assert.False(main.BroncePokal.activeSelf || main.GoldPokal.activeSelf);
		Assert.Equal("2", PlayerPrefs.GetString("stars3"));
		Assert.Equal(1, PlayerPrefs.GetInt("4"));
		Assert.Equal("Total: 110 Points", main.TotalPoints.text);
		Assert.Equal("2.50sec. in Air", main.TotalAir.text);
		Assert.Equal("3.20sec. Speed", main.TotalSpeed.text);
		Assert.Equal("2.20sec. Drift", main.TotalDrift.text);
		Assert.Equal("You_win_1", main.SpeakerVoice.clip.name);
		Assert.False(main.currentCar.canControl);
		Assert.Equal(new[] { "s", "2" }, Posted("s"));

		Engine.Reset();
		PlayerPrefs.DeleteAll();
		main = Playing(false);
		main.Points = 100;
		Program.Run(101, 1);
		Assert.Equal(1, PlayerPrefs.GetInt("4"));
		Assert.Equal("You_win_1", main.SpeakerVoice.clip.name);
	}

	[Fact]
	public void AScoreOnALineEarnsThatLinesTrophy() {
		var main = Playing();
		// Each line is inclusive: 50 and 99 give 1 star, 100 and 149 give 2, 150 gives 3. Calling
		// LevelCompletet again replaces the shown trophy, so only gold is active at the end.
		foreach (var (points, stars) in new[] { (50, "1"), (99, "1"), (100, "2"), (149, "2"), (150, "3") }) {
			main.Points = points;
			main.LevelCompletet();
			Assert.Equal(stars, PlayerPrefs.GetString("stars3"));
		}
		Assert.True(main.GoldPokal.activeSelf);
		Assert.False(main.SilverPokal.activeSelf);
	}

	[Fact]
	public void OutOfTimeOffersOneContinueThroughTheVideoAd() {
		// On a phone, running out of time offers one continue: Continue hides the game-over
		// screen, restarts the countdown and sets 50 seconds; running out again gives GAME OVER
		// with no button.
		Application.platform = RuntimePlatform.Android;
		var main = Playing();
		Program.Run(101, 0.5f);
		Assert.True(main.GameOverUI.activeSelf);
		Assert.Equal("OUT OF TIME", main.GameText.text);
		Assert.Equal("Continue: 4", main.ContinueTime.text);
		Assert.True(main.ContinueButton.activeInHierarchy);
		Assert.Equal("You_lose_0", main.SpeakerVoice.clip.name);

		main.Continue();
		Assert.False(main.GameOverUI.activeSelf);
		Assert.True(main.CountdownActive);
		Assert.Equal(50, main.GameTime);
		while (!main.LevelStarted) Engine.Frame(0.1f);
		Assert.True(main.currentCar.canControl);

		Program.Run(50.5f, 0.5f);
		Assert.Equal("GAME OVER", main.GameText.text);
		Assert.False(main.ContinueButton.activeInHierarchy);
		// One request each for the start, the first timeout, the continue and the second timeout,
		// in that order.
		Assert.Equal(new[] { "s", "t", "c", "t" }, Posted("s"));

		Engine.Reset();
		main = Playing();
		// A crash ends the run with no continue and a different lose voice.
		main.GameOver("crash");
		Assert.Equal("GAME OVER", main.GameText.text);
		Assert.False(main.ContinueButton.activeInHierarchy);
		Assert.Equal("You_lose_2", main.SpeakerVoice.clip.name);

		Engine.Reset();
		// Application.platform is not set again, so Android still applies; without the logger the
		// continue is still offered.
		main = Playing(false);
		Program.Run(101, 0.5f);
		Assert.Equal("OUT OF TIME", main.GameText.text);
		Assert.True(main.ContinueButton.activeInHierarchy);
		Assert.Equal("You_lose_0", main.SpeakerVoice.clip.name);
		main.Continue();
		Assert.True(main.CountdownActive);
	}

	[Fact]
	public void PauseFreezesTheLevelAndResumesThroughTheCountdown() {
		Application.platform = RuntimePlatform.Android;
		var main = Playing();
		// Pause sets the time scale to 0, so two seconds of Program.Run leave GameTime unchanged.
		main.PauseGame();
		float left = main.GameTime;
		Program.Run(2);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(left, main.GameTime);
		Assert.True(main.MenuUI.activeSelf && main.ControlMenu.activeSelf);
		Assert.False(main.GameUI.activeSelf || main.currentCar.canControl || main.AmbientAudio.isPlaying);

		main.TiltSensivity.value = 0.8f;
		// Exiting saves the slider under slidersens and applies it doubled, 0.8 giving 1.6;
		// resuming reruns the countdown, not started after 3 seconds but started by 4.5.
		main.ExitPause();
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("slidersens"));
		Assert.Equal(1.6f, main.MiniCarContol.gyroTiltMultiplier);
		Program.Run(3);
		Assert.False(main.LevelStarted);
		Program.Run(1.5f);
		Assert.True(main.LevelStarted);
		Assert.Equal(1, Time.timeScale);
		Assert.True(main.currentCar.canControl);
	}

	[Fact]
	public void SteeringModesColourTheButtonsSteerTheCarsAndAreReadBack() {
		// On a phone the steering wheel is the default. Button control saves steering = 1, and
		// tilt applies double the slider, 0.4 giving 0.8.
		Application.platform = RuntimePlatform.Android;
		var main = Level();
		Assert.Equal((Color)main.ActiveSteeringColor, main.StartSterringWheelButton.color);
		Assert.True(main.NormalCarContol.steeringWheelControl && main.NormalCarContol.mobileController);

		main.SwitchToButtonControl();
		Assert.Equal((Color)main.ActiveSteeringColor, main.MenuPadButton.color);
		Assert.Equal((Color)main.InactiveSteeringColor, main.StartSterringWheelButton.color);
		Assert.False(main.MiniCarContol.steeringWheelControl || main.MiniCarContol.useAccelerometerForSteer);
		Assert.Equal(1, PlayerPrefs.GetInt("steering"));

		main.TiltSensivity.value = 0.4f;
		main.SwitchToTiltControl();
		Assert.Equal((Color)main.ActiveSteeringColor, main.StartTiltButton.color);
		Assert.True(main.MonsterTruckCarContol.useAccelerometerForSteer);
		Assert.Equal(0.8f, main.NormalCarContol.gyroTiltMultiplier);

		// Saved settings survive Engine.Reset, so the rebuilt level reads tilt back and colours
		// the menu's tilt button.
		Engine.Reset();
		main = Level();
		Assert.True(main.NormalCarContol.useAccelerometerForSteer);
		Assert.Equal((Color)main.ActiveSteeringColor, main.MenuTiltButton.color);

		main.StartGame();
		while (!main.LevelStarted) Engine.Frame(0.1f);
		// Changing mode while paused closes the menu and starts the countdown.
		main.PauseGame();
		main.SwitchToSteeringWheelControl();
		Assert.False(main.MenuUI.activeSelf);
		Assert.True(main.CountdownActive);

		// On the editor platform no mobile control, control menu or pad button is shown.
		Application.platform = RuntimePlatform.WindowsEditor;
		Engine.Reset();
		main = Level();
		Assert.False(main.NormalCarContol.mobileController || main.ControlMenu.activeSelf || main.StartPadButton.gameObject.activeSelf);
	}

	[Fact]
	public void SwitchCarHandsTheRunToTheNewVehicle() {
		var main = Playing();
		main.NormalCarContol.speed = 50;
		main.NormalCarContol.currentGear = 3;
		main.NormalStuntCar.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 14);
		main.SwitchCar("monstertruck");
		Engine.Frame(0.1f);
		Assert.False(main.NormalStuntCar.activeSelf || main.NormalCarContol.canControl);
		Assert.True(main.MonsterTruck.activeSelf && main.MonsterTruckCarContol.canControl);
		Assert.Equal(main.MonsterTruckSpawnPoint.position, main.MonsterTruck.transform.position);
		Assert.Equal(3, main.MonsterTruckCarContol.currentGear);
		Assert.Equal(new Vector3(0, 0, 14), main.MonsterTruck.GetComponent<Rigidbody>().velocity);
		Assert.Same(main.MonsterTruck.transform, main.CamControl.playerCar);
		Assert.Equal(0.8f, main.SkidMarkControl.markWidth);
		Assert.Equal(main.MonsterTruck.transform.position, GameObject.Find("SwitchEffect(Clone)").transform.position);

		main.SwitchCar("mini");
		Assert.Same(main.MiniCarContol, main.currentCar);
		Assert.Equal(main.TruckMiniSpawnPoint.position, main.Mini.transform.position);
		Assert.Equal(0.3f, main.SkidMarkControl.markWidth);
		main.SwitchCar("mini");
		Assert.Equal(2, Engine.objects.Count(o => o.name == "SwitchEffect(Clone)"));
		Assert.True(main.Mini.activeSelf);

		// Camera-flip gravity lasts past 4.5 seconds and is off by 5.5.
		main.DoCamFlip();
		Assert.True(main.CamControl.UpSideDownGravity);
		Program.Run(4.5f);
		Assert.True(main.CamControl.UpSideDownGravity);
		Program.Run(1);
		Assert.False(main.CamControl.UpSideDownGravity);
	}

	[Fact]
	public void LeavingALevelLoadsTheSceneAtOnceOrAfterTheVideoAd() {
		var ways = new (Action<StuntMain> leave, int level, string scene)[] {
			(m => m.LoadNextLevel(), 3, "4"), (m => m.RestartGame(), 3, "3"), (m => m.GoToMain(), 3, "1"),
			(m => m.GoToLevelSelection(), 3, "2"), (m => m.LoadNextLevel(), 20, "endscene") };
		foreach (var platform in new[] { RuntimePlatform.OSXEditor, RuntimePlatform.Android }) {
			foreach (var way in ways) {
				Engine.Reset();
				// Cleared on each pass as the constructor does, so each fresh level's logger can
				// claim the static.
				QualatraLevelLogs.instance = null;
				Application.platform = platform;
				var main = Level(way.level);
				way.leave(main);
				Engine.Frame(0.1f);
				Assert.Equal(way.scene, Application.requestedScene);
				Assert.DoesNotContain(main.gameObject, Engine.objects);
			}
		}
		// Recorded requests are not cleared between passes, so across all ten only one request,
		// with s = "r", is expected.
		Assert.Equal(new[] { "r" }, Posted("s"));
	}

	[Fact]
	public void ARaceLevelStartsUnderTheCircuitManagerWithoutCountdown() {
		var main = Program.BuildLevel(3);
		main.racelevel = true;
		main.circuitmanager = main.gameObject.AddComponent<CircuitManager>();
		Engine.Frame(0.1f);
		main.StartGame();
		Assert.True(main.LevelStarted && main.currentCar.canControl);
		Assert.False(main.CountdownActive);
	}
}
