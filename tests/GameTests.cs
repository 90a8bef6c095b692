/*
 * Plays the game's scenes end to end and checks each job by what it leaves behind: saved
 * PlayerPrefs, active objects, UI text, the clock and the requested level. The constructor resets
 * shared engine statics before every test. StartGame loads scene 2 and finds the gGame and the
 * player car. Tests then steer with Place, press on-screen controls with Press, and move time on
 * with Host.Frame or Host.Frames. Timer reads the private clock by reflection, so checks don't
 * depend on the label's rounding.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, played through the scenes that example/ builds: input through Input,
/// frames through the host's loop, triggers by moving the car.
/// </summary>
public class GameTests {
	/// <summary>
	/// Set only by StartGame, so it stays null in the level-select and traffic tests.
	/// </summary>
	gGame game;
	GameObject car;

	/// <summary>
	/// xUnit makes a new instance for each test, so this clears what an earlier test left in
	/// statics: saved progress, a slowed time scale, held mouse or touches, tilt, and the last
	/// requested level, where -1 means none was requested.
	/// </summary>
	public GameTests () {
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1.0f;
		Input.mouseButton = false;
		Input.touches = new Touch[0];
		Input.acceleration = Vector3.zero;
		Application.requestedLevel = -1;
	}

	static T Find<T> (string name) {
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// The two frames let the scene's start-up code run before objects are looked up. The round
	/// opens paused, so passing false keeps that paused start for inspection.
	/// </summary>
	void StartGame (bool resume = true) {
		Scenes.Load(2);
		Host.Frames(2);
		game = Find<gGame>("Camera");
		car = GameObject.Find("CarPlayer");
		if (resume) game.SetPause(false);
	}

	float Timer () {
		// Throws if myTimer is renamed or stops being a float.
		return (float)typeof(gGame).GetField("myTimer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
	}

	Transform Target () {
		return Find<Arrow>("arrow").tar;
	}

	/// <summary>
	/// Sets the car upright, 3 units short of the point on z and moving along +z at speed. It then
	/// runs two frames so the point's trigger can react; with speed 0 the car simply waits there.
	/// </summary>
	void Place (Transform point, float speed = 0) {
		car.transform.rotation = Quaternion.identity;
		car.transform.position = point.position + new Vector3(0, 0, -3);
		car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed);
		Host.Frames(2);
	}

	void Board () {
		Place(game.court.transform);
		game.setdoorisopened(true);
		// The 1000-frame cap keeps the loop finite if boarding never completes; later asserts then
		// fail.
		for (int i = 0; i < 1000 && game.curPP < gGame.maxPP; i++) Host.Frame();
	}

	static void Press (Control button, bool down) {
		// y is flipped as Screen.height minus the rect's y, turning the rect's top-down y into the
		// bottom-up y of mousePosition.
		Input.mousePosition = new Vector3(button.ControlRect.center.x, Screen.height - button.ControlRect.center.y, 0);
		Input.mouseButton = down;
	}

	static string[] Stars () {
		Scenes.Load(0);
		Host.Frame();
		// Each button reads as its sprite, its child Image's sprite, and " -" when its Text is
		// hidden. For example, "blocked lock -" is a locked level and "button stars2" is an open
		// level with two stars.
		return Find<gLevels>("Levels").btn.Select(b => b.GetComponent<Image>().sprite.name + " " + b.transform.FindChild("Image").GetComponent<Image>().sprite.name
			+ (b.transform.FindChild("Text").gameObject.activeSelf ? "" : " -")).ToArray();
	}

	[Fact]
	public void LevelSelectShowsLocksAndStarsAndLoadsOnlyOpenLevels () {
		Assert.Equal(new[] { "button stars0", "blocked lock -", "blocked lock -" }, Stars().Take(3));
		// pelevel 1 opens one more level and lvl1 holds level 1's stars, giving two stars, then
		// open with none, then locked.
		PlayerPrefs.SetInt("pelevel", 1);
		PlayerPrefs.SetInt("lvl1", 2);
		Assert.Equal(new[] { "button stars2", "button stars0", "blocked lock -" }, Stars().Take(3));
		var levels = Find<gLevels>("Levels");
		// A locked level requests nothing. An open one requests its scene, saves it as pclevel and
		// shows the load overlay.
		levels.LoadGame(3);
		Assert.Equal(-1, Application.requestedLevel);
		levels.LoadGame(2);
		Assert.Equal(2, Application.requestedLevel);
		Assert.Equal(2, PlayerPrefs.GetInt("pclevel"));
		Assert.True(levels.load.activeSelf);
		levels.LoadMenu();
		Assert.Equal(0, Application.requestedLevel);
	}

	[Fact]
	public void LevelsPastTheLastMadeStayLocked () {
		PlayerPrefs.SetInt("pelevel", 5);
		// Level 4 is past the last made level, so it stays locked even though pelevel 5 would open
		// it.
		Assert.Equal(new[] { "button stars0", "blocked lock -" }, Stars().Skip(2).Take(2));
		Find<gLevels>("Levels").LoadGame(4);
		Assert.Equal(-1, Application.requestedLevel);
	}

	[Fact]
	public void RoundStartOpensTheCourtMission () {
		PlayerPrefs.SetInt("pclevel", 2);
		StartGame(false);
		// pclevel 2 selects the second of three level objects, and the tutorial text comes from
		// tutStr[1].
		Assert.Equal(new[] { false, true, false }, game.level.Select(l => l.activeSelf));
		Assert.Equal("LEVEL 2", game.screenTut.transform.FindChild("Panel/Title").GetComponent<Text>().text);
		Assert.Equal(game.tutStr[1], game.screenTut.transform.FindChild("Panel/TxtSh").GetComponent<Text>().text);
		Assert.All(game.sto, s => Assert.False(s.transform.FindChild("mod").gameObject.activeSelf));
		Assert.Same(game.court.transform, Target());
		Assert.True(game.court.GetComponent<Sto>().doContinueMissions);
		Assert.Equal(gGame.maxPP, Object.FindObjectsOfType<peoples>().Count(p => (p.transform.position - game.court.transform.position).magnitude < 10));
		// 10 + 130 + 150 / 25, from the car's place in the scene.
		Assert.Equal(146.0f, Timer());
		// The clock label shows whole seconds, a colon, then hundredths.
		Assert.Contains("146:0", game.step_text_1.text);
		Assert.True(game.tutorialPanel_1.activeSelf);
		Assert.True(game.isPaused());
		Assert.Single(game.sto, s => (s.transform.position + Vector3.up - car.transform.position).magnitude < 0.01f);
		Assert.Equal(180.0f, car.transform.rotation.eulerAngles.y, 2);
	}

	[Fact]
	public void ClockCountsDownAndMapFollowsTheCar () {
		StartGame();
		Host.Frames(5);
		// Each frame takes 0.02 seconds, so five frames take 146 down to 145.9.
		Assert.Equal(146.0f - 5 * 0.02f, Timer(), 3);
		// 145.9 shows as 145:89, so the hundredths are cut rather than rounded.
		Assert.Equal("Time: 145:89", game.textTime.GetComponent<Text>().text);
		// The minimap is linear: the anchored position is the world coordinate times the mult plus
		// the add.
		Assert.Equal(car.transform.position.z * game.mapZMult + game.mapZAdd, game.car.anchoredPosition.y, 3);
		Assert.Equal(game.court.transform.position.x * game.mapXMult + game.mapXAdd, game.cartar.anchoredPosition.x, 3);
		game.SetPause(true);
		Host.Frames(5);
		Assert.Equal(146.0f - 5 * 0.02f, Timer(), 3);
	}

	[Fact]
	public void TimeUpLosesOnce () {
		StartGame();
		// One 200-second frame runs out the 146-second clock.
		Host.Frame(200.0f);
		Assert.True(game.screenLose.activeSelf);
		Assert.True(game.isPaused());
		// Hiding the screen and resuming must not show it again.
		game.screenLose.SetActive(false);
		game.SetPause(false);
		Host.Frames(3);
		Assert.False(game.screenLose.activeSelf);
	}

	[Fact]
	public void PedalsGearAndTiltDriveTheCar () {
		StartGame();
		Place(game.prison.transform);
		Press(game.GetComponent<PRight>(), true);
		// Fifty frames at 0.02 make one second of gas.
		Host.Frames(50);
		Assert.InRange(car.GetComponent<Rigidbody>().velocity.z, 5.0f, 9.0f);
		Press(game.GetComponent<PRight>(), false);
		Press(game.GetComponent<PLeft>(), true);
		Host.Frames(10);
		// The left pedal brakes, and the rear light goes off within five frames of letting go.
		Assert.True(car.transform.FindChild("BrakeLightR").gameObject.activeSelf);
		Assert.InRange(car.GetComponent<Rigidbody>().velocity.z, 0.0f, 6.0f);
		Press(game.GetComponent<PLeft>(), false);
		Host.Frames(5);
		Assert.False(car.transform.FindChild("BrakeLightR").gameObject.activeSelf);

		Place(game.prison.transform);
		// Tapping the transmission clears m_moveUp, so gas now drives the car backwards.
		Press(game.GetComponent<Transmission>(), true);
		Host.Frames(2);
		Press(game.GetComponent<Transmission>(), false);
		Host.Frame();
		// A tilt of 3 is clamped to a wheel of 1.0, and reversing on full lock swings the heading
		// into 300 to 359.
		Input.acceleration = new Vector3(3, 0, 0);
		Press(game.GetComponent<PRight>(), true);
		Host.Frames(50);
		Assert.False(game.m_moveUp);
		Assert.Equal(1.0f, game.m_wheel);
		Assert.True(Vector3.Dot(car.GetComponent<Rigidbody>().velocity, car.transform.forward) < -3);
		Assert.InRange(car.transform.rotation.eulerAngles.y, 300, 359);
	}

	[Fact]
	public void ButtonsAnswerMouseAndTouchesAndHideWhilePaused () {
		StartGame();
		var gas = game.GetComponent<PRight>();
		var states = new PRight.ButtonState[4];
		for (int i = 0; i < 4; i++) {
			Press(gas, i < 2);
			Host.Frame();
			states[i] = gas.buttonState;
		}
		// Held for two frames and then released: Down, Stay, Up, and it stays Up.
		Assert.Equal(new[] { PRight.ButtonState.Down, PRight.ButtonState.Stay, PRight.ButtonState.Up, PRight.ButtonState.Up }, states);
		var brake = game.GetComponent<PLeft>();
		// A touch is flipped on y like the mouse; Began gives Down and Stationary gives Stay.
		Input.touches = new[] { new Touch { position = new Vector2(brake.ControlRect.center.x, Screen.height - brake.ControlRect.center.y), phase = TouchPhase.Began } };
		Host.Frame();
		Assert.Equal(PLeft.ButtonState.Down, brake.buttonState);
		Input.touches[0].phase = TouchPhase.Stationary;
		Host.Frames(2);
		Assert.Equal(PLeft.ButtonState.Stay, brake.buttonState);
		Assert.Equal(1.0f, game.m_lpedal);
		// Three controls draw while playing, none while paused.
		Assert.Equal(3, GUI.drawn.Count);
		game.SetPause(true);
		Host.Frame();
		Assert.Empty(GUI.drawn);
	}

	[Fact]
	public void CourtLetsPeopleBoardThroughTheOpenDoor () {
		StartGame();
		var prisoner = Object.FindObjectsOfType<peoples>()[0].transform;
		var stand = prisoner.position;
		// At the court the door button plays and people may go, but they stand still until the
		// door opens. At the prison both stop.
		Place(game.court.transform);
		Assert.True(game.doorsButtonAnimation.isPlaying);
		Assert.True(game.peopleMayGo);
		Host.Frames(20);
		Assert.Equal(stand, prisoner.position);
		Place(game.prison.transform);
		Assert.False(game.doorsButtonAnimation.isPlaying);
		Assert.False(game.peopleMayGo);
		Board();
		Assert.True(game.doorisopened);
		Assert.True(Find<AudioSource>("Sounddoor").isPlaying);
		Assert.Equal(gGame.maxPP, game.curPP);
		Assert.Empty(Object.FindObjectsOfType<peoples>());
	}

	[Fact]
	public void StoppingWithAllAboardMovesTheRouteOn () {
		StartGame();
		Board();
		// Time added for the next leg is 100 plus the distance over 20, cut to a whole number; for
		// example, 130 units gives 106.
		float before = Timer();
		var from = car.transform.position;
		Host.Frames(10);
		var target = Target();
		Assert.Contains(target.gameObject, game.sto);
		Assert.False(game.court.transform.FindChild("mod").gameObject.activeSelf);
		Assert.True(target.FindChild("mod").gameObject.activeSelf);
		// Up to 10 frames pass before the point sees the car stopped.
		Assert.InRange(Timer() - before - 100 - (int)((from - target.position).magnitude / 20.0f), -0.2f, 0.0f);
		Assert.True(game.tutorialPanel_2.activeSelf);
		game.SetPause(false);
		// Arriving at speed counts the stop and picks a new target.
		Place(target, 10.0f);
		Assert.NotSame(target, Target());
		Assert.Equal(2, game.checkpointsChecked);
	}

	[Fact]
	public void AfterCheckpointsMaxThePrisonIsNext () {
		StartGame();
		Board();
		Host.Frames(10);
		game.SetPause(false);
		// The 9-pass cap keeps the loop finite if checkpointsMax is never reached.
		for (int i = 0; i < 9 && game.checkpointsChecked < game.checkpointsMax; i++) Place(Target(), 10.0f);
		float before = Timer();
		// Where the car meets the last point's trigger, one frame after it is placed.
		var from = Target().position + new Vector3(0, 0, -3 + 0.2f);
		// The last checkpoint sends the route to the prison and adds 35 seconds plus the distance
		// over 20, cut to a whole number.
		Place(Target(), 10.0f);
		Assert.Same(game.prison.transform, Target());
		Assert.True(game.prison.GetComponent<Sto>().doReward);
		// Less the two frames that Place runs.
		Assert.Equal(before - 0.04f + 35 + (int)((from - game.prison.transform.position).magnitude / 20.0f), Timer(), 3);
	}

	[Fact]
	public void DeliveryWinsAndSavesStars () {
		StartGame();
		Board();
		Host.Frames(10);
		game.SetPause(false);
		for (int i = 0; i < 9 && Target() != game.prison.transform; i++) Place(Target(), 10.0f);
		Place(game.prison.transform);
		Host.Frames(10);
		Assert.True(game.screenWin.activeSelf);
		Assert.True(game.isPaused());
		// With a full clock the win saves three stars for level 1 and marks one level passed.
		// Delivered people become PeopleStay, and the route restarts at a stop with the counter at
		// 0.
		Assert.Equal(3, PlayerPrefs.GetInt("lvl1"));
		Assert.Equal(1, PlayerPrefs.GetInt("pelevel"));
		Assert.Equal(gGame.maxPP, Object.FindObjectsOfType<PeopleStay>().Length);
		Assert.True(game.tutorialPanel_3.activeSelf);
		Assert.Contains(Target().gameObject, game.sto);
		Assert.True(Target().GetComponent<Sto>().doContinueMissions);
		Assert.Equal(0, game.checkpointsChecked);
	}

	[Fact]
	public void StarsFollowTheSecondsLeftAndOnlyGetBetter () {
		StartGame();
		// More than 100 seconds left gives 3 stars, more than 70 gives 2, more than 50 gives 1,
		// and anything less gives 0. So 71 gives 2 and 70 gives 1.
		foreach (var (left, stars) in new[] { (101, 3), (100, 2), (71, 2), (70, 1), (51, 1), (50, 0) }) {
			PlayerPrefs.DeleteAll();
			game.p_Time = left;
			game.Win();
			Assert.Equal(stars, PlayerPrefs.GetInt("lvl1"));
		}
		// A later, worse win with 60 seconds left keeps the saved three stars.
		game.p_Time = 101;
		game.Win();
		game.p_Time = 60;
		game.Win();
		Assert.Equal(3, PlayerPrefs.GetInt("lvl1"));
	}

	[Fact]
	public void RunningSomeoneOverEndsTheRoundOnce () {
		StartGame();
		var prisoners = Object.FindObjectsOfType<peoples>();
		// A touch at speed 3 does nothing, but a hit at 10 spawns the Doll, slows time and removes
		// the game panel. The loss comes only after the death camera's frames.
		Place(prisoners[0].transform, 3.0f);
		Host.Frames(30);
		Assert.Null(GameObject.Find("Doll"));
		Assert.False(game.deathCam);
		Place(prisoners[6].transform, 10.0f);
		Host.Frames(10);
		Assert.NotNull(GameObject.Find("Doll"));
		Assert.True(game.deathCam);
		Assert.InRange(Time.timeScale, 0.01f, 0.99f);
		Assert.Null(GameObject.Find("PanelGame"));
		Assert.False(game.screenLose.activeSelf);
		Host.Frames(150);
		Assert.True(game.screenLose.activeSelf);
		// By then fixedDeltaTime is back at 0.02.
		Assert.Equal(0.02f, Time.fixedDeltaTime);
	}

	[Fact]
	public void GameButtons () {
		StartGame();
		game.SetPause(true);
		Assert.True(game.isPaused());
		game.LoadMenu();
		// Leaving for the menu also unpauses.
		Assert.False(game.isPaused());
		Assert.Equal(0, Application.requestedLevel);
		game.ReloadLevel();
		Assert.Equal(1, Application.requestedLevel);
		game.AddCash(10);
		Assert.Equal("Your cash: 10$", game.textCash.GetComponent<Text>().text);
		Assert.Equal(1, game.GetLevel());
		// Reaching 1 of 1 stations wins.
		game.AddScore(1);
		Assert.Equal("Station: 1/1", game.textLaps.GetComponent<Text>().text);
		Assert.True(game.screenWin.activeSelf);
	}

	[Fact]
	public void TrafficDrivesBetweenWaypoints () {
		Car[] cars = new Car[0];
		// Reloads up to 50 times until a Car exists after one frame.
		for (int i = 0; i < 50 && cars.Length == 0; i++) {
			Scenes.Load(2);
			Host.Frame();
			cars = Object.FindObjectsOfType<Car>();
		}
		var spawned = cars[0];
		// A new car appears 10 units above its waypoint. Within five frames it drops to y 0 and
		// heads for one of the next waypoints at speed 15, or 8 in a brake zone.
		Assert.Equal(spawned.current_wp.position + new Vector3(0, 10, 0), spawned.transform.position);
		var next = spawned.current_wp.GetComponent<WP>().next_wps;
		Find<gGame>("Camera").SetPause(false);
		Host.Frames(5);
		Assert.Contains(spawned.current_wp, next);
		Assert.Equal(0.0f, spawned.transform.position.y);
		Assert.Equal(15.0f, spawned.GetComponent<NavMeshAgent>().speed);
		spawned.inBrakeZone = true;
		Host.Frame();
		Assert.Equal(8.0f, spawned.GetComponent<NavMeshAgent>().speed);

		var deadEnd = GameObject.Find("WP4").transform;
		spawned.transform.position = deadEnd.position;
		spawned.current_wp = deadEnd;
		Host.Frames(5);
		// At WP4 the car keeps its current waypoint.
		Assert.Same(deadEnd, spawned.current_wp);

		Host.DrawGizmos();
		Assert.Equal(5, Gizmos.lines.Count);
		Assert.All(Gizmos.lines, l => Assert.Equal(Color.green, l.color));
	}

	[Fact]
	public void BotsDriveFromGPointToGPoint () {
		StartGame();
		// Each gPoint's _pv holds the next point's position, and the bot follows these points from
		// 1 to 2.
		Assert.Equal(GameObject.Find("2").transform.position, Find<gPoint>("1")._pv);
		var bot = Find<BotCar>("Bot");
		Host.Frames(300);
		Assert.Equal(2, bot.botPoint);
		Assert.Equal(GameObject.Find("2").transform.position, bot.botPT);
		Assert.True(bot.transform.position.z < 300);
	}
}
