using UnityEngine;

/// <summary>
/// The pointer over the car; gGame sets tar to the current mission's point.
/// </summary>
public class Arrow : MonoBehaviour {
	public Transform tar;

	void Update () {
		transform.LookAt(tar.position);
	}
}
