/*
 * Shows flashSprite at full alpha on a left-click release and fades it back to transparent over
 * flashTime seconds.
 */
using UnityEngine;

namespace Buttons2D{
	public class Button2DR_ClickFlash : Button2DResponse {
		public SpriteRenderer flashSprite;
		
		public float flashTime;
		
		protected override void ButtonResponseAwake ()
		{
			base.ButtonResponseAwake ();
			
			Color newCol = flashSprite.color;
			newCol.a = 0.0f;
			flashSprite.color = newCol;
		}
		
		public override void OnLeftClickUp ()
		{
			Color newCol = flashSprite.color;
			newCol.a = 1.0f;
			flashSprite.color = newCol;
		}
		
		void Update () {
			Color newCol = flashSprite.color;
			if(newCol.a > 0.0f)
			{
				// Example: flashTime 0.5 removes about 0.033 alpha per frame at 60 fps; Max stops
				// the fade at zero.
				newCol.a = Mathf.Max(0.0f, newCol.a - Time.deltaTime / flashTime);
				flashSprite.color = newCol;
			}
		}
	}
}
