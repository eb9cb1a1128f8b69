// The game's three scenes as the engine would load them: the objects that the game's scripts look up,
// with their fields set before Awake as a scene file sets them, and the prefabs they instantiate as
// blank placeholders plus the few values and parts the code needs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using EZCameraShake;
using UnityEngine;

/// <summary>
/// Install has to run before the first Engine.LoadScene, because it hands the engine both the scene
/// names and the builder for each level. Player.Describe indexes SceneNames by
/// Application.loadedLevel.
/// </summary>
public static class Scenes
{
	public static void Install()
	{
		// The index is the level number. Build handles 0 as the splash and 2 as the race, so this
		// order has to match the branches there.
		Engine.SceneNames = new[] { "splash", "garage", "game" };
		Engine.SceneBuilder = Build;
	}

	/// <summary>
	/// Level 0 builds the splash. Every other level goes through Menu, and only level 2 passes race
	/// as true. For example, level 1 runs Menu(scene, false) and ends after the podiums.
	/// </summary>
	public static void Build(int level)
	{
		List<GameObject> scene = new List<GameObject>();
		if (level == 0) Splash(scene);
		else Menu(scene, level == 2);
		// the scene comes alive in file order: every Awake now, every Start before the first Update
		foreach (GameObject g in scene) g.SetActive(true);
	}

	// ---- scene 0: the splash and its benchmark

	static void Splash(List<GameObject> scene)
	{
		// The tag lets Camera.main find this camera.
		GameObject cam = Obj(scene, "Main Camera");
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		GameObject logo = Child(cam, "Logo", Vector3.forward * 10f);
		Animation anim = logo.AddComponent<Animation>();
		anim.states.Add(new AnimationState { name = "LogoIn" });
		Splash splash = cam.AddComponent<Splash>();
		splash.cam = camera;
		// A single Animation, holding only the LogoIn state, serves as both of the Splash's
		// animation fields.
		splash.gardemexSplashAnim = anim;
		splash.gardemexAnim = anim;
		splash.gardemexMesh = logo.AddComponent<MeshRenderer>();
		Obj(scene, "PluginManager").AddComponent<PluginManager>();
		// the benchmark waits inactive until the splash turns it on
		GameObject bench = new GameObject("Benchmark");
		// The benchmark is made with new GameObject rather than Obj, so it never enters the scene
		// list. Build's activation loop therefore leaves it off.
		bench.SetActive(false);
		splash.benchmark = bench.AddComponent<Benchmark>();
	}

	// ---- scene 1 (garage) and scene 2 (the race): the menu objects, and the race's own

