/*
 * Xunit tests for the smaller scene scripts, each built on a bare object or a small built scene:
 * level-selection buttons, per-level-group props and theme colours, the rotation counter, the
 * catapult, switch-pad colours, AI headlights, the lerp mover, the level logger's web posts, the
 * Windows banner adapter and the video-ad debug screen. They inherit GameTest's reset of shared
 * state, and Make creates a new game object holding one component of the given type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneScriptTests : GameTest {
	static T Make<T>(string name = "Object") where T : Component {
		return new GameObject(name).AddComponent<T>();
	}

	[Fact]
	public void LevelButtonsShowLockOrStarsAndLoadTheirScene() {
		PlayerPrefs.SetInt("4", 1);
		PlayerPrefs.SetString("stars3", "2");
		var buttons = Program.BuildLevelSelection();
		Engine.Frame(0.1f);
		Assert.Equal(new[] { 2, 0 }, buttons.Take(2).Select(b => b.transform.Cast<Transform>().Count(t => t.name == "Star" && t.gameObject.activeSelf)));
		Assert.True(buttons[1].Unlocked && buttons[1].GetComponent<Button>().interactable);
		Assert.False(buttons[1].Lock.activeSelf);
		Assert.True(buttons[2].Lock.activeSelf);
		Assert.False(buttons[2].GetComponent<Button>().interactable);

		buttons[2].StartLevel();
		Assert.Null(Application.requestedScene);
		buttons[1].StartLevel();
		Assert.Equal("Level2", Application.requestedScene);
	}

	[Fact]
	public void GrassAndDirtLevelsReplaceThePropsAndDirtRetexturesTheSkids() {
		Level(8);
		Assert.Equal(3, Engine.objects.Count(o => o.name == "Palm(Clone)"));
		Assert.Equal(new[] { 0f, 10, 20 }, Engine.objects.Where(o => o.name == "Palm(Clone)").Select(o => o.transform.position.x));
		Assert.Empty(GameObject.Find("PalmHolder").transform.Cast<Transform>());
		Assert.Equal(2, GameObject.Find("BananaPlants").transform.Cast<Transform>().Count());

		Engine.Reset();
		var main = Level(13);
		Assert.Equal(3, Engine.objects.Count(o => o.name == "Rock(Clone)"));
		Assert.Equal(2, Engine.objects.Count(o => o.name == "SmallRock(Clone)"));
		Assert.Empty(GameObject.Find("BananaPlants").transform.Cast<Transform>());
		Assert.Equal("SkidIce", GameObject.Find("RCCSkidmarksManager").GetComponent<Renderer>().material.mainTexture.name);
	}

	[Theory]
	[InlineData(7, 0)]
	[InlineData(8, 1)]
	[InlineData(12, 1)]
	[InlineData(13, 2)]
	[InlineData(17, 2)]
	[InlineData(18, 0)]
	public void EachLevelGroupHasItsTheme(int buildIndex, int theme) {
		var ground = Level(buildIndex).GetComponent<LevelGroundContol>();
		Assert.Equal(ground.TrackColor1[theme], ground.TrackMaterial1.GetColor("_Color1"));
		Assert.Equal(ground.TrackColor3[theme], ground.TrackMaterial2.GetColor("_Color3"));
		Assert.Equal(ground.TrackColor2[theme], ground.TrackMaterial3.color);
		Assert.Same(ground.SplatG[theme], GameObject.Find("island").GetComponent<Renderer>().material.GetTexture("_Splat_G"));
	}

	[Theory]
	[InlineData(1, 0, 0)]
	[InlineData(-1, 0, 0)]
	[InlineData(0, 1, 0)]
	[InlineData(0, -1, 0)]
	[InlineData(0, 0, 1)]
	[InlineData(0, 0, -1)]
	public void CountRotationsCountsAFullFlipAboutEachAxis(int x, int y, int z) {
		// Steps of 10 degrees from 10 to 370 make one full turn plus 10 degrees over 37 frames;
		// the count on the turned axis is expected to be +1 or -1, following the direction of the
		// turn. Init is called once the object to watch is set.
		var counter = Make<CountRotations>();
		counter.obj = counter.transform;
		counter.Init();
		for (int a = 10; a <= 370; a += 10) {
			counter.obj.rotation = Quaternion.Euler(x * a, y * a, z * a);
			Engine.Frame(0.1f);
		}
		Assert.Equal(x + y + z, x != 0 ? counter.nrOfRotationsX : y != 0 ? counter.nrOfRotationsY : counter.nrOfRotationsZ);
	}

	[Fact]
	public void CatapultClearsDoInTheUpState() {
		var catapult = Make<CatapultControl>();
		catapult.animator = catapult.gameObject.AddComponent<Animator>();
		catapult.animator.SetBool("Do", true);
		Engine.Frame(0.1f);
		Assert.True(catapult.animator.GetBool("Do"));
		catapult.animator.Play("Base Layer.up");
		Engine.Frame(0.1f);
		Assert.False(catapult.animator.GetBool("Do"));
	}

	[Fact]
	public void SwitchPadsAreColouredByTheirTag() {
		var colours = new Dictionary<string, Color> {
			{ "carswitchnormal", Color.white }, { "carswitchtruck", Color.red }, { "carswitchmini", Color.grey }, { "gravityswitch", new Color(0, 1, 0) } };
		var pads = colours.Keys.Concat(new[] { "Untagged" }).Select(tag => {
			var pad = Make<MeshRenderer>();
			pad.gameObject.tag = tag;
			pad.material.color = new Color(0, 0, 1);
			var handler = pad.gameObject.AddComponent<CarSwitchHandler>();
			handler.NormalSwitchColor = Color.white;
			handler.MonsterSwitchColor = Color.red;
			handler.MiniSwitchColor = Color.grey;
			handler.GravitySwitchColor = new Color(0, 1, 0);
			return pad;
		}).ToList();
		Engine.Frame(0.1f);
		Assert.Equal(colours.Values.Concat(new[] { new Color(0, 0, 1) }), pads.Select(p => p.material.color));
	}

	[Fact]
	public void AnAICarSwitchesOnItsHeadlights() {
		var car = Make<RCCCarControllerV2>();
		car.gameObject.AddComponent<AICar_ActivateLight>();
		Engine.Frame(0.1f);
		Assert.True(car.headLightsOn);
	}

	[Fact]
	public void LerpMoverTravelsToItsEndOrToTheEndTransform() {
		var mover = Make<LerpTransform>();
		mover.EndPosition = new Vector3(10, 0, 0);
		mover.LerpSpeed = 2;
		mover.lerp = true;
		Program.Run(6);
		Assert.Equal(10, mover.transform.position.x, 2);
		mover.EndTransform = new GameObject("End").transform;
		mover.EndTransform.position = new Vector3(0, 0, 20);
		Program.Run(6);
		Assert.Equal(new Vector3(0, 0, 20), mover.EndPosition);
		Assert.Equal(20, mover.transform.position.z, 2);
		Assert.Equal(0, mover.transform.position.x, 2);
	}

	[Fact]
	public void LevelLoggerPostsLevelGroupResultAndTheQuery() {
		var first = Make<QualatraLevelLogs>("QualatraLevelLogs");
		Make<QualatraLevelLogs>("QualatraLevelLogs");
		Engine.Frame(0.1f);
		Assert.Same(first, QualatraLevelLogs.instance);
		first.makeLog(4, 1, "s");
		var form = WWW.requests.Single().form.fields;
		Assert.StartsWith("http://qualatragameessentials.", WWW.requests[0].url);
		Assert.Equal(new[] { "a=4", "g=1", "s=s", "own_apps=com.example.Guns|com.example.OrbWarsStarBattle" }, form.Take(4).Select(f => f.Key + "=" + f.Value));

		// Once a global-variables object with this name exists, its app name sets the host and its
		// query x=1&&y=2 yields the fields x=1 and y=2, in place of own_apps.
		var globals = Make<GlobalVariables>("_KC Global Variable - do not destroy");
		globals.global_app_name = "mygame";
		globals.global_app_query = "x=1&&y=2";
		first.makeLog(5, 1, "t");
		Assert.StartsWith("http://mygame.", WWW.requests[1].url);
		Assert.Equal(new[] { "a=5", "g=1", "s=t", "x=1", "y=2" }, WWW.requests[1].form.fields.Select(f => f.Key + "=" + f.Value));

		// Offline, makeLog posts nothing, so the count stays at two.
		Application.internetReachability = NetworkReachability.NotReachable;
		first.makeLog(6, 1, "g");
		Assert.Equal(2, WWW.requests.Count);

		// After scene 2 loads, the logger survives and the global-variables object does not.
		Application.LoadLevel(2);
		Engine.Frame(0.1f);
		Assert.Contains(first.gameObject, Engine.objects);
		Assert.DoesNotContain(globals.gameObject, Engine.objects);
	}

	/// <summary>
	/// Each adapter event adds a line with the adapter's fields as they stand when it fires, so the
	/// list shows both the order of events and the values each one saw.
	/// </summary>
	static List<string> Events(QualatraWindowsPhoneAdapter ad) {
		var seen = new List<string>();
		ad.displayAdsEvent = o => seen.Add("display " + ad.wpAdUnitId + " " + ad.width + "x" + ad.height);
		ad.hideAdsEvent = o => seen.Add("hide");
		ad.changeAlignementEvent = o => seen.Add("align " + ad.alignement);
		ad.resizeAdsEvent = o => seen.Add("resize " + ad.width);
		ad.setIdEvent = o => seen.Add("id");
		return seen;
	}

	[Fact]
	public void WindowsBannerAdapterChoosesIdsAndRaisesItsEvents() {
		Application.platform = RuntimePlatform.MetroPlayerX64;
		var ad = Make<QualatraWindowsPhoneAdapter>();
		ad.adAlignement = QualatraWindowsPhoneAdapter.placementEnum.bot;
		var seen = Events(ad);
		Engine.Frame(0.1f);
		Assert.Equal(new[] { "display YOUR_WSA_AD_UNIT_ID 728x90" }, seen);
		Assert.Equal("YOUR_WSA_APPLICATION_ID", ad.wpApplicationId);
		Assert.Equal("adNotOK", ad.CheckAd());
		ad.RemoveAd();
		ad.createBanner();
		Assert.Equal("adOK", ad.CheckAd());
		ad.RemoveAd();
		ad.RefreshAd();
		Assert.Equal(new[] { "align bot", "display YOUR_WSA_AD_UNIT_ID 728x90", "hide", "align bot", "display YOUR_WSA_AD_UNIT_ID 728x90" }, seen.Skip(1));
		ad.ErrorReceived = "no fill";
		Engine.Frame(0.1f);
		Assert.Equal("error", ad.CheckAd());
		ad.ShowAd();
		Assert.Equal("adOK", ad.CheckAd());

		// On the editor platform CheckAd gives adNotOK whatever state the adapter is in.
		Application.platform = RuntimePlatform.WindowsEditor;
		Assert.Equal("adNotOK", ad.CheckAd());

		// On Android with test set, the test ids are used even though a phone unit id is given,
		// and the banner is 480x80.
		Application.platform = RuntimePlatform.Android;
		ad = Make<QualatraWindowsPhoneAdapter>();
		ad.wpAdUnitIdPhone = "phone-unit";
		ad.test = true;
		seen = Events(ad);
		Engine.Frame(0.1f);
		Assert.Equal(new[] { "display YOUR_TEST_AD_UNIT_ID 480x80" }, seen);
		Assert.Equal("YOUR_TEST_APPLICATION_ID", ad.wpApplicationId);

		// Three touches with C, LeftArrow and W held in one frame are expected to raise hide, set
		// id, align left and resize to 490, in that order.
		Input.touches = new Touch[3];
		Input.held.UnionWith(new[] { KeyCode.C, KeyCode.LeftArrow, KeyCode.W });
		Engine.Frame(0.1f);
		Assert.Equal(new[] { "hide", "id", "align left", "resize 490" }, seen.Skip(1));
	}

	[Fact]
	public void VideoAdDebugScreenAsksForAdsAndLoadsSceneTwoWhenBack() {
		foreach (var label in new[] { "SHOW VIDEO ADS", "SHOW VIDEO ADS when Time is arrived" }) {
			Engine.Reset();
			Make<example>();
			Make<QualatraVideoAds>("QualatraVideoAds");
			Engine.Frame(0.1f);
			Assert.Null(Application.requestedScene);
			GUI.clicked = label;
			Engine.Frame(0.1f);
			Assert.Equal("2", Application.requestedScene);
		}
	}
}
