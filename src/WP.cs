/*
 * Waypoint with links to next and previous waypoints; editor gizmos draw a green line to each next
 * one.
 */
using UnityEngine;

public class WP : MonoBehaviour {
	public Transform[] next_wps;
	public Transform[] prev_wps;
	
	void OnDrawGizmos() {
		foreach (var next_wp in next_wps) {
			Gizmos.color = Color.green;
			Gizmos.DrawLine(transform.position,next_wp.position);
		}
	}
}