	static void Menu(List<GameObject> scene, bool race)
	{
		// the GUI has a fixed orthographic camera of its own, 750 units high (Game.GetScreenHeight)
		GameObject gui = Obj(scene, "GUI Camera");
		gui.transform.position = new Vector3(0f, 0f, -100f);
		Camera guiCamera = gui.AddComponent<Camera>();
		// Half the screen height is used because orthographicSize spans half the view. A height of
		// 750 gives a size of 375.
		guiCamera.orthographicSize = Game.GetScreenHeight() / 2f;
		// The GUI prefabs are filled in while the GUI Camera is still inactive, so GUI2D's Awake
		// already sees every p_ field set.
		GUIPrefabs(gui.AddComponent<GUI2D>());

		// the 3D camera: in the race the bike takes its rig (Camera.main.transform.parent.parent = camDummy)
		GameObject rig = Obj(scene, "Camera Rig");
		// The camera sits one level under the rig, so Camera.main.transform.parent is the rig.
		// Giving that rig a new parent moves rig and camera together.
		GameObject cam = Child(rig, "Main Camera", Vector3.zero);
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = false;
		cam.AddComponent<ZZPostEffect>().camera = camera;

		GameObject game = Obj(scene, "Game");
		Game g = game.AddComponent<Game>();
		// Arrow and carHeadlight are assets, not scene objects, so Build never activates them.
		g.Arrow = Asset("Arrow").transform;
		g.carHeadlight = Asset("CarHeadlight").transform;

		SoundManager sound = Obj(scene, "SoundManager").AddComponent<SoundManager>();
		// Each 2D clip value gets one AudioClip named after it, added in the order Enum.GetValues
		// returns. Each 3D value below gets an AudioSource prefab the same way.
		foreach (SoundManager.eSoundClip2D clip in Enum.GetValues(typeof(SoundManager.eSoundClip2D)))
			sound.l_sounds.Add(new AudioClip { name = clip.ToString() });
		foreach (SoundManager.eSoundClip3D clip in Enum.GetValues(typeof(SoundManager.eSoundClip3D)))
			sound.l_sounds3D.Add(Engine.Prefab<AudioSource>(clip.ToString()));

		Obj(scene, "PluginManager").AddComponent<PluginManager>();
		Languages(Obj(scene, "Localization").AddComponent<Localization>());
		// Every bike in BikeDatas is registered with the engine under its PrefabName, so a lookup
		// by that name finds the placeholder built by BikePrefab.
		foreach (BikeData data in BikeDatas.datas) Engine.AddResource(data.PrefabName, BikePrefab(data));

		// The garage stops after its podiums. The camera shake, bike camera, rain drop and road
		// control components are added only for the race.
		if (!race)
		{
			Podiums podiums = Obj(scene, "Podiums").AddComponent<Podiums>();
			podiums.podiums = new[] { Child(podiums.gameObject, "Podium_High", Vector3.zero), Child(podiums.gameObject, "Podium_Low", Vector3.zero) };
			// Both podiums spin about Y at 10 and not at all about Z.
			foreach (GameObject p in podiums.podiums) { AutoRotate r = p.AddComponent<AutoRotate>(); r.speedY = 10f; r.speedZ = 0f; }
			return;
		}

		rig.AddComponent<CameraShaker>();
		cam.AddComponent<BikeCamera>();
		cam.AddComponent<RainDrop>();
		game.AddComponent<RoadControll>();
		Race(scene);
	}

