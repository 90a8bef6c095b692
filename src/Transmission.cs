using UnityEngine;

/// <summary>
/// The gear button, left of the screen: each press toggles moveUp (true: forward, false: reverse).
/// </summary>
public class Transmission : Control {

	public Texture2D buttonTexture;
	public float ButtonSize;
	public float BottomPadding;
	public bool moveUp = true;

	protected override void Start () {
		base.Start();
		float w = (Screen.height * ButtonSize);
		ControlRect = new Rect(Screen.height * 0.1f, Screen.height - w - (Screen.height * BottomPadding), w, w);
	}

	protected override void Update () {
		base.Update();
		if (mouseState == MouseState.Down || (hasTouches && GetTouch(0).phase == TouchPhase.Began)) {
			moveUp = !moveUp;
		}
	}

	void OnGUI () {
		// Hidden while the game is paused.
		if (Time.timeScale > 0)
		GUI.DrawTexture(ControlRect, buttonTexture, ScaleMode.ScaleToFit);
	}
}
