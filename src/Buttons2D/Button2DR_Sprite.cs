/*
 * ButtonSprites groups the sprites for one look of a button, and Button2DR_Sprite draws the chosen
 * group on up to four renderers, redrawing on each lock, hover and click event. RefreshVisuals
 * first puts the base sprite on the base renderer and hides the overlay renderers, then shows at
 * most one state, in the order locked, clicked, hovered. That state's sprite goes on its own
 * renderer when one is assigned, or otherwise replaces the base sprite. The sprites property swaps
 * groups, with null meaning defaultSprites.
 */
using UnityEngine;

namespace Buttons2D{
	[System.Serializable]
	public class ButtonSprites
	{
		public Sprite baseSprite;
		public Sprite hoverSprite;
		public Sprite clickedSprite;
		public Sprite lockedSprite;
	}
		
	public class Button2DR_Sprite : Button2DResponse {
		public SpriteRenderer baseRenderer;
		public SpriteRenderer hoverRenderer;
		public SpriteRenderer clickRenderer;
		public SpriteRenderer lockedRenderer;
		
		public ButtonSprites defaultSprites;
		protected ButtonSprites useSprites;
		
		public ButtonSprites sprites
		{
			get
			{
				return useSprites;
			}
			set
			{	
				// Assigning the current group does nothing; any other value, with null falling
				// back to defaultSprites, is stored and redrawn at once.
				if(value != useSprites)
				{
					if(value != null)
					{
						useSprites = value;
					}
					else
					{
						useSprites = defaultSprites;
					}
					RefreshVisuals();
				}
			}
		}
		
		protected override void ButtonResponseAwake ()
		{
			base.ButtonResponseAwake ();
			
			// Keeps a group already set through the sprites property before this Awake ran.
			if(useSprites == null)
			{
				useSprites = defaultSprites;
			}
			
			if(hoverRenderer != null)
			{
				hoverRenderer.enabled = false;
			}
			if(lockedRenderer != null)
			{
				lockedRenderer.enabled = false;
			}
			
			RefreshVisuals();
		}
		
		public void RefreshVisuals()
		{
			// May run before this response's own Awake, such as from another response's Awake, so
			// the button and the sprites are looked up here if needed.
			if(button == null)
			{
				button = gameObject.GetComponent<Button2D>();
			}
			if(useSprites == null)
			{
				useSprites = defaultSprites;
			}
			
			if(baseRenderer != null)
			{
				baseRenderer.sprite = useSprites.baseSprite;
			}
			if(hoverRenderer != null)
			{
				hoverRenderer.enabled = false;
			}
			if(clickRenderer != null)
			{
				clickRenderer.enabled = false;
			}
			if(lockedRenderer != null)
			{
				lockedRenderer.enabled = false;
			}
			
			// Example: a locked button under the pointer shows only the locked look, since the
			// clicked and hover branches are skipped.
			if(button.locked)
			{
				// The locked renderer is shown even when the group has no locked sprite, so it
				// keeps whatever sprite it last had.
				if(lockedRenderer != null)
				{
					lockedRenderer.enabled = true;
				}
				if(useSprites.lockedSprite != null)
				{
					if(lockedRenderer != null)
					{
						lockedRenderer.sprite = useSprites.lockedSprite;
					}
					else if(baseRenderer != null)
					{
						baseRenderer.sprite = useSprites.lockedSprite;
					}
				}
			}
			else if(button.clicked)
			{
				if(clickRenderer != null)
				{
					clickRenderer.enabled = true;
				}
				if(useSprites.clickedSprite != null)
				{
					if(clickRenderer != null)
					{
						clickRenderer.sprite = useSprites.clickedSprite;
					}
					else if(baseRenderer != null)
					{
						baseRenderer.sprite = useSprites.clickedSprite;
					}
				}
			}
			else if(button.hoverOver)
			{
				if(hoverRenderer != null)
				{
					hoverRenderer.enabled = true;
				}
				if(useSprites.hoverSprite != null)
				{
					if(hoverRenderer != null)
					{
						hoverRenderer.sprite = useSprites.hoverSprite;
					}
					else if(baseRenderer != null)
					{
						baseRenderer.sprite = useSprites.hoverSprite;
					}
				}
			}
		}
		
		public override void OnLock ()
		{
			RefreshVisuals();
		}
		public override void OnUnlock ()
		{
			RefreshVisuals();
		}
		
		public override void OnHover ()
		{
			RefreshVisuals();
		}
		public override void OnHoverOff ()
		{
			RefreshVisuals();
		}
		
		public override void OnLeftClick ()
		{
			RefreshVisuals();
		}
		
		public override void OnLeftClickUp ()
		{
			RefreshVisuals();
		}
		
		public override void OnRightClick ()
		{
			RefreshVisuals();
		}
		
		public override void OnRightClickUp ()
		{
			RefreshVisuals();
		}
	}
}
