/*
 * Base for activators. Activate stores a callback, sets activating and calls OnActivate.
 * Subclasses finish through Complete, or outside code stops them with Cancel. Each of these runs
 * the callback once and clears activating, then calls OnComplete or OnCancel, and does nothing if
 * no activation is running.
 */
using UnityEngine;

namespace Activators {
	public abstract class Activator : MonoBehaviour {

		public bool activateOnStart;
		public bool cancelOnInterrupt;
		protected ActivationCompleted completeCallback;
		protected bool activating;

		protected abstract void OnActivate(int activationIndex);

		void Start(){
			ActivatorStart ();
		}

		/// <summary>
		/// Subclasses that declare their own Start must call this for activateOnStart to work.
		/// </summary>
		protected void ActivatorStart(){
			if (activateOnStart) {
				Activate (-1);
			}
		}

		public void Activate(int activationIndex = -1){
			Activate (activationIndex, null);
		}

		public void Activate(ActivationCompleted completeCallback){
			Activate (-1, completeCallback);
		}

		public void Activate(int activationIndex, ActivationCompleted completeCallback){

			// Re-activating while busy either cancels the running activation or runs its old
			// callback without calling OnComplete.
			if (activating) {
				if (cancelOnInterrupt) {
					Cancel ();
				} else {
					if (this.completeCallback != null) {
						this.completeCallback (this);
					}
				}
			}

			this.completeCallback = completeCallback;
			activating = true;

			OnActivate (activationIndex);
		}

		protected void Complete(){

			if (activating) {
				ActivationDone ();
				OnComplete ();
			}
		}

		public void Cancel(){

			if (activating) {
				ActivationDone ();
				OnCancel ();
			}
		}

		/// <summary>
		/// The callback is cleared after it runs so it fires only once; activating is cleared after
		/// the callback returns.
		/// </summary>
		protected void ActivationDone(){

			if (completeCallback != null) {
				completeCallback (this);
				completeCallback = null;
			}

			activating = false;
		}

		protected virtual void OnComplete(){} //run when activation completes
		protected virtual void OnCancel(){} //run when activation is canceled

	}

}
