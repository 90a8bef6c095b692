using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An on-screen button. ControlRect is in GUI coordinates (y down); each frame mouseState is
/// worked out from the mouse against it, and touches holds the touches that fall inside it.
/// </summary>
public class Control : MonoBehaviour {

	public enum MouseState {Out,Hover,Down,Stay,Up};
	public Rect ControlRect;
	public MouseState mouseState;
	protected List<Touch> touches = new List<Touch>();
	protected bool hasTouches;

	protected virtual void Start () {
	}

	protected virtual void Update () {
		bool over = ControlRect.Contains(ToGUI(Input.mousePosition));
		bool wasDown = mouseState == MouseState.Down || mouseState == MouseState.Stay;
		if (over && Input.GetMouseButton(0)) {
			mouseState = wasDown ? MouseState.Stay : MouseState.Down;
		} else if (wasDown) {
			mouseState = MouseState.Up;
		} else {
			mouseState = over ? MouseState.Hover : MouseState.Out;
		}

		touches.Clear();
		foreach (var touch in Input.touches) {
			if (ControlRect.Contains(ToGUI(touch.position))) {
				touches.Add(touch);
			}
		}
		hasTouches = touches.Count > 0;
	}

	protected Touch GetTouch (int i) {
		return touches[i];
	}

	// Screen positions count y from the bottom, GUI positions from the top.
	Vector2 ToGUI (Vector2 screen) {
		return new Vector2(screen.x, Screen.height - screen.y);
	}
}
