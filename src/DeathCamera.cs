using UnityEngine;

/// <summary>
/// Beside gGame on the camera: gGame.DeathCam sends it where to stand and the body to watch.
/// </summary>
public class DeathCamera : MonoBehaviour {
	public float slowMotion = 0.3f;
	private Transform deathObj;

	void ChangeToDeathCam (Vector3 pos) {
		transform.position = pos;
		// Slow motion; gGame.FailMenu sets fixedDeltaTime back.
		Time.timeScale = slowMotion;
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
	}

	void AddDeathObj (Transform obj) {
		deathObj = obj;
	}

	void Update () {
		if (deathObj != null) {
			transform.LookAt(deathObj.position);
		}
	}
}
