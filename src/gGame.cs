/*
 * Runs one round of a timed driving-mission game. Start restores saved progress, shows the chosen
 * level, hides every pickup point, sends the player to a first target and then places the car at a
 * pickup point other than that target. Missions chain through one shared target: the arrow's tar,
 * targetPoint and the active Sto move from the court or a first pickup point, through random
 * pickup points until checkpointsMax is reached, to the prison, and RewardMission starts the chain
 * over. Each mission adds seconds to myTimer, which Update counts down while unpaused, and
 * reaching zero calls Lose. Win and Lose show their screens and freeze time through SetPause, and
 * Win also writes progress and stars to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;
using System.Collections.Generic;


public class gGame : MonoBehaviour {
	
	/// <summary>
	/// The car is looked up by this name here and in peoples.
	/// </summary>
	public static string playerObjectName = "CarPlayer";
	public static int maxPP = 7;
	/// <summary>
	/// Base seconds of the prison mission, before the distance term is added.
	/// </summary>
	private int timeBonus = 35;
	/// <summary>
	/// ChooseAnotherMission picks a new pickup point while checkpointsChecked is below this and the
	/// prison once it is reached. With 3, three calls raise the count 0 to 3 and the fourth call
	/// chooses the prison.
	/// </summary>
	public int checkpointsMax = 3;

	/// <summary>
	/// Each peoples object walks to the car only while this and doorisopened are both true.
	/// </summary>
	public bool peopleMayGo;
	public Animation doorsButtonAnimation;
	public int checkpointsChecked = 0;

	public GameObject tutorialPanel_1;
	public Text step_text_1;
	public GameObject tutorialPanel_2;
	public Text step_text_2;
	public GameObject tutorialPanel_3;
	public Text step_text_3;
	/// <summary>
	/// Runs 1 to 4. Each tutorial panel shows only when the step matches, at the first mission,
	/// ChooseAnotherMission and RewardMission in turn, and showing it advances the step, so each
	/// panel appears at most once per round.
	/// </summary>
	private int tutorialStep;
	private bool isTutorial;

	/// <summary>
	/// Linear map from world X and Z to minimap anchored positions, used by MapUpdate. For example,
	/// world x = 200 gives 200 * 0.095 - 14 = 5.
	/// </summary>
	public float mapXMult = 0.095f;
	public float mapXAdd = -14.0f;
	public float mapZMult = 0.111f;
	public float mapZAdd = -10.0f;
	public RectTransform cartar;
	public RectTransform car;
	public GameObject stoParent;
	/// <summary>
	/// Pickup points, replaced in Start by the Sto children of stoParent when it has any.
	/// </summary>
	public GameObject[] sto;
	
	public GameObject court;
	public GameObject prison;
	public bool canMove = false;
	
	private int startTimer = 0;

	private int _tmrId;
	public GameObject tmr;
	public string[] tutStr;
	
	private int playerPos = 4;
	private int p_endedLevel;
	private int p_currentLevel = 1;
	private int p_maxLevel = 6;
	public int p_Score;
	public int p_Cash;
	private int p_ScoreNeed;
	private int p_Money;
	public int p_Time;
	private int p_TimeNeed;
	private int p_levelStars;
	/// <summary>
	/// Remaining mission time in seconds: each mission adds to it and TimerUpd subtracts
	/// Time.deltaTime on each unpaused frame.
	/// </summary>
	private float myTimer = 0.0f;
	/// <summary>
	/// While true, Update returns at once, so the timer, minimap and input reading stop.
	/// </summary>
	private bool pause = false;
	
	public GameObject[] level;
	public GameObject player;
	public bool moveTrans = true;
	
	private int frame;
	public bool m_moveUp = true;
	public float moveUp;
	public float moveDown;
	public float moveRot;
	
	public GameObject screenGame;
	public GameObject screenPause;
	public GameObject screenWin;
	public GameObject screenLose;
	public GameObject screenTut;
	
	public GameObject textScore;
	public GameObject textTime;
	public GameObject textPos;
	public GameObject textLaps;
	public GameObject textCash;
	
	public float m_lpedal;
	public float m_rpedal;
	public float m_wheel;
	public float m_r;
	public float m_l;
	private PLeft _m_pl;
	private PRight _m_pr;
	private Transmission _m_t;
	private WheelControl _m_wh;
	private PRight _m_r;
	private PLeft _m_l;
	private GameObject playerCar;
	
	
	public GameObject[] _bot;
	public bool deathCam;

	public GameObject peoples;
	public GameObject peoplesStay;
	/// <summary>
	/// Raised by each passenger that reaches the pickup spot and reset to 0 by RewardMission.
	/// </summary>
	public int curPP = 0;
	/// <summary>
	/// Makes the timer run out into Lose only once.
	/// </summary>
	private bool lvlEnder = false;

	/// <summary>
	/// Current destination, read by MapUpdate for the red marker and by RewardMission to place
	/// peoplesStay.
	/// </summary>
	private Transform targetPoint;
	
	/// <summary>
	/// Toggled by setdoorisopened and read by every peoples object.
	/// </summary>
	public bool doorisopened = false;

	/// <summary>
	/// Order matters: the saved level is loaded before p_ScoreNeed is chosen, and sto and playerCar must
	/// be set before a mission is generated, since mission time is measured from the car.
	/// </summary>
	void Start() {
		TurnCarSoundsOn();
		tutorialStep = 1;
		isTutorial = true;
		LoadPlayerData();
		LoadLevel(p_currentLevel);
		Tutorial();
		
		// These resets come after LoadPlayerData, so the saved score is not carried into the
		// round.
		p_Score = 0;
		p_Cash = 0;
		p_TimeNeed = 10;
		// The round starts with 10 seconds, and each generated mission adds its own time on top.
		myTimer = p_TimeNeed;
		
		// Only levels 1 to 3 set a station requirement here.
		if (p_currentLevel == 1) {
			p_ScoreNeed = 1;
		}
		if (p_currentLevel == 2) {
			p_ScoreNeed = 2;
		}
		if (p_currentLevel == 3) {
			p_ScoreNeed = 2;
		}
		
		_m_pl = GetComponent<PLeft>();
		_m_pr = GetComponent<PRight>();
		_m_t = GetComponent<Transmission>();
		_m_wh = GetComponent<WheelControl>();
		
		Debug.Log("p_currentLevel@"+p_currentLevel);
		playerCar = GameObject.Find(playerObjectName);

		// An empty result keeps the inspector array.
		if (stoParent != null) {
			var allSto = stoParent.GetComponentsInChildren<Sto>().ToList();
			if (allSto.Count > 0) {
				sto = allSto.Select((s) => s.gameObject).ToArray();
			}	
		}
		

		OstSetup();
		// The prison stays hidden until ChoosePrisonMission activates it.
		prison.GetComponent<Sto>().SetAct(false);

		if (court != null) {
			GenerateCourtMission();
		} else {
			GenerateFirstMission();
		}
		
		AddCash(0);
		
		// The retry loop only ends if sto holds a point other than the current target; the car is
		// then placed one unit above it, turned 180 degrees from the point's rotation.
		var currentTar = GameObject.Find("arrow").GetComponent<Arrow>().tar.gameObject;
		var num = sto.Length;
		var rnd = Random.Range(0, num);
		
		while (currentTar == sto[rnd]) {
			rnd = Random.Range(0, num);
		}
		
		GameObject.Find(playerObjectName).transform.position = sto[rnd].transform.position + new Vector3(0, 1, 0);
		GameObject.Find(playerObjectName).transform.rotation = Quaternion.Euler(sto[rnd].transform.rotation.eulerAngles + new Vector3(0, 180, 0));
	}

	/// <summary>
	/// Plays the door sound along with the toggle.
	/// </summary>
	public void setdoorisopened(bool b)
	{
		doorisopened = !doorisopened;
		GameObject.Find("Sounddoor").GetComponent<AudioSource>().Play();
	}

	void OstSetup() {
		foreach (var stoe in sto) {
			stoe.GetComponent<Sto>().SetAct(false);
		}
	}

	/// <summary>
	/// Mission time is 130 seconds plus one per 25 world units of distance, for example 500 units
	/// gives 130 + 20 = 150. The passenger group spawns at the court.
	/// </summary>
	public void GenerateCourtMission() {
		if (court == null) {
			Debug.LogError("Camera -> gGame -> Court is not set!");
			return;
		}
		
		var missionTime = 130 + (int)((playerCar.transform.position - court.transform.position).magnitude / 25.0f);
		myTimer += missionTime;
		GameObject.Find("arrow").GetComponent<Arrow>().tar = court.transform;
		
		court.GetComponent<Sto>().SetAct(true);
		court.GetComponent<Sto>().doContinueMissions = true;
		
		this.targetPoint = court.transform;
		Instantiate(this.peoples, targetPoint.position, targetPoint.rotation);
		
		if (isTutorial && tutorialStep == 1) {
			tutorialPanel_1.SetActive(true);
			p_Time = (int)myTimer;
			// Time text is whole seconds, a colon, then the hundredths with no zero padding: 12.34
			// shows "12:34" and 12.05 shows "12:5".
			int hundredths = (int)((myTimer % 1) * 100);
			string time = p_Time.ToString() + ":" + hundredths.ToString();
			step_text_1.text = "Hurry up! You have " + time + " to get to the court. It is marked red on the map, the yellow arrow shows you the directon.";
			tutorialStep++;
			// Time is frozen while the tutorial panel is open.
			SetPause(true);
		}
	}
	
	/// <summary>
	/// Same as GenerateCourtMission, with the same time formula, but with a random pickup point as
	/// the target.
	/// </summary>
	public void GenerateFirstMission() {
		var num = sto.Length;
		var rnd = Random.Range(0, num);
		
		var missionTime = 130 + (int)((playerCar.transform.position - sto[rnd].transform.position).magnitude / 25.0f);
		myTimer += missionTime;
		GameObject.Find("arrow").GetComponent<Arrow>().tar = sto[rnd].transform;
		
		sto[rnd].GetComponent<Sto>().SetAct(true);
		sto[rnd].GetComponent<Sto>().doContinueMissions = true;
		
		Instantiate(this.peoples, sto[rnd].transform.position, sto[rnd].transform.rotation);
		
		targetPoint = sto[rnd].transform;
		
		if (isTutorial && tutorialStep == 1) {
			tutorialPanel_1.SetActive(true);
			p_Time = (int)myTimer;
			int hundredths = (int)((myTimer % 1) * 100);
			string time = p_Time.ToString() + ":" + hundredths.ToString();
			step_text_1.text = "Pick up your first passengers. You have " + time + " to get this mission done. The pickup point is marked red on the map, the yellow arrow shows you the directon.";
			tutorialStep++;
			SetPause(true);
		}
	}


	/// <summary>
	/// Mission time is 100 seconds plus one per 20 units, so a point 400 units away adds 120. The
	/// previous target is deactivated and the door button animation stopped before the new point is
	/// activated.
	/// </summary>
	public void ChooseAnotherMission() {
		
		if (checkpointsChecked >= checkpointsMax) {
			ChoosePrisonMission();
			return;
		}
		checkpointsChecked++;
		
		var currentTar = GameObject.Find("arrow").GetComponent<Arrow>().tar.gameObject;
		var num = sto.Length;
		var rnd = Random.Range(0, num);
		
		while (currentTar == sto[rnd]) {
			rnd = Random.Range(0, num);
		}
		
		var missionTime = 100 + (int)((playerCar.transform.position - sto[rnd].transform.position).magnitude / 20.0f);
		
		myTimer += missionTime;
		
		currentTar.GetComponent<Sto>().SetAct(false);
		if (doorsButtonAnimation.isPlaying) {
			doorsButtonAnimation.Stop();
		}
		sto[rnd].GetComponent<Sto>().SetAct(true);
		sto[rnd].GetComponent<Sto>().doContinueMissions = true;
		GameObject.Find("arrow").GetComponent<Arrow>().tar = sto[rnd].transform;

		targetPoint = sto[rnd].transform;
		
		if (isTutorial && tutorialStep == 2) {
			tutorialPanel_2.SetActive(true);
			p_Time = (int)myTimer;
			int hundredths = (int)((myTimer % 1) * 100);
			string time = p_Time.ToString() + ":" + hundredths.ToString();
			step_text_2.text = "You need to get the prisoners to the Prison. Don't forget to foul the trail! You have " + time + " to complete this mission. Go!";
			tutorialStep++;
			SetPause(true);
		}
	}
	
	/// <summary>
	/// For example, 600 units away adds 35 + 30 = 65 seconds. doReward is set on the prison.
	/// </summary>
	public void ChoosePrisonMission() {
		
		var missionTime = timeBonus + (int)((playerCar.transform.position - prison.transform.position).magnitude / 20.0f);
		myTimer += missionTime;
		
		var genArrow = GameObject.Find("arrow").GetComponent<Arrow>();
		var currentTar = genArrow.tar.gameObject;
		
		currentTar.GetComponent<Sto>().SetAct(false);
		prison.GetComponent<Sto>().SetAct(true);
		prison.GetComponent<Sto>().doReward = true;
		
		this.targetPoint = prison.transform;
		genArrow.tar = targetPoint;
	}

	/// <summary>
	/// Win runs first, saving progress and pausing behind the win screen. After that the counters
	/// are reset and all pickup points are hidden before a new first mission begins.
	/// </summary>
	public void RewardMission() {
		Win();
		
		curPP = 0;
		checkpointsChecked = 0;
		// This must run before GenerateFirstMission replaces targetPoint, so the group appears at
		// the prison.
		Instantiate(this.peoplesStay, targetPoint.position, targetPoint.rotation);
		
		foreach (var stoe in sto) {
			stoe.GetComponent<Sto>().SetAct(false);
		}
		
		if (isTutorial && tutorialStep == 3) {
			tutorialPanel_3.SetActive(true);
			p_Time = (int)myTimer;
			int hundredths = (int)((myTimer % 1) * 100);
			string time = p_Time.ToString() + ":" + hundredths.ToString();
			step_text_3.text = "Good job! You've got $10. Move to the next pickup point.";
			tutorialStep++;
			SetPause(true);
		}
		
		// Zeroing first makes the new timer equal to the new mission's time alone, with nothing
		// carried over.
		myTimer = 0.0f;
		GenerateFirstMission();
		
		Debug.Log("mission closed");
	}

	void Tutorial() {
		screenTut.transform.FindChild("Panel/Title").GetComponent<Text>().text = "LEVEL " + p_currentLevel;
		screenTut.transform.FindChild("Panel/TitleSh").GetComponent<Text>().text = "LEVEL " + p_currentLevel;
		screenTut.transform.FindChild("Panel/Txt").GetComponent<Text>().text = tutStr[p_currentLevel-1];
		screenTut.transform.FindChild("Panel/TxtSh").GetComponent<Text>().text = tutStr[p_currentLevel-1];
	}
	/// <summary>
	/// The frame counter only advances on unpaused frames, and TimerUpd's five-frame cadence
	/// depends on it.
	/// </summary>
	void Update() {
		
		if (pause) {
			return;
		}
		
		frame++;
		
		TimerUpd();
		PlayerController();
	}

	/// <summary>
	/// The timer is clamped at zero and calls Lose once. The minimap and the time label refresh
	/// only on every fifth unpaused frame.
	/// </summary>
	void TimerUpd() {
		
		myTimer -= Time.deltaTime;
		if (myTimer <= 0.0f) {
			myTimer = 0.0f;
			if (!lvlEnder) {
				Lose();
				lvlEnder = true;
			}
		}

		if ((frame % 5) == 0) {
			MapUpdate();
			p_Time = (int)myTimer;
			int hundredths = (int)((myTimer % 1) * 100);
			string time = p_Time.ToString() + ":" + hundredths.ToString();
			textTime.GetComponent<Text>().text = "Time: " + time;
		}
	}



	void CheckGameRules(int id) {
		if ((frame % 30) == 0) {

		}
	}

	void MapUpdate() {
		car.anchoredPosition = new Vector2((playerCar.transform.position.x * mapXMult) + mapXAdd, (playerCar.transform.position.z * mapZMult) + mapZAdd);
		cartar.anchoredPosition = new Vector2((targetPoint.position.x * mapXMult) + mapXAdd, (targetPoint.position.z * mapZMult) + mapZAdd);
	}

	public int GetLevel() {
		return p_currentLevel;
	}

	/// <summary>
	/// Each call that leaves p_Score at or above p_ScoreNeed calls Win again.
	/// </summary>
	public void AddScore(int score) {
		p_Score += score;
		Debug.Log(p_Score);
		textLaps.GetComponent<Text>().text = "Station: " + p_Score + "/" + p_ScoreNeed;
		if (p_Score >= p_ScoreNeed) {
			Win();
		}
	}
	
	public void AddCash(int cash) {
		p_Cash += cash;
		Debug.Log(p_Cash);
		textCash.GetComponent<Text>().text = "Your cash: " + p_Cash + "$";
	}
	

	// player control
	void PlayerController() {
		PlayerMove();
	}

	/// <summary>
	/// Each pedal is 1 while its button is in the Stay state and 0 otherwise. Steering is the
	/// device tilt on X, clamped to the range -1 to 1.
	/// </summary>
	void PlayerMove() {
		
		// переключение
		m_moveUp = _m_t.moveUp;
		
		// trans
		if (_m_pr.buttonState == PRight.ButtonState.Stay) {
			m_rpedal = 1.0f;
		} else {
			m_rpedal = 0.0f;
		}
		if (_m_pl.buttonState == PLeft.ButtonState.Stay) {
			m_lpedal = 1.0f;
		} else {
			m_lpedal = 0.0f;
		}
		
		// steering wheel
		m_wheel = Input.acceleration.x;
		if (m_wheel < -1.0f) {
			m_wheel = -1.0f;
		}
		if (m_wheel > 1.0f) {
			m_wheel = 1.0f;
		}
	}

	/// <summary>
	/// The deathCam flag limits this to once per round. It finds the MainCamera-tagged object
	/// nearest this object; if none is within 99999 units, destPos stays at zero. It passes that
	/// position and the doll transform by SendMessage to components on this GameObject, then hides
	/// PanelGame.
	/// </summary>
	public void DeathCam(Transform trans) {
		
		if (!deathCam) {
			deathCam = true;
			
			// maincamera
			var cams = GameObject.FindGameObjectsWithTag("MainCamera");
			float minDist = 99999.0f;
			var destPos = Vector3.zero;
			foreach (var cam in cams) {
				var delta = transform.position - cam.transform.position;
				if (delta.magnitude < minDist) {
					minDist = delta.magnitude;
					destPos = cam.transform.position;
				}
			}
			gameObject.SendMessage("ChangeToDeathCam", destPos);
			
			// death cam object position
			gameObject.SendMessage("AddDeathObj", trans);
			
			
			// hide game ui
			GameObject.Find("PanelGame").SetActive(false);
			StartCoroutine("FailMenu");
		}
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so Lose follows 0.8 seconds later only while time runs.
	/// </summary>
	IEnumerator FailMenu () {
		yield return new WaitForSeconds(0.8f);
		Lose();
		Time.fixedDeltaTime = 0.02f;
	}

	// level
	void LoadLevel(int id) {
		
		id -= 1;
		
		if (level.Length >= id) {
			for (int i = 0; i < level.Length; i++) {
				level[i].SetActive(i == id);
			}
		}
	}
	
	// menu
	public void LoadMenu() {
		SetPause(false);
		Application.LoadLevel(0);
	}
	public void LoadLevelsMenu() {
		SetPause(false);
		Application.LoadLevel(0);
	}
	/// <summary>
	/// Loads scene 1 rather than scene 0 like the two menu methods.
	/// </summary>
	public void ReloadLevel() {
		SetPause(false);
		Time.timeScale = 1.0f;
		Application.LoadLevel(1);
	}
	
	void TurnCarSoundsOff() {
		AudioListener in_car_audio = GetComponent<AudioListener>();
		if (in_car_audio != null) {
			in_car_audio.enabled = false;
		}
	}
	
	void TurnCarSoundsOn() {
		var in_car_audio = GetComponent<AudioListener>();
		if (in_car_audio != null) {
			in_car_audio.enabled = true;
		}
	}

	/// <summary>
	/// Stars come from p_Time, the whole seconds last written by TimerUpd or a tutorial panel:
	/// above 100 gives 3, above 70 gives 2, above 50 gives 1. For example, 80 gives 2.
	/// </summary>
	public void Win() {
		TurnCarSoundsOff();
		
		Debug.Log("Finished level:");
		if (p_currentLevel > p_endedLevel) {
			p_endedLevel = p_currentLevel;
		}
		Debug.Log(p_currentLevel);
		if (p_Time > 100) {
			p_levelStars = 3;
		} else if (p_Time > 70) {
			p_levelStars = 2;
		} else if (p_Time > 50) {
			p_levelStars = 1;
		} else {
			p_levelStars = 0;
		}
		SetLevelStar(p_levelStars);
		SavePlayerData();
		screenWin.SetActive(true);
		screenPause.SetActive(false);
		screenGame.SetActive(false);
		SetPause(true);
	}
	
	public void Lose() {
		TurnCarSoundsOff();
		
		Debug.Log("losed level:");
		Debug.Log(p_currentLevel);
		screenWin.SetActive(false);
		screenPause.SetActive(false);
		screenGame.SetActive(false);
		screenLose.SetActive(true);
		SetPause(true);
	}
	
	/// <summary>
	/// A timeScale of 0 also halts physics and scaled-time coroutines.
	/// </summary>
	public void SetPause(bool state) {
		pause = state;
		if (pause) {
			Time.timeScale = 0.0f;
		} else {
			Time.timeScale = 1.0f;
		}
	}
	
	public bool isPaused() {
		return pause;
	}
	
	int GetLevelStar() {
		var numstars = 0;
		string key = "lvl" + p_currentLevel;
		if (PlayerPrefs.HasKey(key)) {
			numstars = PlayerPrefs.GetInt(key);
		}
		return numstars;
	}
	
	/// <summary>
	/// Stores the count under "lvlN" only if it beats the saved one, so the best result is kept.
	/// </summary>
	void SetLevelStar(int stars) {
		var numstars = 0;
		string key = "lvl" + p_currentLevel;
		if (PlayerPrefs.HasKey(key)) {
			numstars = PlayerPrefs.GetInt(key);
			if (numstars < stars) {
				// save stars
				PlayerPrefs.SetInt(key, stars);
				Debug.Log("saved stars: ");
				Debug.Log(stars);
			}
		} else {
			PlayerPrefs.SetInt(key, stars);
			Debug.Log("saved stars: ");
			Debug.Log(stars);
		}
	}

	/// <summary>
	/// These keys are shared with gLevels, which writes "pclevel" before this scene loads.
	/// </summary>
	void LoadPlayerData() {
		if (PlayerPrefs.HasKey("pclevel")) {
			p_currentLevel = PlayerPrefs.GetInt("pclevel");
		}
		if (PlayerPrefs.HasKey("pelevel")) {
			p_endedLevel = PlayerPrefs.GetInt("pelevel");
		}
		
		if (PlayerPrefs.HasKey("pscore")) {
			p_Score = PlayerPrefs.GetInt("pscore");
		}
		if (PlayerPrefs.HasKey("pmoney")) {
			p_Money = PlayerPrefs.GetInt("pmoney");
		}
	}
	
	void SavePlayerData()
	{
		PlayerPrefs.SetInt("pclevel", p_currentLevel);
		PlayerPrefs.SetInt("pelevel", p_endedLevel);
		PlayerPrefs.SetInt("pscore", p_Score);
		PlayerPrefs.SetInt("pmoney", p_Money);
		PlayerPrefs.Save();
	}	
}
