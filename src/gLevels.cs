/*
 * Level-select screen that reads the same PlayerPrefs keys as gGame, sets the image of each of six
 * buttons from saved progress, and stores the chosen level as "pclevel" before loading scene 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class gLevels : MonoBehaviour {

	private int p_endedLevel;
	private int p_currentLevel = 1;
	private int p_maxLevel = 3;
	private int p_Score;
	private int p_Money;
	
	public Sprite blocked;
	public Sprite[] star;
	public GameObject[] btn;
	public GameObject load;

	void Start () {
		LoadPlayerData();
		
		Debug.Log("Ended levels: ");
		Debug.Log(p_endedLevel);
		
		UpdateStars(6);
	}
	
	/// <summary>
	/// Button i is level i + 1. Past p_endedLevel or p_maxLevel it shows star[4] and the blocked
	/// sprite. At p_endedLevel it is the next playable level and shows star[0]. Below that it shows
	/// the saved "lvlN" count, 0 to 3. With p_endedLevel 2, buttons 0 and 1 show stars, button 2
	/// shows star[0] and the rest are locked.
	/// </summary>
	void UpdateStars(int n) {
		for (int i = 0; i < n; i++) {
			if (i > p_endedLevel || (i+1) > p_maxLevel) {
				btn[i].transform.FindChild("Image").GetComponent<Image>().sprite = star[4];
				btn[i].transform.FindChild("Text").gameObject.SetActive(false);
				btn[i].GetComponent<Image>().sprite = blocked;
			} else {
				if (i == p_endedLevel) {
					btn[i].transform.FindChild("Image").GetComponent<Image>().sprite = star[0];
				} else {
					int numstars = 0;
					string key = "lvl" + (i + 1);
					if (PlayerPrefs.HasKey(key)) {
						numstars = PlayerPrefs.GetInt(key);
					}
					if (numstars >= 0 && numstars < 4) {
						btn[i].transform.FindChild("Image").GetComponent<Image>().sprite = star[numstars];
					}
				}
			}
		}
	}

	/// <summary>
	/// Accepts a level at most one past the last finished level and not above p_maxLevel.
	/// </summary>
	public void LoadGame(int id) {
		if (id <= p_endedLevel + 1) {
			if (id <= p_maxLevel) {
				p_currentLevel = id;
				SavePlayerData();
				load.SetActive(true);
				Application.LoadLevel(2);
			}
		}
	}
	
	public void LoadMenu() {
		Application.LoadLevel(0);
	}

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
	
	void SavePlayerData() {
		PlayerPrefs.SetInt("pclevel", p_currentLevel);
		PlayerPrefs.SetInt("pelevel", p_endedLevel);
		PlayerPrefs.SetInt("pscore", p_Score);
		PlayerPrefs.SetInt("pmoney", p_Money);
		PlayerPrefs.Save();
	}
}
