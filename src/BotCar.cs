using UnityEngine;

/// <summary>
/// A traffic bot driving to botPT, the position of the object named botPoint, which gPoint sets.
/// </summary>
public class BotCar : MonoBehaviour {
	public int botPoint;
	public Vector3 botPT;
	public float speed = 10.0f;

	void Update () {
		transform.LookAt(botPT);
		transform.position = Vector3.MoveTowards(transform.position, botPT, speed * Time.deltaTime);
	}
}
