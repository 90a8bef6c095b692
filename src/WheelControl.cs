/*
 * An empty component; Scenes adds it to the game camera.
 */
using UnityEngine;

public class WheelControl : MonoBehaviour {
}
