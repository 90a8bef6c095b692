/*
 * Passenger that idles where it spawned, walks toward the object named "ppoint" while gGame's
 * doorisopened and peopleMayGo are both true, and on arrival destroys itself and raises curPP. A
 * coroutine sends a random idle value to the Animator every two seconds, and a hard hit from the
 * player spawns a doll and starts the death camera.
 */
using UnityEngine;
using System.Collections;

public class peoples : MonoBehaviour {

	public Animator _a;
	public int _t;
	private Transform ppoint;
	private GameObject car;
	private Rigidbody carRigidbody;
	public GameObject doll;

	private gGame ggame;

	int randomint;

	public float maxDistance = 16.0f;
	public float maxCarVelocity = 1.0f;

	void Start () {
		ggame = GameObject.Find("Camera").GetComponent<gGame>();

		_a = GetComponent<Animator>();
		_a.speed = 1.0f;
		_a.SetFloat("speed", 0.0f);
		
		_t = Random.Range(0, 10);

		ppoint = GameObject.Find("ppoint").transform;

		car = GameObject.Find(gGame.playerObjectName);
		carRigidbody = car.GetComponent<Rigidbody>();
		
		StartCoroutine("RandomizeIdle");
	}

	void Update () {

		var dist = (ppoint.position - transform.position).magnitude;

		if (ggame.doorisopened && ggame.peopleMayGo) {

			_a.SetFloat("speed", 0.2f);

			transform.LookAt(ppoint.position);

			// Only yaw is kept, so the passenger does not tilt toward the height of ppoint.
			var eulerRotation = transform.rotation.eulerAngles;

			transform.rotation = Quaternion.Euler(new Vector3(0, eulerRotation.y, 0));

			transform.position += 2.0f * transform.forward * Time.deltaTime;
			// Arrival means within 2.5 units of ppoint.
			if (dist < 2.5f) {
				Destroy(gameObject);
				ggame.curPP ++;
			}
		} else {
			// IDLE
			_a.SetFloat("speed", 0.0f);
		}
	}

	IEnumerator RandomizeIdle () {
		while (true) {
			if (Time.timeScale > 0.0f) {
				randomint = (int)(Random.value * 100.0f);
				_a.SetInteger("randomint", randomint);
			}
			yield return new WaitForSeconds(2.0f);
		}
	}

	// Collisions
	void OnCollisionEnter(Collision coll) {
		if (coll.gameObject.tag == "Player") {
			// Hits by the player slower than 5 units per second do nothing, and so does any hit
			// when no doll is set.
			if (coll.rigidbody.velocity.magnitude > 5.0f) {

				if (doll != null) {
					GameObject newdoll = (GameObject)Instantiate(doll, transform.position, transform.rotation);
					ggame.DeathCam(newdoll.transform);
					Destroy(gameObject);
				}
			}
		}
	}
}
