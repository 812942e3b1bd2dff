/*
 * Copies the activation index into the Animator's "index" integer; the activator completes only
 * when something calls the public AnimationDone.
 */
using UnityEngine;

namespace Activators {
	public class Act_Animation : Activator {

		protected Animator activatorAnimator;

		void Awake(){
			
			activatorAnimator = gameObject.GetComponent<Animator>();
			activatorAnimator.StopPlayback ();
			
		}

		protected override void OnActivate(int activationIndex){
			
			activatorAnimator.SetInteger ("index", activationIndex);
			
		}

		public void AnimationDone(){
			
			Complete ();
			
		}

	}
}
