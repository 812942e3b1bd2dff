/*
 * Toggles a volume group's muted flag on left-click release and shows offSprites on the sprite
 * response while muted, its default sprites otherwise; Awake matches the look to the group's
 * current state.
 */
using UnityEngine;

namespace Buttons2D{
	public class Button2DR_MuteVolume : Button2DResponse {
		
		public GameSounds.VolumeGroup volumeGroup;
		public Button2DR_Sprite buttonSpriteRenderer;
		public ButtonSprites offSprites;
		
		protected override void ButtonResponseAwake ()
		{
			base.ButtonResponseAwake ();
			if(buttonSpriteRenderer == null)
			{
				buttonSpriteRenderer = gameObject.GetComponent<Button2DR_Sprite>();
			}
			
			if(volumeGroup.muted)
			{
				Mute();
			}else{
				UnMute();
			}
		}
		
		public override void OnLeftClickUp ()
		{
			base.OnLeftClickUp ();
			if(volumeGroup.muted)
			{
				UnMute();
			}
			else
			{
				Mute();
			}
		}
		
		protected void Mute()
		{
			volumeGroup.muted = true;
			// The sprites setter only redraws on a change, so this explicit refresh covers an
			// unchanged group.
			buttonSpriteRenderer.sprites = offSprites;
			buttonSpriteRenderer.RefreshVisuals();
		}
		protected void UnMute()
		{
			volumeGroup.muted = false;
			buttonSpriteRenderer.sprites = buttonSpriteRenderer.defaultSprites;
			buttonSpriteRenderer.RefreshVisuals();
		}
	}
}
