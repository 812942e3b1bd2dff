/*
 * Eases a transform's local scale toward hoverScale while the button is hovered, and back to the
 * scale it had at wake otherwise.
 */
using UnityEngine;

namespace Buttons2D{
	public class Button2DR_HoverGrow : Button2DResponse {
		public Vector3 hoverScale;
		protected Vector3 startScale;
		
		public Transform targetTransform;
		public float scaleSpeed;
		
		protected override void ButtonResponseAwake ()
		{
			base.ButtonResponseAwake ();
			
			if(targetTransform == null)
			{
				targetTransform = transform;
			}
			
			startScale = targetTransform.localScale;
		}
		
		void Update () {
			Vector3 goalScale = button.hoverOver ? hoverScale : startScale;
			if(targetTransform.localScale != goalScale)
			{
				// Each frame closes scaleSpeed times deltaTime of the remaining gap, for example
				// about a sixth at speed 10 and 60 fps.
				targetTransform.localScale = Vector3.Lerp(targetTransform.localScale, goalScale, scaleSpeed * Time.deltaTime);
			}
		}
	}
}
