/*
 * Runs configured activations on button events: a left-click release starts activateOnClick with
 * all button input locked until it reports completion, while hover and hover-off run theirs with
 * no completion callback.
 */
using UnityEngine;

using Activators;

namespace Buttons2D{
	public class Button2DR_Activator : Button2DResponse {
		public Activators.Activation activateOnClick;
		public Activators.Activation activateOnHover;
		public Activators.Activation activateOnHoverOff;
		
		public override void OnLeftClickUp ()
		{
			if(activateOnClick.activator != null)
			{
				Button2DManager.LockInput();
				activateOnClick.Activate(OnActivationComplete);
			}
		}
		
		/// <summary>
		/// Subclasses override this to act once the click activation finishes.
		/// </summary>
		protected virtual void OnActivationComplete(Activator activator)
		{
			Button2DManager.UnlockInput();
		}
		
		public override void OnHover ()
		{
			if(activateOnHover != null)
			{
				activateOnHover.Activate(null);
			}
		}
		
		public override void OnHoverOff ()
		{
			if(activateOnHoverOff != null)
			{
				activateOnHoverOff.Activate(null);
			}
		}
	}
}
