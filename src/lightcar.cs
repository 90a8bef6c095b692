using UnityEngine;

public class lightcar : MonoBehaviour {

	public GameObject[] lightofcar;
	public CarInput m_car;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Every frame, all lights follow the brake input: on above 0.5, off otherwise.
		if (m_car.curBrk > 0.5f) {
			for(int ii=0;ii<lightofcar.Length;ii++)
			{
				lightofcar[ii].SetActive(true);
			}
		}
		else {
			for(int ii=0;ii<lightofcar.Length;ii++)
			{
				lightofcar[ii].SetActive(false);
			}
		}
	}
}
