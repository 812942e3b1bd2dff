/*
 * Keeps one persistent manager that each frame turns mouse or touch input into hover, press and
 * release calls on registered Button2D objects. AddButton and RemoveButton only queue changes,
 * which Update merges into the static buttons list before dispatch, so a callback that registers a
 * button does not alter the list being walked. Unless input is locked, only active buttons whose
 * collider holds the pointer, as seen through any checked camera, and that share the highest
 * collisionDepth get hover and press calls.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Buttons2D
{
	public class Button2DManager : MonoBehaviour {
		/// <summary>
		/// Set by the first manager to wake; LockInput and UnlockInput go through it, so calling
		/// them before any manager has woken throws.
		/// </summary>
		public static Button2DManager manager;
		
		/// <summary>
		/// Static and created lazily by Awake or AddButton, so buttons can register before a
		/// manager exists and stay registered across scene loads.
		/// </summary>
		public static List<Button2D> buttons;
		protected static List<Button2D> addButtons;
		protected static List<Button2D> removeButtons;
		
		public bool lockInput = false;
		public float buttonClickTimeOut = 0.0f;
		public List<Vector2> mousePos;
		protected List<Button2D> checkButtons;
		
		protected List<Camera> checkCameras;
		
		void Awake()
		{
			if(manager == null)
			{
				manager = this;
				DontDestroyOnLoad(gameObject);
				mousePos = new List<Vector2>();
				if(buttons == null)
				{
					buttons = new List<Button2D>();
				}
				if(addButtons == null)
				{
					addButtons = new List<Button2D>();
				}
				if(removeButtons == null)
				{
					removeButtons = new List<Button2D>();
				}
				ReinitCheckCameras();
			}
			else
			{
				Destroy(gameObject);
			}
		}
		
		public static void AddButton(Button2D button)
		{
			if(addButtons == null)
			{
				addButtons = new List<Button2D>();
			}
			if(buttons == null)
			{
				buttons = new List<Button2D>();
			}
			// A button already registered or already queued is not queued twice.
			if(!addButtons.Contains(button) && !buttons.Contains(button))
			{
				addButtons.Add(button);
			}
		}
		
		public static void RemoveButton(Button2D button)
		{
			if(removeButtons == null)
			{
				removeButtons = new List<Button2D>();
			}
			if(buttons == null)
			{
				buttons = new List<Button2D>();
			}
			if(!removeButtons.Contains(button))
			{
				removeButtons.Add(button);
			}
		}
		
		public static void LockInput()
		{
			manager.lockInput = true;
		}
		
		public static void UnlockInput()
		{
			manager.lockInput = false;
		}
		
		void OnLevelWasLoaded(int level)
		{
			ReinitCheckCameras();
		}
		
		protected void ReinitCheckCameras()
		{
			checkCameras = new List<Camera>();
			// Only cameras present now are checked; one added later is ignored until the next
			// level load, and a destroyed one is skipped by the null checks.
			Camera[] ccs = FindObjectsOfType<Camera>();
			for(int i =0; i < ccs.Length; i++)
			{
				checkCameras.Add(ccs[i]);
			}
		}
		
		void Update()
		{
			UpdateButtonInput();
		}
		
		protected void UpdateButtonInput()
		{
			AddRemoveButtons();
			
			if(!lockInput)
			{
				// Platforms other than PC and Mobile get no button input.
				PlatformType pType = GameUtility.GetPlatform();
				switch(pType)
				{
				case PlatformType.PC:
					PCInput();
					break;
				case PlatformType.Mobile:
					TouchInput();
					break;
				}
			}
		}
	
		protected void PCInput()
		{
			mousePos = new List<Vector2>();
			for(int i = 0; i < checkCameras.Count; i++)
			{
				if(checkCameras[i] != null)
				{
					mousePos.Add(checkCameras[i].ScreenToWorldPoint(Input.mousePosition));
				}
			}
			
			checkButtons = new List<Button2D>();
			// Example: buttons of depth 2, 5, 5 and 3 all under the pointer. Depth 2 starts the
			// list, the first 5 replaces it, the second 5 is appended and 3 fails the depth check,
			// leaving both depth-5 buttons.
			int checkDepth = int.MinValue;
			for(int i = 0; i < buttons.Count; i ++)
			{
				Button2D button = buttons[i];
				
				if(button.buttonCollider != null && button.gameObject.activeSelf && button.collisionDepth >= checkDepth)
				{
					for(int j = 0; j < mousePos.Count; j ++)
					{
						if(button.buttonCollider.OverlapPoint(mousePos[j]))
						{
							if(button.collisionDepth > checkDepth)
							{
								checkButtons = new List<Button2D>();
								checkDepth = button.collisionDepth;
							}
							checkButtons.Add(button);
							// Stop at the first camera point that hits, so a button is listed once
							// however many cameras see it.
							break;
						}
					}
				}
				
				// Releases go to every registered button, hit or not and active or not, so a
				// button pressed and then released elsewhere still gets its up call.
				if(Input.GetMouseButtonUp(0))
				{
					button.LeftClickedUp();
				}
				if(Input.GetMouseButtonUp(1))
				{
					button.RightClickedUp();
				}
			}
			
			for(int i = 0; i < checkButtons.Count; i++)
			{
				Button2D button = checkButtons[i];
				button.HoverOver();
				if(Input.GetMouseButtonDown(0))
				{
					button.LeftClickedDown();
				}
				if(Input.GetMouseButtonDown(1))
				{
					button.RightClickedDown();
				}
			}
		}
	
		protected void TouchInput()
		{
			foreach(Touch touch in Input.touches)
			{
				List<Vector2> mousePos = new List<Vector2>();
				for(int i = 0; i < checkCameras.Count; i++)
				{
					if(checkCameras[i] != null)
					{
						mousePos.Add(checkCameras[i].ScreenToWorldPoint(touch.position));
					}
				}
				
				checkButtons = new List<Button2D>();
				int checkDepth = int.MinValue;
				for(int i = 0; i < buttons.Count; i ++)
				{
					Button2D button = buttons[i];
					
					if(button.buttonCollider != null && button.gameObject.activeSelf && button.collisionDepth >= checkDepth)
					{
						for(int j = 0; j < mousePos.Count; j ++)
						{
							if(button.buttonCollider.OverlapPoint(mousePos[j]))
							{
								if(button.collisionDepth > checkDepth)
								{
									checkButtons = new List<Button2D>();
									checkDepth = button.collisionDepth;
								}
								checkButtons.Add(button);
								break;
							}
						}
					}
				}
				
				for(int i = 0; i < checkButtons.Count; i++)
				{
					Button2D button = checkButtons[i];
					button.HoverTouchOver(touch);
					
					// Only the Began and Ended phases produce down and up calls, and unlike mouse
					// releases these reach only buttons under this touch; UpdateTouch runs for
					// every phase.
					if(touch.phase == TouchPhase.Began)
					{
						button.TouchDown(touch);
					}
					else if(touch.phase == TouchPhase.Ended)
					{
						button.TouchUp(touch);
					}
					button.UpdateTouch(touch);
				}
			}
		}
		
		protected void AddRemoveButtons()
		{
			if(addButtons.Count > 0)
			{
				foreach(Button2D button in addButtons)
				{
					buttons.Add(button);
				}
				addButtons = new List<Button2D>();
			}
			
			if(removeButtons.Count > 0)
			{
				foreach(Button2D button in removeButtons)
				{
					buttons.Remove(button);
				}
				removeButtons = new List<Button2D>();
			}
		}
	}
}