	static void Race(List<GameObject> scene)
	{
		Light sun = Obj(scene, "Directional Light").AddComponent<Light>();
		// This material instance is shared: the water flow scrolls it, and the road generator also
		// gets it as its only water material.
		Material water = new Material((Shader)null) { name = "Water" };
		MaterialOffset waterFlow = Obj(scene, "Water").AddComponent<MaterialOffset>();
		waterFlow.mat = water;

		GameObject road = Obj(scene, "RoadGenerator");
		RoadGenerator roads = road.AddComponent<RoadGenerator>();
		roads.roadTypesIsland_str = new[] { "road_tropical_1", "road_tropical_2" };
		roads.roadTypesCity_str = new[] { "road_city_1", "road_city_2" };
		roads.roadTypesCityNight_str = new[] { "road_citynight_1", "road_citynight_2" };
		roads.directionalLight = sun;
		roads.lensFlare = Child(road, "LensFlare", Vector3.forward * 500f);
		roads.lensFlare.AddComponent<LensFlare>();
		roads.particles = new[] { Child(road, "Rain", Vector3.zero) };
		roads.particles[0].AddComponent<ParticleSystem>();
		roads.rainDrops = Child(road, "RainDrops", Vector3.up * 10f);
		RainRot rain = roads.rainDrops.AddComponent<RainRot>();
		rain.dirLight = sun;
		rain.lightning = Child(roads.rainDrops, "Lightning", Vector3.zero).AddComponent<MeshRenderer>();
		rain.lightning.sharedMaterial = new Material((Shader)null) { name = "Lightning" };
		roads.roadCurve = Child(road, "RoadCurve", Vector3.zero).AddComponent<RoadCurve>();
		roads.curvingEnabled = true;
		roads.waterMats = new[] { water };

		// one pool of traffic for the four lanes of a road 18.5 wide
		CarPool pool = Obj(scene, "CarPool").AddComponent<CarPool>();
		pool.carTypes = new[]
		{
			CarPrefab("Car_Red", eCarType.normal, eCarColor.red, 4.4f, false),
			CarPrefab("Car_Blue", eCarType.normal, eCarColor.blue, 4.4f, false),
			CarPrefab("Car_Grey", eCarType.van, eCarColor.grey, 5f, false),
			CarPrefab("Taxi", eCarType.taxi, eCarColor.yellow, 4.4f, false),
			CarPrefab("Bus", eCarType.bus, eCarColor.white, 11f, false),
			CarPrefab("Ambulance", eCarType.ambulance, eCarColor.white, 5.5f, true),
			CarPrefab("PoliceCar", eCarType.policecar, eCarColor.white, 4.6f, true),
		};
		// The four lanes are 4.6 apart and symmetric about x 0. BarrierGenerator.SpawnRoadblock
		// treats these CarGenerator objects as its lanes, so a roadblock fills three of these four
		// x positions.
		foreach (float x in new[] { -6.9f, -2.3f, 2.3f, 6.9f })
		{
			GameObject lane = Obj(scene, "CarGenerator");
			lane.transform.position = new Vector3(x, 0f, 0f);
			lane.AddComponent<CarGenerator>().pool = pool;
		}

		// police roadblocks: barriers on the Traffic layer, so running into one is a crash
		GameObject barriers = Obj(scene, "BarrierGenerator");
		BarrierPool barrierPool = Child(barriers, "BarrierPool", Vector3.zero).AddComponent<BarrierPool>();
		barrierPool.barrier = Asset("Barrier");
		// Only the pool's barrier asset is put on the Traffic layer and given a box here.
		barrierPool.barrier.layer = LayerMask.NameToLayer("Traffic");
		BoxCollider barrierBox = barrierPool.barrier.AddComponent<BoxCollider>();
		barrierBox.isTrigger = true;
		barrierBox.center = new Vector3(0f, 0.6f, 0f);
		// The box is 4 wide, so with lanes 4.6 apart two neighbouring barriers leave 0.6 between
		// them. A center of 0.6 with height 1.2 puts its bottom at y 0.
		barrierBox.size = new Vector3(4f, 1.2f, 0.6f);
		barriers.AddComponent<BarrierGenerator>().barrierpool = barrierPool;

		GameObject bikeObj = Obj(scene, "BikeController");
		BoxCollider box = bikeObj.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = new Vector3(0f, 0.6f, 0f);
		// The bike's box spans y 0 to 1.2, 0.8 wide and 2 long. The same collider serves as both
		// the gameplay and the crash collider.
		box.size = new Vector3(0.8f, 1.2f, 2f);
		BikeController bike = bikeObj.AddComponent<BikeController>();
		bike.gameplayCollider = bike.crashCollider = box;
		bike.speedFx = Child(bikeObj, "SpeedFx", Vector3.forward * 5f).AddComponent<ParticleSystem>();
		bike.Lightning = Child(bikeObj, "Lightning", Vector3.up * 40f);
		// BikeFollow is its own scene object, not a child of the bike. The helicopter, radio and
		// siren hang from it, 30 up and 40 ahead for the helicopter.
		GameObject follow = Obj(scene, "BikeFollow");
		bike.BikeFollow = follow.transform;
		bike.SirenParent = Child(follow, "SirenParent", Vector3.zero).transform;
		bike.audio_Helicopter = Child(follow, "Helicopter Sound", Vector3.zero);
		bike.audio_PoliceRadio = Child(follow, "PoliceRadio Sound", Vector3.zero);
		bike.audio_PoliceSiren = Child(bike.SirenParent.gameObject, "PoliceSiren Sound", Vector3.zero);
		bike.Helicopter = Child(follow, "Helicopter", new Vector3(0f, 30f, 40f)).AddComponent<Animation>();
		bike.PoliceRadio = bike.audio_PoliceRadio.AddComponent<Animation>();
		bike.PoliceSiren = bike.audio_PoliceSiren.AddComponent<Animation>();

		// The ghost bike is only a prefab for GameLogic to instantiate; it is not a scene object.
		Obj(scene, "GameLogic").AddComponent<GameLogic>().ghostBikePrefab = Engine.Prefab<GhostBike>("GhostBike");
	}

