/*
 * Steps a renderer through a list of sprites, forward on index 1 and back on -1, wrapping at both
 * ends. On mobile it uses spritesMobile and also activates only the object in
 * enableOnIndexMobileOnly that matches the current index. On other platforms all of those objects
 * are off.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Activators {
	public class Act_SpriteStep : Activator {
		
		public SpriteRenderer targetRenderer;
		public List<Sprite> sprites;
		public List<Sprite> spritesMobile;
		protected int currentIndex;
		public GameObject[] enableOnIndexMobileOnly;
		
		/// <summary>
		/// This Start replaces the base one, so it calls ActivatorStart itself. An activateOnStart
		/// activation passes -1, which steps back once to the last sprite.
		/// </summary>
		void Start(){

			targetRenderer.sprite = sprites [0];
			if(GameUtility.GetPlatform() == PlatformType.Mobile){
				targetRenderer.sprite = spritesMobile[0];
				for(int a=0;a<enableOnIndexMobileOnly.Length;a++){
					if(enableOnIndexMobileOnly[a] != null){
						enableOnIndexMobileOnly [a].SetActive (a == 0);
					}
				}
			}else{
				for(int a=0;a<enableOnIndexMobileOnly.Length;a++){
					if(enableOnIndexMobileOnly[a] != null){
						enableOnIndexMobileOnly [a].SetActive (false);
					}
				}
			}

			ActivatorStart ();
		}

		protected override void OnActivate(int activationIndex){

			List<Sprite> targetSprites = sprites;
			if(GameUtility.GetPlatform() == PlatformType.Mobile){
				targetSprites = spritesMobile;
			}

			// With 3 sprites, index 1 from position 2 wraps to 0, and -1 from 0 wraps to 2. Any
			// other index keeps the sprite but still refreshes the mobile objects.
			if(activationIndex == 1){
				currentIndex++;
				if(currentIndex == targetSprites.Count){
					currentIndex = 0;
				}
				targetRenderer.sprite = targetSprites [currentIndex];
			}else if(activationIndex == -1){
				currentIndex--;
				if(currentIndex < 0){
					currentIndex = targetSprites.Count - 1;
				}
				targetRenderer.sprite = targetSprites [currentIndex];
			}
			
			if(GameUtility.GetPlatform() == PlatformType.Mobile){
				for(int a=0;a<enableOnIndexMobileOnly.Length;a++){
					if(enableOnIndexMobileOnly[a] != null){
						enableOnIndexMobileOnly [a].SetActive (a == currentIndex);
					}
				}
			}
			
			Complete ();
			
		}
		
	}
}
