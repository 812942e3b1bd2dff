/*
 * While its button is hovered, nudges a slider's desired handle position by the mouse wheel on PC
 * or by vertical touch drag on any other platform, clamped to the range 0 to 1.
 */
using UnityEngine;

namespace Buttons2D{
	public class Button2DR_ScrollField : Button2DResponse {
		public Button2DR_Slider adjustSlider;
		
		public float wheelStrength;
		public float touchStrength;
		
		void Update () {
			ScrollFieldUpdate();
		}
		
		protected void ScrollFieldUpdate()
		{
			PlatformType pType = GameUtility.GetPlatform();
			switch(pType)
			{
				case PlatformType.PC:
					PCScrollingUpdate();
					break;
				default:
					TouchScrollingUpdate();
					break;
			}
		}
		
		protected void PCScrollingUpdate()
		{
			if(button.hoverOver)
			{
				float scrollDistance = -Input.GetAxis("Mouse ScrollWheel") * wheelStrength;
				adjustSlider.desiredHandlePerc = Mathf.Clamp(adjustSlider.desiredHandlePerc + scrollDistance * Time.deltaTime, 0.0f, 1.0f);
			}
		}
		
		protected void TouchScrollingUpdate()
		{
			if(button.hoverOver && touchStrength != 0.0f)
			{
				// Example: a 100 pixel drag on a 1000 pixel screen with touchStrength 50 gives 5,
				// which becomes 0.08 over a 0.016 second frame.
				float scrollDistance = button.touch.deltaPosition.y / Screen.height * touchStrength;
				adjustSlider.desiredHandlePerc = Mathf.Clamp(adjustSlider.desiredHandlePerc + scrollDistance * Time.deltaTime, 0.0f, 1.0f);
			}
		}
		
	}
}