	// a traffic car: its body box on the Traffic layer, a near-miss box on a child (Car.Start sizes it)
	static Car CarPrefab(string name, eCarType type, eCarColor color, float length, bool siren)
	{
		// Each car is an asset outside the scene. Its trigger body is 2 wide and 1.6 high,
		// centered at 0.8 so it rests on y 0, and as long as the given length, 11 for the bus.
		GameObject g = Asset(name);
		g.layer = LayerMask.NameToLayer("Traffic");
		BoxCollider body = g.AddComponent<BoxCollider>();
		body.isTrigger = true;
		body.center = new Vector3(0f, 0.8f, 0f);
		body.size = new Vector3(2f, 1.6f, length);
		// The near-miss child keeps a default box here.
		GameObject near = Asset("nearmiss", g);
		near.AddComponent<BoxCollider>().isTrigger = true;
		Car car = g.AddComponent<Car>();
		car.carType = type;
		car.carColor = color;
		car.nearmiss = near;
		// Headlights sit at the front end, z = length / 2, which is 2.2 for a 4.4 car.
		car.flares = new[] { Asset("Headlight_L", g, new Vector3(-0.7f, 0.7f, length / 2)), Asset("Headlight_R", g, new Vector3(0.7f, 0.7f, length / 2)) };
		// This makes four wheels at x ±0.9 and z ±0.35 × length, in the order (-x,-z), (-x,+z),
		// (+x,-z), (+x,+z). For a 4.4 car, z is ±1.54.
		car.wheels = new[] { -1, 1 }.SelectMany(x => new[] { -1, 1 }.Select(z => Asset("Wheel", g, new Vector3(0.9f * x, 0.35f, length * 0.35f * z)).transform)).ToArray();
		if (siren)
		{
			// Only cars built with siren true, the ambulance and police car, get the siren object.
			// It carries one AudioSource for Siren and a LensFlare for FlashLight.
			car.siren = Asset("Siren", g, new Vector3(0f, 1.7f, 0f));
			car.siren.AddComponent<Siren>().sirens = new[] { car.siren.AddComponent<AudioSource>() };
			FlashLight flash = car.siren.AddComponent<FlashLight>();
			flash.flare = car.siren.AddComponent<LensFlare>();
			flash.onTime = flash.offTime = 0.25f;
		}
		return car;
	}

	// a bike of BikeDatas: the parts Bike and BikeController read
	static Bike BikePrefab(BikeData data)
	{
		// The placeholder comes from Engine.Prefab under the data's PrefabName. Only the fields
		// set below get values here; the bike type is copied from the data.
		Bike bike = Engine.Prefab<Bike>(data.PrefabName);
		bike.bikeType = data.BikeType;
		bike.Pitches = new[] { new Vector2(0.6f, 1.2f), new Vector2(0.8f, 1.3f), new Vector2(0.9f, 1.4f), new Vector2(1f, 1.5f) };
		bike.camStartPosition = new Vector3(0f, 1.4f, -3.2f);
		bike.camStartRotation = new Vector3(8f, 0f, 0f);
		bike.cameraMaxX = 0.8f;
		bike.cameraWheelyY = 0.3f;
		bike.cameraWheelyZ = -0.4f;
		bike.transmissionDelay = 0.3f;
		bike.transmissionPitchDecrease = 0.2f;
		bike.snapshotTransitionTime = 0.3f;
		return bike;
	}

	// ---- the GUI's prefabs

