// The start: it does the engine's part through the stand-in. It builds the scenes as the editor
// would have saved them, runs frames and gives the input of a player and of the car's physics.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each scene is built by assigning fields directly in place of the editor's saved references.
/// Engine.Frame is called after each build or input change, so scripts get their Awake, Start and
/// Update before anything is printed.
/// </summary>
public class Program {

	/// <summary>
	/// Creates an object, which the stub's GameObject constructor adds to the scene list, and
	/// parents it. A null parent makes a root object. When a scene load is pending, Frame removes
	/// only roots that are not kept, and their children go with them.
	/// </summary>
	static GameObject Obj(string name, Transform parent) {
		var o = new GameObject(name);
		o.transform.parent = parent;
		return o;
	}

	/// <summary>
	/// Puts one component of type T on a new object of its own and returns the component, not the
	/// object.
	/// </summary>
	static T Add<T>(string name, Transform parent) where T : Component {
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>The level selection scene (build index 2): one button a level, level 1 unlocked as it ships.</summary>
	public static List<LevelLockControl> BuildLevelSelection(int levels = 3) {
		// Set before any object exists, so the scripts below read build index 2 in their Awake and
		// Start.
		Application.loadedLevel = 2;
		// Clears the request that loaded this scene; if it stayed set, the next Frame would remove
		// every root object just built.
		Application.requestedScene = null;
		var manager = Add<LevelSelection>("LevelManager", null);
		var buttons = new List<LevelLockControl>();
		for (int i = 1; i <= levels; i++) {
			var button = Add<LevelLockControl>("Level " + i, null);
			button.gameObject.AddComponent<Button>();
			Add<Text>("Text", button.transform).text = i.ToString();
			// The three Star children come after Text and before Lock, so the button's child list
			// holds Text, the stars, then Lock, in that order.
			for (int s = 0; s < 3; s++) Obj("Star", button.transform);
			button.Lock = Obj("Lock", button.transform);
			button.LevelToLoad = "Level";
			button.LevelManager = manager;
			// Only the first button starts unlocked.
			button.Unlocked = i == 1;
			buttons.Add(button);
		}
		return buttons;
	}

	/// <summary>
	/// A car with a Rigidbody and four wheel colliders. The stub's WheelCollider starts grounded,
	/// so a new car counts as on the ground until Wheels changes it.
	/// </summary>
	static RCCCarControllerV2 Car(string name, Transform parent) {
		var car = Add<RCCCarControllerV2>(name, parent);
		car.gameObject.AddComponent<Rigidbody>();
		car.FrontLeftWheelCollider = Add<WheelCollider>("FrontLeft", car.transform);
		car.FrontRightWheelCollider = Add<WheelCollider>("FrontRight", car.transform);
		car.RearLeftWheelCollider = Add<WheelCollider>("RearLeft", car.transform);
		car.RearRightWheelCollider = Add<WheelCollider>("RearRight", car.transform);
		return car;
	}

	/// <summary>
	/// Engine.Asset takes the object out of the scene list, so it gets no Awake or Update and Find
	/// cannot see it, but Instantiate can still copy it.
	/// </summary>
	static GameObject Prefab(string name) {
		var prefab = new GameObject(name);
		Engine.Asset(prefab);
		return prefab;
	}

	/// <summary>
	/// Select with an index passes each surface name with its position, 0 to 3. For TrackColor1
	/// that gives red 0, 0.25, 0.5 and 0.75 for Sand, Grass, Dirt and Ice.
	/// </summary>
	static List<T> Four<T>(Func<string, int, T> make) {
		return new[] { "Sand", "Grass", "Dirt", "Ice" }.Select(make).ToList();
	}

	static Texture Tex(string name) { return new Texture { name = name }; }

	/// <summary>A level scene at the given build index, with every object and reference its scripts use.</summary>
	public static StuntMain BuildLevel(int buildIndex) {
		// Same order as in BuildLevelSelection: the build index is set before any object exists,
		// then the pending request is cleared.
		Application.loadedLevel = buildIndex;
		Application.requestedScene = null;
		var root = new GameObject("Level");
		// StuntMain is the first script added to this scene, and the stub engine runs Awake, Start
		// and Update in the order components were added, so StuntMain's run before those of every
		// object built below.
		var main = root.AddComponent<StuntMain>();
		var ground = root.AddComponent<LevelGroundContol>();

		var canvas = Obj("Canvas", root.transform);
		main.canvas = canvas.transform;
		main.StartUI = Obj("StartUI", canvas.transform);
		main.StartButton = Add<RectTransform>("StartButton", main.StartUI.transform).gameObject;
		Add<RectTransform>("Back", main.StartUI.transform);
		Add<Text>("TrackTitle", main.StartUI.transform);
		Add<Text>("TrackStage", main.StartUI.transform);
		main.StartTextBronce = Add<Text>("Bronze", main.StartUI.transform);
		main.StartTextSilver = Add<Text>("Silver", main.StartUI.transform);
		main.StartTextGold = Add<Text>("Gold", main.StartUI.transform);
		main.StartSterringWheelButton = Add<Image>("SteeringWheel", main.StartUI.transform);
		main.StartPadButton = Add<Image>("Pad", main.StartUI.transform);
		main.StartTiltButton = Add<Image>("Tilt", main.StartUI.transform);
		// The arrays hold the same Image components as the three single fields above.
		main.MobileControlStart = new[] { main.StartSterringWheelButton, main.StartPadButton, main.StartTiltButton };

		main.GameUI = Obj("GameUI", canvas.transform);
		main.TireCount = Add<Text>("Tires", main.GameUI.transform);
		main.TimeFeedBack = Add<Image>("TimeBar", main.GameUI.transform);
		main.AirtimeFeedBack = Add<Text>("AirTime", main.GameUI.transform);
		main.DrifTimeFeedBack = Add<Text>("DriftTime", main.GameUI.transform);
		main.SpeedTimeFeedBack = Add<Text>("SpeedTime", main.GameUI.transform);
		main.PointsFeedBack = Add<Text>("Points", main.GameUI.transform);

		main.MenuUI = Obj("MenuUI", canvas.transform);
		main.ControlTitle = Obj("ControlTitle", main.MenuUI.transform);
		main.ControlMenu = Obj("ControlMenu", main.MenuUI.transform);
		main.MenuSterringWheelButton = Add<Image>("SteeringWheel", main.ControlMenu.transform);
		main.MenuPadButton = Add<Image>("Pad", main.ControlMenu.transform);
		main.MenuTiltButton = Add<Image>("Tilt", main.ControlMenu.transform);
		main.MobileControlMenu = new[] { main.MenuSterringWheelButton, main.MenuPadButton, main.MenuTiltButton };
		main.TiltSensivity = Add<Slider>("TiltSlider", main.ControlMenu.transform);
		main.TiltSensivity.value = 0.5f;

		main.LevelCompletUI = Obj("LevelCompletUI", canvas.transform);
		main.BroncePokal = Obj("BronzeTrophy", main.LevelCompletUI.transform);
		main.SilverPokal = Obj("SilverTrophy", main.LevelCompletUI.transform);
		main.GoldPokal = Obj("GoldTrophy", main.LevelCompletUI.transform);
		main.TotalAir = Add<Text>("TotalAir", main.LevelCompletUI.transform);
		main.TotalSpeed = Add<Text>("TotalSpeed", main.LevelCompletUI.transform);
		main.TotalDrift = Add<Text>("TotalDrift", main.LevelCompletUI.transform);
		main.TotalWheels = Add<Text>("TotalWheels", main.LevelCompletUI.transform);
		main.TotalPoints = Add<Text>("TotalPoints", main.LevelCompletUI.transform);

		main.GameOverUI = Obj("GameOverUI", canvas.transform);
		Add<Text>("GameText", main.GameOverUI.transform);
		var holder = Obj("ContinueHolder", main.GameOverUI.transform);
		main.ContinueTime = Add<Text>("ContinueTime", holder.transform);
		main.ContinueButton = Obj("ContinueButton", holder.transform);

		main.CountDownUI = Obj("CountDownUI", canvas.transform);
		main.CountdownText = Add<Text>("CountdownText", main.CountDownUI.transform);

		main.NormalCarContol = Car("NormalStuntCar", root.transform);
		main.MonsterTruckCarContol = Car("MonsterTruck", root.transform);
		main.MiniCarContol = Car("Mini", root.transform);
		main.NormalStuntCar = main.NormalCarContol.gameObject;
		main.MonsterTruck = main.MonsterTruckCarContol.gameObject;
		main.Mini = main.MiniCarContol.gameObject;
		main.monstercar = main.MonsterTruck.transform;
		main.minicar = main.Mini.transform;
		// The six spawn points are root objects of their own; only the first two get a position,
		// and the other four stay at the zero vector.
		main.MonsterTruckSpawnPoint = Obj("MonsterTruckSpawn", null).transform;
		main.MiniSpawnPoint = Obj("MiniSpawn", null).transform;
		main.TruckNormalSpawnPoint = Obj("TruckNormalSpawn", null).transform;
		main.TruckMiniSpawnPoint = Obj("TruckMiniSpawn", null).transform;
		main.MiniNormalSpawnPoint = Obj("MiniNormalSpawn", null).transform;
		main.MiniTruckSpawnPoint = Obj("MiniTruckSpawn", null).transform;
		main.MonsterTruckSpawnPoint.position = new Vector3(40, 0, 120);
		main.MiniSpawnPoint.position = new Vector3(-40, 0, 120);

		// The camera starts on the normal car; the print after SwitchCar shows which car it
		// follows then.
		var camera = Add<RCCCarCamera>("RCCCamera", null);
		camera.gameObject.AddComponent<AudioSource>();
		camera.playerCar = main.NormalStuntCar.transform;
		var skid = Add<RCCSkidmarks>("RCCSkidmarksManager", null);
		skid.gameObject.AddComponent<MeshRenderer>();
		skid.markWidth = 0.35f;
		Add<AudioSource>("ambientAudio", null);
		Add<QualatraLevelLogs>("QualatraLevelLogs", null);
		Add<QualatraAdsManager>("QualatraAdsManager", null);
		Add<QualatraVideoAds>("QualatraVideoAds", null);
		main.rotaionCounter = Add<CountRotations>("RotationCounter", null);

		main.SwitchEffect = Prefab("SwitchEffect");
		main.SwitchEffect.AddComponent<FollowTarget>();
		// The floating label is built inside the scene first and made an asset only once its Text
		// child exists, because Asset removes only the children present when it is called.
		main.PointFeedBack = new GameObject("TextFeedBack");
		main.PointFeedBack.AddComponent<FollowTarget>();
		// This field points at the prefab's own Text; Instantiate remaps it to the clone's Text,
		// since that Text is copied in the same call.
		main.PointFeedBack.AddComponent<StuntTextFeedBack>().text = Add<Text>("Text", main.PointFeedBack.transform);
		Engine.Asset(main.PointFeedBack);

		main.CountDown = 4;
		main.CurrentType = "normal";
		main.SwitchGravityActiveTime = 5;
		main.AirTimePoints = 10;
		main.SpeedTimePoints = 5;
		main.DriftTimePoints = 10;
		main.MinimumSpeedForPoints = 80;
		main.ContinueWaitTime = 5;
		main.AirTimeColor = new Color(0, 0.6f, 1);
		main.SpeedTimeColor = new Color(1, 0.8f, 0);
		main.DriftTimeColor = new Color(1, 0.3f, 0);
		main.SandTitleColor = new Color(0.9f, 0.8f, 0.4f);
		main.GrasTitleColor = new Color(0.2f, 0.8f, 0.2f);
		main.IceTitelColor = new Color(0.6f, 0.9f, 1);
		main.NigthTitleColor = new Color(0.2f, 0.2f, 0.5f);
		main.GameFont = new Font { name = "GameFont" };
		main.AmbientSounds = new List<AudioClip>();
		main.SpeakerVoices = new[] { "Awesome", "Great", "Wow", "Insane" }.Select(n => new AudioClip { name = n }).ToList();

		var palms = Obj("PalmHolder", null);
		// Three palm placeholders at x 0, 10 and 20, z 50; the banana placeholders below are two,
		// at x 0 and 10, z -50.
		for (int i = 0; i < 3; i++) Obj("Placeholder", palms.transform).transform.position = new Vector3(10 * i, 0, 50);
		var plants = Obj("BananaPlants", null);
		for (int i = 0; i < 2; i++) Obj("Placeholder", plants.transform).transform.position = new Vector3(10 * i, 0, -50);
		Add<MeshRenderer>("island", null);
		ground.TreePrefab = Prefab("Palm");
		ground.RockPrefab = Prefab("Rock");
		ground.SmallRockPrefab = Prefab("SmallRock");
		ground.TrackMaterial1 = new Material();
		ground.TrackMaterial2 = new Material();
		ground.TrackMaterial3 = new Material();
		ground.SplatR = Four((n, i) => Tex(n + "R"));
		ground.SplatG = Four((n, i) => Tex(n + "G"));
		ground.SplatB = Four((n, i) => Tex(n + "B"));
		ground.TrackColor1 = Four((n, i) => new Color(i / 4f, 0, 0));
		ground.TrackColor2 = Four((n, i) => new Color(0, i / 4f, 0));
		ground.TrackColor3 = Four((n, i) => new Color(0, 0, i / 4f));
		ground.SkidMarkSand = Tex("SkidSand");
		ground.SkidMarkGrass = Tex("SkidGrass");
		ground.SkidMarkIce = Tex("SkidIce");

		var pad = Add<CarSwitchHandler>("TruckSwitch", null);
		// Tagged carswitchtruck. Main does not drive onto this pad; it calls SwitchCar directly.
		pad.gameObject.tag = "carswitchtruck";
		pad.gameObject.AddComponent<MeshRenderer>();
		pad.MonsterSwitchColor = new Color(0.5f, 0, 1);
		return main;
	}

	/// <summary>Runs frames of the given step for the given time.</summary>
	public static void Run(float seconds, float step = 0.1f) {
		// The frame count is seconds over step, rounded so that a float quotient a hair off a
		// whole number still counts right: Run(3.2f) runs 32 frames of 0.1. Each step is scaled by
		// Time.timeScale for the scripts.
		for (int i = (int)Math.Round(seconds / step); i > 0; i--) Engine.Frame(step);
	}

	/// <summary>What the car controller reports when all four wheels leave or touch the ground.</summary>
	public static void Wheels(RCCCarControllerV2 car, bool grounded) {
		// The chained assignments set both front wheels, then both rear wheels, to the same ground
		// contact.
		car.FrontLeftWheelCollider.isGrounded = car.FrontRightWheelCollider.isGrounded = grounded;
		car.RearLeftWheelCollider.isGrounded = car.RearRightWheelCollider.isGrounded = grounded;
	}

	/// <summary>The floating points label on screen.</summary>
	public static string Label() {
		// Instantiate names copies with (Clone), and the prefab itself is out of the scene, so
		// this finds the first active copy of the label. If no copy has been made yet,
		// GetComponent is called on null and throws. Line breaks become spaces to keep the print
		// on one line.
		return GameObject.Find("TextFeedBack(Clone)").GetComponent<StuntTextFeedBack>().text.text.Replace("\n", " ");
	}

	static void PrintLevels(List<LevelLockControl> buttons) {
		foreach (var b in buttons) {
			// Subtracts the 2 that BuildIndex adds, so LevelID 3 prints as level 1.
			Console.WriteLine("  level " + (b.LevelID - 2) + ": " + (b.Unlocked ? "unlocked, stars " + b.StarsEarned : "locked"));
		}
	}

	static void PrintStunt(StuntMain main) {
		// Prints the label, the clip last put on the speaker source and the running points total.
		Console.WriteLine("  " + Label() + " (speaker: " + main.SpeakerVoice.clip.name + ") -> " + main.Points + " points");
	}

	static int BuildIndex(string scene) {
		// A numeric request is used as a build index as it stands. A name drops its leading Level
		// and adds 2, so Level1 gives 3; any other name throws FormatException.
		return int.TryParse(scene, out int index) ? index : int.Parse(scene.Substring("Level".Length)) + 2;
	}

	public static void Main() {
		// Android makes Application.isMobilePlatform true for the scripts.
		Application.platform = RuntimePlatform.Android;
		Console.WriteLine("Level selection:");
		var buttons = BuildLevelSelection();
		// One frame runs Awake and Start on the selection scene before its buttons are read.
		Engine.Frame(0.1f);
		PrintLevels(buttons);
		buttons[0].StartLevel();
		// The click set a pending scene, so this frame ends by removing the selection scene's root
		// objects; buttons still refers to them.
		Engine.Frame(0.1f);
		Console.WriteLine("Clicked level 1: loads " + Application.requestedScene);

		var main = BuildLevel(BuildIndex(Application.requestedScene));
		Engine.Frame(0.1f);
		// Find skips inactive objects, so the start-screen titles are found only while StartUI is
		// active.
		Console.WriteLine("Start screen: " + GameObject.Find("TrackTitle").GetComponent<Text>().text + ", \"" + GameObject.Find("TrackStage").GetComponent<Text>().text
			+ "\"; bronze " + main.StartTextBronce.text + ", silver " + main.StartTextSilver.text + ", gold " + main.StartTextGold.text);
		main.StartGame();
		Console.Write("Countdown:");
		string shown = "";
		// Each frame prints the countdown text when it changes. The loop has no limit and ends
		// only when StuntMain sets LevelStarted.
		while (!main.LevelStarted) {
			Engine.Frame(0.1f);
			if (main.CountdownText.text != shown) Console.Write(" " + (shown = main.CountdownText.text));
		}
		Console.WriteLine();

		Console.WriteLine("Driving:");
		var car = main.currentCar;
		// The wheels leave the ground for 25 frames, then one landing frame runs before the points
		// are read.
		Wheels(car, false);
		Run(2.5f);
		Wheels(car, true);
		Engine.Frame(0.1f);
		PrintStunt(main);
		// 120 is above the MinimumSpeedForPoints of 80 set in BuildLevel. Dropping to 20 and
		// running one more frame ends the run before printing.
		car.speed = 120;
		Run(3.2f);
		car.speed = 20;
		Engine.Frame(0.1f);
		PrintStunt(main);
		// Drifting is reported through the skidmarks object that StuntMain holds, for 22 frames.
		main.SkidMarkControl.isDrifting = true;
		Run(2.2f);
		main.SkidMarkControl.isDrifting = false;
		Engine.Frame(0.1f);
		PrintStunt(main);

		main.SwitchCar("monstertruck");
		Engine.Frame(0.1f);
		Console.WriteLine("Switch pad: now driving " + main.currentCar.name + " at speed " + main.currentCar.speed + ", camera on " + main.CamControl.playerCar.name
			+ ", skid width " + main.SkidMarkControl.markWidth);
		main.PauseGame();
		Engine.Frame(0.1f);
		Console.WriteLine("Paused: time scale " + Time.timeScale + ", menu shown " + main.MenuUI.activeSelf);
		// ExitPause leads back through a countdown, so frames run until LevelStarted is set again.
		main.ExitPause();
		while (!main.LevelStarted) Engine.Frame(0.1f);
		Console.WriteLine("Resumed after the countdown, " + (int)main.GameTime + " s left");

		while (main.LevelStarted) Engine.Frame(1);
		// The printed trophy is gold if that trophy is active, else silver, else bronze, so bronze
		// is also printed when no trophy is shown.
		string trophy = main.GoldPokal.activeSelf ? "gold" : main.SilverPokal.activeSelf ? "silver" : "bronze";
		// The stub's PlayerPrefs gives an empty string when the stars key was never set.
		Console.WriteLine("Time is up: " + trophy + " trophy, stars saved " + PlayerPrefs.GetString("stars" + main.ThisLevelID));
		Console.WriteLine("  " + main.TotalPoints.text + "; " + main.TotalAir.text + ", " + main.TotalSpeed.text + ", " + main.TotalDrift.text + ", tires " + main.TotalWheels.text);

		main.GoToLevelSelection();
		Engine.Frame(0.1f);
		Console.WriteLine("Back to level selection (scene " + Application.requestedScene + ", after the video ad):");
		buttons = BuildLevelSelection();
		Engine.Frame(0.1f);
		PrintLevels(buttons);

		Console.WriteLine("Level logger posted:");
		// Lists every WWW created during the run: its URL, its first three form fields and how
		// many fields follow.
		foreach (var w in WWW.requests) {
			Console.WriteLine("  " + w.url + " " + string.Join("&", w.form.fields.Take(3).Select(f => f.Key + "=" + f.Value)) + " (+" + (w.form.fields.Count - 3) + " query fields)");
		}
	}
}
