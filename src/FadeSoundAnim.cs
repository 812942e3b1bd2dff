/*
 * Once started, raises the adjustor's volume linearly from 0 to fadeVolume over fadeTime seconds.
 */
using UnityEngine;

public class FadeSoundAnim : MonoBehaviour {
	public GameSounds.GameSoundAdjustor adjustor;
	public float fadeVolume, fadeTime;
	protected bool fadeUp;
	protected float fadeTimer;
	
	public void StartFadingUp() {
		fadeUp = true;
	}
	
	void Update() {
		if(fadeUp == true && fadeTimer < fadeTime) {
			fadeTimer += Time.deltaTime;
			// Clamping makes the fade end exactly on fadeVolume; halfway through fadeTime the
			// volume is half.
			if(fadeTimer > fadeTime) {
				fadeTimer = fadeTime;
			}
			
			adjustor.originalVol = Mathf.Lerp(0f, fadeVolume, fadeTimer/fadeTime);
			adjustor.VolumeChanged();
		}
	}
}