	static void GUIPrefabs(GUI2D gui)
	{
		// PlaceholderArrayLength is engine-wide state read when placeholders are made. It is saved
		// here, changed only for ShopGUI, and restored after the loop, so later prefabs get the
		// usual length again.
		int rows = Engine.PlaceholderArrayLength;
		// This takes every public GUI2D field whose name starts with p_ and whose type derives
		// from GUI_Base. Each gets a fresh prefab of that type, named after the type.
		foreach (var f in typeof(GUI2D).GetFields().Where(f => f.Name.StartsWith("p_") && typeof(GUI_Base).IsAssignableFrom(f.FieldType)))
		{
			// the shop's rows: one for each cash pack that it sells
			Engine.PlaceholderArrayLength = f.FieldType == typeof(ShopGUI) ? ShopGUI.iapPackValues.Count : rows;
			f.SetValue(gui, Engine.Prefab(f.FieldType, f.FieldType.Name));
		}
		Engine.PlaceholderArrayLength = rows;
		GameObject shine = Asset("fx_YellowButtonShine");
		gui.p_fxYellowButtonShine = shine.AddComponent<ParticleSystem>();
		shine.AddComponent<AutoDestructParticleSystem>();

		// the groups that the screens turn on and off hold their own buttons and texts
		Nest(gui.p_GarageGUI.goBuyBike, gui.p_GarageGUI.btn_buyBike, gui.p_GarageGUI.txt_bikePrice);
		Nest(gui.p_GarageGUI.goLockedBike, gui.p_GarageGUI.btn_earlyUnlockBike, gui.p_GarageGUI.txt_earlyUnlockPrice, gui.p_GarageGUI.txt_levelRequired);
		Nest(gui.p_GarageGUI.goPremiumBike, gui.p_GarageGUI.btn_buyPremiumBike);
		Nest(gui.p_GarageGUI.goScoreBonus, gui.p_GarageGUI.txt_scoreBonus);
		Nest(gui.p_GarageGUI.goBikeColors, gui.p_GarageGUI.btnBikeColors.ToArray());
		// Each color button gets children here, so the final shine pass, which takes only
		// childless transforms, leaves them out.
		foreach (Transform b in gui.p_GarageGUI.btnBikeColors)
		{
			Asset("color", b.gameObject).AddComponent<MeshRenderer>();
			Asset("active", b.gameObject);
		}
		// The mission rows of the mission screen and of the pause screen get the same grouping.
		foreach (MissionElement m in gui.p_MissionGUI.missions.Concat(gui.p_PauseGUI.missions))
			Nest(m.goInProgress, m.btn_skip, m.txt_skip_price, m.txt_progress, m.txt_progress_max, m.pb_progress, m.pb_progress_lens);
		foreach (MultiplayerPlayerInfoGUI p in new[] { gui.p_MultiplayerGUI.player1Info, gui.p_MultiplayerGUI.player2Info, gui.p_MultiplayerResultsGUI.playerInfo1, gui.p_MultiplayerResultsGUI.playerInfo2 })
		{
			Nest(p.go_winner, p.txt_cash);
			Nest(p.go_loser, p.txt_cash_loser, p.btn_loser_video);
			// Both result groups of all four player infos start inactive.
			p.go_winner.SetActive(false);
			p.go_loser.SetActive(false);
		}
		// a screen opened over another lies in front of it, and its background takes the taps that miss its buttons
		foreach (GUI_Base over in new GUI_Base[] { gui.p_PopupGUI, gui.p_YesNoGUI, gui.p_NewBikeGUI, gui.p_MultiplayerUnlockedGUI, gui.p_MotorShareGUI, gui.p_GameModeGUI })
		{
			over.transform.position = Vector3.forward * -2f;
			// The background sits one unit behind the screen's own parts. Its collider is twice
			// the screen size, for example 1500 high for a height of 750.
			Asset("background", over.gameObject, Vector3.forward).AddComponent<BoxCollider2D>().size = new Vector2(Game.GetScreenWidth(), Game.GetScreenHeight()) * 2f;
		}
		ResultsGUI results = gui.p_ResultsGUI;
		// The tutorial button and all of its icons go under the tutorial group in one call.
		Nest(results.bikeUpgradeTutorial, new Component[] { results.btnBikeUpgradeTutorial }.Concat(results.upgradeTutorialIcons).ToArray());
		HUDPrefab(gui.p_Hud);
		TopBarGUI top = gui.p_TopBarGUI;
		// Each top-bar label gets a GUI_TextMesh carrying the localization id it shows.
		Label(top.lbl_freeCash, "TOPBAR_free_cash");
		Label(top.lbl_moreCash, "TOPBAR_more_cash");
		Label(top.lbl_levelTitle, "TOPBAR_level");

		// a tapped button shines from its first child (GUI2D.PlayFX_YellowButtonShine)
		foreach (var f in typeof(GUI2D).GetFields().Where(f => f.Name.StartsWith("p_") && typeof(GUI_Base).IsAssignableFrom(f.FieldType)))
			foreach (Transform t in ((Component)f.GetValue(gui)).GetComponentsInChildren<Transform>(true))
				if (t.name.StartsWith("btn", StringComparison.OrdinalIgnoreCase) && t.childCount == 0) Asset("shine", t.gameObject);
	}

