/*
 * Main plays one round: it builds the level select, picks level 1, builds the scene that choice
 * asks for, then drives the car by setting the mouse and tilt in Input, parks it beside each
 * target and goes back to the menu. The static Input fields carry every press into the scripts,
 * and nothing takes effect until Host.Frame runs, so each input is followed by frames before its
 * result is read.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads the scenes, feeds the input a player gives and runs the frames of
/// one round, printing what the screens show.
/// </summary>
static class Program {

	static void Main () {
		Scenes.Load(0);
		// One frame runs Awake, Start and Update of the level-select scripts before their buttons
		// are printed.
		Host.Frame();
		PrintLevels();
		GameObject.Find("Levels").GetComponent<gLevels>().LoadGame(1);
		Say("Level 1 pressed: scene " + Application.requestedLevel + " asked for");

		Scenes.Load(Application.requestedLevel);
		// Objects are looked up only after these frames, once the game scripts' Awake and Start
		// have run; GameObject.Find sees only active objects.
		Host.Frames(2);
		var game = GameObject.Find("Camera").GetComponent<gGame>();
		var car = GameObject.Find("CarPlayer");
		var bot = GameObject.Find("Bot").GetComponent<BotCar>();
		Say(game.screenTut.transform.FindChild("Panel/Title").GetComponent<Text>().text + ": " + game.tutStr[0]);
		Say("Traffic cars spawned: " + Object.FindObjectsOfType<Car>().Length);
		Say("Bot heading to " + bot.botPoint + " at " + bot.botPT);
		Say("Tutorial: " + game.step_text_1.text);
		game.SetPause(false);
		Host.Frames(5);
		Say(Clock(game));

		Hold(game.GetComponent<PRight>());
		Say("Gas for a second: car at " + car.transform.position + ", speed " + Speed(car));
		Press(game.GetComponent<PLeft>(), true);
		Host.Frames(10);
		Say("Brake: speed " + Speed(car) + ", brake lights " + car.transform.FindChild("BrakeLightL").gameObject.activeSelf);
		Press(game.GetComponent<PLeft>(), false);
		Host.Frames(5);
		Say("Brake let go: brake lights " + car.transform.FindChild("BrakeLightL").gameObject.activeSelf);
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Hold(game.GetComponent<PRight>());
		Input.acceleration = Vector3.zero;
		Say("Tilted right: heading " + car.transform.rotation.eulerAngles.y.ToString("F0") + " degrees");

		Place(car, game.court.transform);
		Say("At the court: doors button flashing " + game.doorsButtonAnimation.isPlaying + ", people may go " + game.peopleMayGo);
		game.setdoorisopened(true);
		// The loop stops after 1000 frames, 20 seconds of 0.02 s frames at time scale 1, so a load
		// that never fills ends it instead of hanging.
		for (int i = 0; i < 1000 && game.curPP < gGame.maxPP; i++) {
			Host.Frame();
		}
		Say("Passengers aboard: " + game.curPP);
		Host.Frames(10);
		Say("Tutorial: " + game.step_text_2.text);
		game.SetPause(false);

		var arrow = GameObject.Find("arrow").GetComponent<Arrow>();
		do {
			Host.Frames(5);
			Say("Arrow on " + arrow.tar.name + ", " + Clock(game));
			Place(car, arrow.tar);
			Host.Frames(10);
		} while (!game.screenWin.activeSelf);
		Say("Win screen: " + game.screenWin.activeSelf + ", " + game.p_Time + " s left, stars saved for level 1: " + PlayerPrefs.GetInt("lvl1"));
		Say("Tutorial: " + game.step_text_3.text);
		Say("Bot heading to " + bot.botPoint + " at " + bot.botPT);

		game.LoadLevelsMenu();
		Say("Levels menu: scene " + Application.requestedLevel + " asked for");
		Scenes.Load(Application.requestedLevel);
		Host.Frame();
		PrintLevels();
	}

	static void Say (string line) {
		System.Console.WriteLine(line);
	}

	static void PrintLevels () {
		foreach (var button in GameObject.Find("Levels").GetComponent<gLevels>().btn) {
			var text = button.transform.FindChild("Text").gameObject;
			Say(button.name + ": " + button.GetComponent<Image>().sprite.name + ", " + button.transform.FindChild("Image").GetComponent<Image>().sprite.name
				+ (text.activeSelf ? ", text " + text.GetComponent<Text>().text : ", no text"));
		}
	}

	static string Clock (gGame game) {
		return "clock " + game.textTime.GetComponent<Text>().text;
	}

	static string Speed (GameObject car) {
		return car.GetComponent<Rigidbody>().velocity.magnitude.ToString("F1");
	}

	// The mouse on the button's middle, held or let go.
	static void Press (Control button, bool down) {
		// Control flips Input.mousePosition into GUI coordinates (y down) before testing it, so
		// the centre's y is flipped here first: with Screen.height 720, a centre at y 648 becomes
		// mouse y 72.
		Input.mousePosition = new Vector3(button.ControlRect.center.x, Screen.height - button.ControlRect.center.y, 0);
		Input.mouseButton = down;
	}

	/// <summary>
	/// Fifty 0.02 s frames hold the button for one second; the frame after release lets Control
	/// turn Down or Stay into Up.
	/// </summary>
	static void Hold (Control button) {
		Press(button, true);
		Host.Frames(50);
		Press(button, false);
		Host.Frame();
	}

	// Where a drive to the point would end: stopped, a few units short of it.
	static void Place (GameObject car, Transform point) {
		car.transform.position = point.position + new Vector3(0, 0, -3);
		// Velocity is zeroed because CarInput builds each speed from the current one. Beside a
		// Point, the car's radius-2 collider sits 3 units from the radius-4 trigger, within the 6
		// that Physics needs, so the next frames send OnTriggerEnter.
		car.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Host.Frames(2);
	}
}
