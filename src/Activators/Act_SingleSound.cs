/*
 * Plays its sound at the object's position on each activation; OnActivate does not call Complete.
 */
using UnityEngine;

namespace Activators {
	public class Act_SingleSound : Activator {
		
		public GameSounds.GameSound sound;
		
		protected override void OnActivate(int activationIndex){
			
			sound.Play (transform.position);
			
		}
		
		
		protected override void OnComplete(){
			
		}
		
		protected override void OnCancel(){
			
		}
		
	}
}