	static void HUDPrefab(HUD h)
	{
		// the helmet overlays are stretched over the whole screen (HUD.Init) and take no taps
		UnityEngine.Object.DestroyImmediate(h.helmet.GetComponent<BoxCollider2D>());
		UnityEngine.Object.DestroyImmediate(h.helmet_broken.GetComponent<BoxCollider2D>());
		// The HUD's controls, score and combo groups and every control layout go under goHUD, so
		// turning goHUD off hides all of them.
		Nest(h.goHUD, h.btnPause, h.btnTurnLeft, h.btnTurnRight, h.btnBrake, h.btnNitro, h.btnAcceleration, h.txt_counter, h.goScore.transform, h.goCombo.transform,
			h.pb_comboTime, h.goControlTouchOneSide, h.goControlTouchTwoSides, h.goControlTilt, h.goControlTouchOneSideManual, h.goControlTiltManual);
		Nest(h.goScore, h.txt_score, h.txt_distance, h.txt_scoreMul, h.txt_scoreParams);
		Nest(h.goCombo, h.txt_comboMul);
		Nest(h.goReviveForVideo, h.btnReviveVideo, h.rend_reviveVideo, h.btnReviveBackgroundVideo);
		Nest(h.goReviveForCash, h.btnReviveCash, h.rend_reviveCash, h.txt_reviveCash, h.btnReviveBackgroundCash);
		// Two calls are needed because one params array takes only GameObjects or only Components.
		// These selection markers are GameObjects, and the buttons on the next line are
		// Components.
		Nest(h.goControlSelect, h.goControlSelected_Touch, h.goControlSelected_Touch2, h.goControlSelected_Tilt, h.goControlSelected_TouchManual, h.goControlSelected_TiltManual);
		Nest(h.goControlSelect, h.btn_controlTouch, h.btn_controlTouch2, h.btn_controlTilt, h.btn_controlTouchManual, h.btn_controlTiltManual, h.btn_selectControl);
		Nest(h.goTutorialBrake, h.btnTutorialBrakeOk);
		Nest(h.goTutorialWheelie, h.btnTutorialWheelieOk);
		Nest(h.goTutorialManual, h.btnTutorialManualOk);
		Nest(h.goMultiPlayer, h.btnMultiplayerExit, h.txt_multiplayer_elapsed_time, h.txt_multiplayer_todo);
		Nest(h.goMultiPlayer, h.goEnemyInfos, h.goMultiPlayerFinished, h.goMultiPlayerEnemyFinished);
		Nest(h.goSinglePlayer, h.goMissionParams);
		// Mission titles, values and progress bars are read at the same index as goMissionParams,
		// so each must be at least as long.
		for (int i = 0; i < h.goMissionParams.Length; i++)
			Nest(h.goMissionParams[i], h.txt_missionTitles[i], h.txt_missionValues[i], h.progressBars[i]);

		// where each control layout puts the race controls (HUD.RefreshControls moves the buttons there),
		// in a row under the other parts
		Control(h.goControlTouchOneSide, "TurnLeft", "TurnRight", "Brake", "Wheelie");
		Control(h.goControlTouchTwoSides, "TurnLeft", "Brake", "Wheelie", "TurnRight");
		Control(h.goControlTilt, "Brake", "Wheelie");
		Control(h.goControlTouchOneSideManual, "TurnLeft", "TurnRight", "Brake", "Wheelie", "Acceleration");
		Control(h.goControlTiltManual, "Brake", "Wheelie", "Acceleration");
	}

