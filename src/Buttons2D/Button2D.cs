/*
 * A 2D button that adds itself to Button2DManager in Awake and removes itself in OnDestroy. Its
 * public methods take hover, touch, mouse and key input, update the hover, touch and click state,
 * and forward events to each registered Button2DResponse. Hover lasts only while hover calls keep
 * coming. Presses can expire after the manager's buttonClickTimeOut. A locked or inactive button
 * ignores most input.
 */
using UnityEngine;
using System.Collections.Generic;
using Activators;

namespace Buttons2D {
	public class Button2D : MonoBehaviour {

		/// <summary>
		/// Filled in Awake from the first Collider2D found on this object or its children.
		/// </summary>
		[HideInInspector]
		public Collider2D buttonCollider;
		public bool stopOnHoverOff = true;
		public bool useClickTimeOut = true;
		public int collisionDepth;
		protected Touch currentTouch;
		protected bool touchDown;
		protected List<Button2DResponse> responses;
		public bool lockedButton;
		/// <summary>
		/// Hover countdown: 2 after a hover call, lowered by Update; above 0 means hovered.
		/// </summary>
		protected int hoveringOver;
		protected bool clickedDown;
		protected float buttonClickTimeOut;

		public Touch touch{
			get{ return currentTouch; }
		}

		public bool isTouchedDown{
			get{ return touchDown; }
		}

		public bool locked{
			get{ 
				return lockedButton; 
			}
			set{
				if(value){
					LockButton ();
				}else{
					UnlockButton ();
				}
			}
		}

		public bool hoverOver{
			get{ return hoveringOver > 0; }
		}

		public bool clicked{
			get{ return clickedDown; }
		}

		protected bool inputPrevented{
			get{
				return (!gameObject.activeSelf || locked);
			}
		}

		void Awake () {
			ButtonAwake ();
		}
		
		protected void ButtonAwake(){
			
			buttonCollider = gameObject.GetComponentInChildren<Collider2D>();
			Button2DManager.AddButton(this);
			
			if(responses == null){
				responses = new List<Button2DResponse>();
			}
			
		}

		void OnDestroy () {
			ButtonDestroy ();
		}
		
		protected void ButtonDestroy(){
			Button2DManager.RemoveButton(this);
		}

		void Update () {
			ButtonUpdate ();
		}
		
		protected void ButtonUpdate(){
			
			// While the manager locks input, hover countdown and click timeout are frozen.
			if (Button2DManager.manager.lockInput) {
				return;
			}

			// A hover call sets 2, the next Update drops it to 1 and the one after to 0. Hover
			// therefore ends after two Updates with no hover call between them.
			if (hoveringOver > 0) {
				hoveringOver--;
				if (hoveringOver <= 0) {
					// Dropping the press here means a later LeftClickedUp finds clickedDown false
					// and sends nothing.
					if(stopOnHoverOff){
						clickedDown = false;
						touchDown = false;
					}
					OnHoverOff ();
				}
			}
			// With a timeout of 0.5, a press not released within 0.5 seconds is dropped and its
			// release sends nothing. While useClickTimeOut is off the timer is never set, so it
			// stays at 0.
			if (clickedDown && buttonClickTimeOut > 0f) {
				buttonClickTimeOut -= Time.deltaTime;
				if(buttonClickTimeOut <= 0f){
					touchDown = false;
					clickedDown = false;
				}
			}
		}
		
		public void AddResponse(Button2DResponse response){
			
			if(responses == null){
				responses = new List<Button2DResponse>();
			}
			
			// Duplicates are ignored, so a response gets each event once.
			if(!responses.Contains(response)){
				responses.Add (response);
			}
			
		}
		
		public void RemoveResponse(Button2DResponse response){
			
			if(responses.Contains(response)){
				responses.Remove (response);
			}
			
		}

		public void LockButton(){
			// OnLock and OnUnlock go out only when the lock state actually changes.
			if(!lockedButton){
				lockedButton = true;
				OnLock ();
			}
		}

		public void UnlockButton(){
			if(lockedButton){
				lockedButton = false;
				OnUnlock ();
			}
		}

		public void HoverOver(){
			
			if(inputPrevented){
				return;
			}
			
			// OnHover is sent only when hover starts, not on each refresh.
			bool wasEmpty = hoveringOver <= 0;
			
			hoveringOver = 2;

			if(wasEmpty){
				OnHover ();
			}
			
		}

		public void HoverTouchOver(Touch t){
			
			if(inputPrevented){
				return;
			}
			
			// While a finger holds the button, hover from other fingers is ignored.
			if(touchDown && t.fingerId != currentTouch.fingerId){
				return;
			}
			
			bool wasEmpty = hoveringOver <= 0;
			
			hoveringOver = 2;
			
			if(wasEmpty){
				OnHover ();
			}
			
		}

