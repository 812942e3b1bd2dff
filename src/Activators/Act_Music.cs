/*
 * Plays music and sets the music volume, then completes. With onlyVolumeNotMusic at forceTrue only
 * the volume is set. At forceFalse only the music is played. Any other value does both.
 */
using UnityEngine;

namespace Activators {
	public class Act_Music : Activator {

		public GameSounds.GameSound music;
		public ForceBoolean onlyVolumeNotMusic;
		public float volume = 1f;

		protected override void OnActivate(int activationIndex){

			if(onlyVolumeNotMusic != ForceBoolean.forceTrue){
				GameSounds.MusicManager.PlayMusic (music);
			}

			if(onlyVolumeNotMusic != ForceBoolean.forceFalse){
				GameSounds.MusicManager.music.desiredVolume = volume;
			}

			Complete ();

		}

		protected override void OnComplete(){
			
		}
		
		protected override void OnCancel(){
			
		}

	}
}
