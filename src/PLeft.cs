/*
 * Places a square on-screen button near the bottom right, to the left of PRight's slot, and each
 * frame turns the inherited mouse state, or the touches when the pointer is out or hovering, into
 * a ButtonState for other code to read.
 */
using UnityEngine;

public class PLeft : Control {
	
	public enum ButtonState {Normal,Down,Stay,Up};
	public Texture2D buttonTexture;
	public bool show=true;
	public bool enableMultiTouch=false;
	public float ButtonSize;
	public float OffSet;
	public float BottomPadding;
	public ButtonState buttonState;
			
	
	protected override void Start (){
		base.Start();
		float x, y;
		float w = (Screen.height * ButtonSize);
		float h = (Screen.height * ButtonSize);
		// With a 1920x1080 screen and ButtonSize 0.15, w is 162 and x is 1920-405-108=1407, which
		// leaves half a button width of gap before PRight at 1650.
		x = Screen.width - (w * 2.5f) - (Screen.height*0.1f);//manual x adjustment
		y = Screen.height - h - (Screen.height * BottomPadding);
		ControlRect = new Rect(x, y, w, h);
	}
	
	protected override void Update (){
		base.Update();
		switch(mouseState){
			case MouseState.Out:CheckTouches();break;
			case MouseState.Hover:CheckTouches();break;
			case MouseState.Down:buttonState = ButtonState.Down;break;
			case MouseState.Up:buttonState = ButtonState.Up;break;
			case MouseState.Stay:buttonState = ButtonState.Stay;break;
		}
	}	
	
	void CheckTouches () {
		if(hasTouches)
		{	
			if(enableMultiTouch)
			{
				for (int i = 0; i < touches.Count; i++)
				{
					// With several touches, the last one in the list decides the state.
					if(touches[i].phase == TouchPhase.Began)
						buttonState = ButtonState.Down;
					else
						buttonState = ButtonState.Stay;
				}	
			}
			else
			{
				if(GetTouch(0).phase == TouchPhase.Began)
						buttonState = ButtonState.Down;
					else
						buttonState = ButtonState.Stay;
			}
		}
		else
		{
			buttonState = ButtonState.Up;	
		}
	}
			
	
	void OnGUI(){
		// Drawing is skipped while Time.timeScale is zero, so the button is hidden when the game
		// is paused.
		if(Time.timeScale > 0)
		GUI.DrawTexture(ControlRect, buttonTexture, ScaleMode.ScaleToFit);
		
	}
}