		public void TouchDown(Touch t){
			
			if(inputPrevented){
				return;
			}
			
			// Only the first finger is captured; later touches are ignored until it lifts.
			if(!touchDown){
				currentTouch = t;
				touchDown = true;
				clickedDown = true;
				if(useClickTimeOut){
					buttonClickTimeOut = Button2DManager.manager.buttonClickTimeOut;
				}
				OnLeftClick ();
			}
			
		}

		public void UpdateTouch(Touch t){
			
			// Not gated by lock or active state, and updates only the captured finger.
			if(currentTouch.fingerId == t.fingerId){
				currentTouch = t;
			}
			
		}

		public void TouchUp(Touch t){
			
			if(inputPrevented){
				return;
			}
			
			if(touchDown && t.fingerId == currentTouch.fingerId){
				touchDown = false;
				clickedDown = false;
				// Zeroing hover here skips the countdown, so no OnHoverOff follows a touch
				// release.
				hoveringOver = 0;
				OnLeftClickUp ();
			}
			
		}
		
		public void LeftClickedDown(){
			
			if(inputPrevented){
				return;
			}
			
			// There is no check for an existing press, so each mouse-down sends OnLeftClick again.
			if(useClickTimeOut){
				buttonClickTimeOut = Button2DManager.manager.buttonClickTimeOut;
			}
			clickedDown = true;
			OnLeftClick ();
			
		}
		
		public void LeftClickedUp(){
			
			if(inputPrevented){
				return;
			}
			
			if(clickedDown){
				clickedDown = false;
				OnLeftClickUp ();
			}
			
		}
		
		public void RightClickedDown(){
			
			if(inputPrevented){
				return;
			}
			
			if(useClickTimeOut){
				buttonClickTimeOut = Button2DManager.manager.buttonClickTimeOut;
			}
			// Left and right share clickedDown, so a right press can be ended by LeftClickedUp,
			// which sends OnLeftClickUp.
			clickedDown = true;
			OnRightClick ();
			
		}
		
		public void RightClickedUp(){
			
			if(inputPrevented){
				return;
			}
			
			if(clickedDown){
				clickedDown = false;
				OnRightClickUp ();
			}
			
		}

		public void OnKeyTrigger(){
			// Checks the lock but not the active state, and sends only OnLeftClickUp without
			// touching click state.
			if(!locked){
				OnLeftClickUp ();
			}
		}

		protected void OnLock(){
			
			if(responses == null){
				return;
			}
			
			for(int a=0;a<responses.Count;a++){
				
				Button2DResponse response = responses[a];
				// Null entries are skipped, including destroyed responses, which Unity compares
				// equal to null.
				if(response != null){
					response.OnLock ();
				}
				
			}
			
		}
		
		protected void OnUnlock(){
			
			if(responses == null){
				return;
			}
			
			for(int a=0;a<responses.Count;a++){
				
				Button2DResponse response = responses[a];
				if(response != null){
					response.OnUnlock ();
				}
				
			}
			
		}
		
		protected void OnHover(){
			
			if(responses == null){
				return;
			}
			
			for(int a=0;a<responses.Count;a++){
				
				Button2DResponse response = responses[a];
				if(response != null){
					response.OnHover ();
				}
				
			}
			
		}
		
		protected void OnHoverOff(){
			
			if(responses == null){
				return;
			}
			
			for(int a=0;a<responses.Count;a++){
				
				Button2DResponse response = responses[a];
				if(response != null){
					response.OnHoverOff ();
				}
				
			}
			
		}
		
		protected void OnLeftClick(){
			
			if(responses == null){
				return;
			}
			
			for(int a=0;a<responses.Count;a++){
				
				Button2DResponse response = responses[a];
				if(response != null){
					response.OnLeftClick ();
				}
				
			}
			
		}
		
		protected void OnLeftClickUp(){
			
			if(responses == null){
				return;
			}
			
			for(int a=0;a<responses.Count;a++){
				
				Button2DResponse response = responses[a];
				if(response != null){
					response.OnLeftClickUp ();
				}
				
			}
			
		}
		
		protected void OnRightClick(){
			
			if(responses == null){
				return;
			}
			
			for(int a=0;a<responses.Count;a++){
				
				Button2DResponse response = responses[a];
				if(response != null){
					response.OnRightClick ();
				}
				
			}
			
		}
		
		protected void OnRightClickUp(){
			
			if(responses == null){
				return;
			}
			
			for(int a=0;a<responses.Count;a++){
				
				Button2DResponse response = responses[a];
				if(response != null){
					response.OnRightClickUp ();
				}
				
			}
			
		}
		
	}
}
