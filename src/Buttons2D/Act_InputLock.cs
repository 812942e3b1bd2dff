/*
 * Locks Button2D input and runs a nested activation. When that activation reports done, it unlocks
 * input and completes. Cancelling this activator cancels the nested one.
 */
using UnityEngine;
using Activators;

namespace Buttons2D {
	public class Act_InputLock : Activator {

		public Activation activate;

		#region implemented abstract members of Activator
		protected override void OnActivate (int activationIndex)
		{
			Button2DManager.LockInput ();
			activate.Activate (OnActivationComplete);
		}

		protected void OnActivationComplete(Activator activator){
			
			Button2DManager.UnlockInput ();
			Complete ();
			
		}

		protected override void OnComplete ()
		{
			
		}

		protected override void OnCancel ()
		{
			activate.activator.Cancel ();
		}
		#endregion


	}
}
