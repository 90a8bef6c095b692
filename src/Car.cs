/*
 * Steers a NavMeshAgent around a waypoint graph. Within 5 units of its target, it picks a random
 * next waypoint from the current WP and heads there. Its speed is 8 while inBrakeZone is set,
 * otherwise 15.
 */
using UnityEngine;

public class Car : MonoBehaviour {
	public Transform current_wp;
	public bool inBrakeZone = false;

	Transform tr;

	// Use this for initialization
	void Start () {
		tr = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Sets the height to 0 every frame, whatever the physics or agent did.
		tr.position = new Vector3(tr.position.x,0,tr.position.z);

		if (GetComponent<NavMeshAgent>().remainingDistance < 5 && current_wp.GetComponent<WP>().next_wps.Length > 0) {
			int selector = Random.Range(0,current_wp.GetComponent<WP>().next_wps.Length);
			current_wp = current_wp.GetComponent<WP>().next_wps[selector];
			GetComponent<NavMeshAgent>().SetDestination(current_wp.position);
		}

		if(inBrakeZone)
			GetComponent<NavMeshAgent>().speed = 8;
		else
			GetComponent<NavMeshAgent>().speed = 15;
	}
}
