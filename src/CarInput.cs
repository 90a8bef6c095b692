using UnityEngine;

/// <summary>
/// Drives the player's car from gGame's pedals, gear and tilt through its Rigidbody.
/// </summary>
public class CarInput : MonoBehaviour {
	public float maxSpeed = 20.0f;
	public float acceleration = 8.0f;
	public float braking = 16.0f;
	public float steering = 60.0f;
	public float curBrk;

	private gGame _gg;
	private Rigidbody _rb;

	void Start () {
		_gg = GameObject.Find("Camera").GetComponent<gGame>();
		_rb = GetComponent<Rigidbody>();
	}

	void Update () {
		curBrk = _gg.m_lpedal;
		// Signed speed along the car: the gas pushes it forward, or backward in reverse gear.
		float speed = Vector3.Dot(_rb.velocity, transform.forward);
		speed += (_gg.m_moveUp ? 1.0f : -1.0f) * _gg.m_rpedal * acceleration * Time.deltaTime;
		speed = Mathf.MoveTowards(speed, 0.0f, curBrk * braking * Time.deltaTime);
		speed = Mathf.Clamp(speed, -maxSpeed, maxSpeed);

		// Steering turns the car in proportion to its speed.
		var yaw = transform.rotation.eulerAngles.y + _gg.m_wheel * steering * (speed / maxSpeed) * Time.deltaTime;
		transform.rotation = Quaternion.Euler(0, yaw, 0);
		_rb.velocity = transform.forward * speed;
	}
}
