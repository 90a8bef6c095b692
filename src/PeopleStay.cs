/*
 * Keeps a bystander idling by setting a random animator value every two seconds, and when a Player
 * moving faster than 5 units per second hits it, swaps it for the doll prefab and hands that to
 * gGame.DeathCam.
 */
using UnityEngine;
using System.Collections;

public class PeopleStay : MonoBehaviour {
	public Animator _a;
	public GameObject doll;
	private gGame ggame;
	int randomint;
	void Start () {
		ggame = GameObject.Find("Camera").GetComponent<gGame>();
		_a = GetComponent<Animator>();
		_a.speed = 1;
		_a.SetFloat("speed", 0);
		StartCoroutine("RandomizeIdle");
	}
	
	IEnumerator RandomizeIdle () {
		while (true){
			if (Time.timeScale>0){
				// Random.value can return 1, so randomint ranges from 0 to 100; paused frames skip
				// the update.
				randomint = (int)(Random.value*100);
				_a.SetInteger("randomint",randomint);
			}
			yield return new WaitForSeconds (2);
		}
	}
	void OnCollisionEnter(Collision coll){
	if (coll.gameObject.tag== "Player"){
			
			if (coll.rigidbody.velocity.magnitude>5 && doll!=null){
				GameObject newdoll = (GameObject)Instantiate(doll,transform.position,transform.rotation);
				ggame.DeathCam(newdoll.transform);
				Destroy(gameObject);
			}
		}
	}
}