	static void Control(Transform layout, params string[] spots)
	{
		// The spots are placed by world position, not local, so every layout puts them in the same
		// row. With five spots, x runs -3, -1.5, 0, 1.5, 3 at y -6.
		for (int i = 0; i < spots.Length; i++)
			Asset(spots[i], layout.gameObject).transform.position = new Vector3(-3f + 1.5f * i, -6f, 0f);
	}

	static void Label(TextMesh text, string id)
	{
		text.gameObject.AddComponent<GUI_TextMesh>().LocalizationId = id;
	}

	static void Nest(GameObject group, params Component[] parts)
	{
		// SetParent with worldPositionStays true leaves each part where it was in the world and
		// only changes its group.
		foreach (Component p in parts) p.transform.SetParent(group.transform, true);
	}
	static void Nest(GameObject group, params GameObject[] parts)
	{
		foreach (GameObject p in parts) p.transform.SetParent(group.transform, true);
	}
	/// <summary>
	/// These overloads accept a component as the group and nest into its GameObject.
	/// </summary>
	static void Nest(Component group, params Component[] parts) { Nest(group.gameObject, parts); }
	static void Nest(Component group, params GameObject[] parts) { Nest(group.gameObject, parts); }

	// ---- the languages, from the data file that ships with the game (src/Resources/Localization.json)

	public static string LanguageFile = Path.Combine(AppContext.BaseDirectory, "Localization.json");

	/// <summary>
	/// The file must hold defaultLanguageId and a languages array, each language with language,
	/// Enabled and a dictionary object. A missing property or an unknown language name throws, and
	/// the scene build fails with it.
	/// </summary>
	static void Languages(Localization loc)
	{
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(LanguageFile)))
		{
			JsonElement root = doc.RootElement;
			loc.defaultLanguageId = Enum.Parse<Language.eLanguage>(root.GetProperty("defaultLanguageId").GetString());
			foreach (JsonElement l in root.GetProperty("languages").EnumerateArray())
			{
				Language lang = new Language();
				lang.language = Enum.Parse<Language.eLanguage>(l.GetProperty("language").GetString());
				lang.Enabled = l.GetProperty("Enabled").GetBoolean();
				foreach (JsonProperty w in l.GetProperty("dictionary").EnumerateObject())
					lang.dictionary.Add(new Language.Word(w.Name, w.Value.GetString(), false));
				loc.languages.Add(lang);
			}
		}
	}

	// ---- objects

	// a scene object, inactive until the whole scene is built
	static GameObject Obj(List<GameObject> scene, string name)
	{
		// Objects made here are listed in creation order. Build activates them in that order, so
		// their Awake calls run in it too.
		GameObject g = new GameObject(name);
		g.SetActive(false);
		scene.Add(g);
		return g;
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		// A child is not added to the scene list; it comes alive when its parent is activated.
		// SetParent with false keeps the local position that is set next.
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = localPosition;
		return g;
	}

	// a part of a prefab (not in the scene)
	static GameObject Asset(string name, GameObject parent = null, Vector3 localPosition = default(Vector3))
	{
		// An asset comes from Engine.NewAsset and is never added to a scene list, so Build never
		// activates it.
		GameObject g = Engine.NewAsset(name);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = localPosition;
		return g;
	}
}
