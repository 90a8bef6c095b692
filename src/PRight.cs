/*
 * Places a square on-screen button in the bottom-right corner and each frame maps the inherited
 * mouse state, or the touches when the pointer is out or hovering, to a ButtonState; the texture
 * is drawn only while Time.timeScale is above zero.
 */
using UnityEngine;

public class PRight : Control {
	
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
		x = Screen.width - w - (Screen.height*0.1f);
		// Size and padding scale with screen height, so a height of 1080 with ButtonSize 0.15 and
		// BottomPadding 0.05 gives y = 1080-162-54 = 864.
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
			// Having no touches reports Up, even when the button was never pressed.
			buttonState = ButtonState.Up;	
		}
	}
			
	
	void OnGUI(){
		if(Time.timeScale > 0)
		GUI.DrawTexture(ControlRect, buttonTexture, ScaleMode.ScaleToFit);
		
	}
}
