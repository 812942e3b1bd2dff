/*
 * Base for components that react to the Button2D on their own game object: Awake finds that button
 * and registers with it, OnDestroy unregisters, and each handler is empty so subclasses override
 * only what they use.
 */
using UnityEngine;

namespace Buttons2D{
	public class Button2DResponse : MonoBehaviour {
		protected Button2D button;
		
		public Button2D responseButton
		{
			get
			{
				return button;
			}
		}
		
		void Awake () {
			ButtonResponseAwake();
		}
		
		/// <summary>
		/// Each override shown here calls this first, so button is set before the subclass uses it.
		/// </summary>
		protected virtual void ButtonResponseAwake()
		{
			button = gameObject.GetComponent<Button2D>();
			button.AddResponse(this);
		}
		
		void OnDestroy()
		{
			ButtonResponseDestroy();
		}
		
		protected virtual void ButtonResponseDestroy()
		{
			button.RemoveResponse(this);
		}
		
		public virtual void OnLock()
		{
			
		}
		public virtual void OnUnlock()
		{
			
		}
		public virtual void OnHover()
		{
			
		}
		public virtual void OnHoverOff()
		{
			
		}
		
		public virtual void OnLeftClick()
		{
			
		}
		public virtual void OnLeftClickUp()
		{
			
		}
		public virtual void OnRightClick()
		{
			
		}
		public virtual void OnRightClickUp()
		{
			
		}
	}
}
