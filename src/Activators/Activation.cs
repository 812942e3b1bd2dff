/*
 * Serializable pair of an activator and an index; Activate forwards both, with an optional
 * callback, and does nothing if no activator is set.
 */
using UnityEngine;

namespace Activators {
	[System.Serializable]
	public class Activation {

		public Activator activator;
		public int activationIndex;

		public void Activate(ActivationCompleted onComplete = null){

			if(activator != null){
				activator.Activate(activationIndex, onComplete);
			}
		}

	}

}
