/*
 * Records a choice or runs one that was recorded earlier. A non-negative index is stored and the
 * activator completes at once. A negative index runs the stored entry of choices, and this
 * activator completes when that entry reports done.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Activators {
	public class Act_ActChoice : Activator {

		/// <summary>
		/// Shared by every instance with useStatic set, so one object can store a choice and
		/// another can run it.
		/// </summary>
		public static int staticChoice;
		public List<Activation> choices;
		public bool useStatic;
		public int choice;

		protected override void OnActivate(int activationIndex){

			if (activationIndex >= 0) {
				if(useStatic){
					staticChoice = activationIndex;
				}else{
					choice = activationIndex;
				}
				Complete ();
			} else {
				if(useStatic){
					if(staticChoice >= 0 && staticChoice < choices.Count){
						choices [staticChoice].Activate (ActivationDone);
					}
				}else{
					if(choice >= 0 && choice < choices.Count){
						choices [choice].Activate (ActivationDone);
					}
				}
			}

		}

		protected void ActivationDone(Activator done){
			Complete ();
		}

		protected override void OnComplete(){
			
		}
		
		protected override void OnCancel(){
			
		}

	}
}
