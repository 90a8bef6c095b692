/*
 * Load empties the Host scene and rebuilds it from scratch, because each new GameObject joins the
 * scene as soon as it is made. The builders fill the scripts' public fields as a scene file would
 * and wire references between the objects they have just made. Templates are moved out of the
 * scene with Host.Prefab, so they enter it only as Instantiate copies. Obj is the one place where
 * objects are created and placed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code as their Unity scene files hold them, with the inspector values
/// that the scripts need. Scene 0 is the level select, 1 and 2 the game. Art is blank placeholders.
/// </summary>
public static class Scenes {

	public static void Load (int index) {
		Host.Clear();
		// Every index but 0 builds the same game scene, so levels 1 and 2 share one layout.
		if (index == 0) {
			LevelSelect();
		} else {
			Game();
		}
	}

	static GameObject Obj (string name, GameObject parent = null, float x = 0, float z = 0, bool active = true) {
		var go = new GameObject(name);
		// The parent is set before the position, so x and z are relative to it; y is always 0.
		go.transform.parent = parent == null ? null : parent.transform;
		go.transform.localPosition = new Vector3(x, 0, z);
		// Inactive objects and all their children are skipped by Find and by the frame loop until
		// something activates them.
		go.SetActive(active);
		return go;
	}

	static Text Label (string name, GameObject parent) {
		return Obj(name, parent).AddComponent<Text>();
	}

	static void LevelSelect () {
		var levels = Obj("Levels").AddComponent<gLevels>();
		levels.star = new Sprite[5];
		for (int i = 0; i < 5; i++) {
			levels.star[i] = new Sprite { name = i < 4 ? "stars" + i : "lock" };
		}
		levels.blocked = new Sprite { name = "blocked" };
		levels.load = Obj("Loading", null, 0, 0, false);
		levels.btn = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			levels.btn[i] = Obj("Level" + (i + 1));
			levels.btn[i].AddComponent<Image>().sprite = new Sprite { name = "button" };
			Obj("Image", levels.btn[i]).AddComponent<Image>();
			Label("Text", levels.btn[i]).text = "" + (i + 1);
		}
	}

	static void Game () {
		var cam = Obj("Camera", null, 0, -10);
		cam.tag = "MainCamera";
		var game = cam.AddComponent<gGame>();
		var brake = cam.AddComponent<PLeft>();
		brake.ButtonSize = 0.2f;
		brake.buttonTexture = new Texture2D { name = "brake" };
		var gas = cam.AddComponent<PRight>();
		gas.ButtonSize = 0.2f;
		gas.buttonTexture = new Texture2D { name = "gas" };
		var gear = cam.AddComponent<Transmission>();
		gear.ButtonSize = 0.2f;
		gear.buttonTexture = new Texture2D { name = "gear" };
		cam.AddComponent<WheelControl>();
		cam.AddComponent<AudioListener>();
		cam.AddComponent<DeathCamera>();

		var car = Obj("CarPlayer");
		car.tag = "Player";
		car.AddComponent<Rigidbody>();
		// The car touches a Point's radius-4 trigger when their centres are within 6 units.
		car.AddComponent<Collider>().radius = 2;
		var lights = car.AddComponent<lightcar>();
		lights.m_car = car.AddComponent<CarInput>();
		// These are children of the car at x -1 and 1, z -2, so they move and turn with it.
		lights.lightofcar = new[] { Obj("BrakeLightL", car, -1, -2), Obj("BrakeLightR", car, 1, -2) };
		Obj("ppoint", car, 2);
		Obj("arrow").AddComponent<Arrow>();
		Obj("Sounddoor").AddComponent<AudioSource>();

		var hud = game.screenGame = Obj("PanelGame");
		game.textTime = Label("Time", hud).gameObject;
		game.textLaps = Label("Station", hud).gameObject;
		game.textCash = Label("Cash", hud).gameObject;
		game.car = Obj("MapCar", hud).AddComponent<RectTransform>();
		game.cartar = Obj("MapTarget", hud).AddComponent<RectTransform>();
		game.doorsButtonAnimation = Obj("DoorsButton", hud).AddComponent<Animation>();
		game.screenPause = Obj("PanelPause", null, 0, 0, false);
		game.screenWin = Obj("PanelWin", null, 0, 0, false);
		game.screenLose = Obj("PanelLose", null, 0, 0, false);
		game.screenTut = Obj("PanelTut");
		var intro = Obj("Panel", game.screenTut);
		foreach (var text in new[] { "Title", "TitleSh", "Txt", "TxtSh" }) {
			Label(text, intro);
		}
		game.tutorialPanel_1 = Obj("Tutorial1", null, 0, 0, false);
		game.step_text_1 = Label("Text", game.tutorialPanel_1);
		game.tutorialPanel_2 = Obj("Tutorial2", null, 0, 0, false);
		game.step_text_2 = Label("Text", game.tutorialPanel_2);
		game.tutorialPanel_3 = Obj("Tutorial3", null, 0, 0, false);
		game.step_text_3 = Label("Text", game.tutorialPanel_3);

		game.level = new[] { Obj("City1"), Obj("City2"), Obj("City3") };
		game.tutStr = new[] { "Take the prisoners from the court to the prison.", "More stations, less time.", "Mind the traffic." };

		game.court = Point("Court", null, 0, 150, true);
		game.stoParent = Obj("Points");
		Point("Point1", game.stoParent, 200, 0, false);
		Point("Point2", game.stoParent, -200, 0, false);
		Point("Point3", game.stoParent, 0, -200, false);
		Point("Point4", game.stoParent, 200, 200, false);
		game.prison = Point("Prison", null, 0, -400, false);

		// The doll and both crowds, children included, leave the scene and serve only as
		// templates.
		var doll = Host.Prefab(Obj("Doll"));
		game.peoples = Host.Prefab(Crowd("Prisoners", doll, false));
		game.peoplesStay = Host.Prefab(Crowd("Inmates", doll, true));

		// Traffic: a loop of waypoints with a branch to a dead end.
		float[] xs = { 50, 50, -50, -50, -100 }, zs = { 50, -50, -50, 50, 100 };
		// WP0 to WP3 are the corners of a 100-unit square around the origin; WP4 lies outside it
		// at (-100, 100).
		var wps = new WP[5];
		for (int i = 0; i < 5; i++) {
			wps[i] = Obj("WP" + i, null, xs[i], zs[i]).AddComponent<WP>();
			wps[i].gameObject.tag = "NewWP";
		}
		for (int i = 0; i < 4; i++) {
			// (i + 1) % 4 wraps WP3 back to WP0; the next line then gives WP3 a second way out, to
			// WP4, whose empty list ends the road.
			wps[i].next_wps = new[] { wps[(i + 1) % 4].transform };
		}
		wps[3].next_wps = new[] { wps[0].transform, wps[4].transform };
		wps[4].next_wps = new Transform[0];
		// This template stays out of the scene and reaches CreateBotsOnWP through cars.
		var trafficCar = Host.Prefab(Obj("TrafficCar"));
		trafficCar.AddComponent<NavMeshAgent>();
		trafficCar.AddComponent<Car>();
		var traffic = Obj("Traffic").AddComponent<CreateBotsOnWP>();
		traffic.cars = new[] { trafficCar };
		traffic.k = 2;

		// Two gPoints named by their ids, sending a bot back and forth.
		for (int i = 1; i <= 2; i++) {
			// Point "1" sits at (300, 300) and point "2" at (300, -300); id is 3 - i, so point 1
			// holds {2} and point 2 holds {1}.
			var point = Obj("" + i, null, 300, i == 1 ? 300 : -300);
			point.AddComponent<Collider>().isTrigger = true;
			point.AddComponent<gPoint>().id = new[] { 3 - i };
		}
		// The bot starts 50 units south of point 1 and heads for its position; both colliders keep
		// the default radius 1, so they meet within 2 units.
		var bot = Obj("Bot", null, 300, 250);
		bot.tag = "Bot";
		bot.AddComponent<Rigidbody>();
		bot.AddComponent<Collider>();
		var botCar = bot.AddComponent<BotCar>();
		botCar.botPoint = 1;
		botCar.botPT = new Vector3(300, 0, 300);
		bot.AddComponent<BotName>().car = botCar;
	}

	static GameObject Point (string name, GameObject parent, float x, float z, bool court) {
		var point = Obj(name, parent, x, z);
		point.AddComponent<Sto>();
		Obj("mod", point);
		var trigger = Obj("trigger", point);
		// The trigger is a child at the point's centre, so only that child's scripts get the enter
		// and exit messages.
		trigger.AddComponent<Collider>().isTrigger = true;
		trigger.GetComponent<Collider>().radius = 4;
		trigger.AddComponent<CheckpointCollision>().isCourtPoint = court;
		return point;
	}

	// maxPP people in a row in front of the point, each with its ragdoll.
	static GameObject Crowd (string name, GameObject doll, bool stay) {
		var crowd = Obj(name);
		for (int i = 0; i < gGame.maxPP; i++) {
			// The men are spaced 1.5 apart from x -4.5, 5 units along z from the crowd's centre:
			// the fourth, i = 3, stands at x 0.
			var man = Obj(name + i, crowd, 1.5f * i - 4.5f, 5);
			man.AddComponent<Animator>();
			man.AddComponent<Collider>().radius = 0.5f;
			if (stay) {
				man.AddComponent<PeopleStay>().doll = doll;
			} else {
				man.AddComponent<peoples>().doll = doll;
			}
		}
		return crowd;
	}
}
