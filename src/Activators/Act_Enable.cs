/*
 * Index 0 deactivates the object, 1 activates it and 2 flips its active state. Every index then
 * completes at once.
 */
using UnityEngine;

namespace Activators {
	public class Act_Enable : Activator {

		protected override void OnActivate(int activationIndex){

			switch(activationIndex){
				case 0: //disable
					gameObject.SetActive (false);
					break;
				case 1: //enable
					gameObject.SetActive (true);
					break;
				case 2: //toggle
					gameObject.SetActive (!gameObject.activeSelf);
					break;
			}

			Complete ();

		}

		protected override void OnComplete(){
			
		}

		protected override void OnCancel(){
			
		}

	}
}
