using UnityEngine;

/// <summary>
/// Sits on a traffic bot's collider and names the bot's driving script for gPoint.
/// </summary>
public class BotName : MonoBehaviour {
	public BotCar car;
}
