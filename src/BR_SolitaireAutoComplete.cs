/*
 * Keeps the auto-complete button locked until, after some move, the card game says it can
 * auto-complete. It then unlocks the button and blinks toggleRenderer every toggleTime seconds,
 * and a click runs the auto-complete. Victory, defeat or a later move that rules it out relock the
 * button, and locking hides the blinking sprite.
 */
using UnityEngine;

public class BR_SolitaireAutoComplete : Buttons2D.Button2DResponse {
	public SpriteRenderer toggleRenderer;
	public float toggleTime;
	protected float toggleTimer;
	protected bool toggleSwitch;
	public AutoCompleteNotification notification;
	
	void Start() {
		button.locked = true;
		toggleTimer = toggleTime;
		toggleSwitch = false;
		toggleRenderer.enabled = false;
		
		CardGame.CardBaseGame.baseCardGame.onMovesChange += OnMove;
		CardGame.CardBaseGame.baseCardGame.onVictoryDelegate += LockThisButton;
		CardGame.CardBaseGame.baseCardGame.onDefeatDelegate += LockThisButton;
	}
	
	protected void LockThisButton() {
		button.locked = true;
	}
	
	protected void OnMove() {
		if(CardGame.CardBaseGame.baseCardGame.status == GameStatus.inProgress) {
			if(CardGame.CardBaseGame.baseCardGame.CanAutoComplete()) {
				// The popup shows only when the button goes from locked to unlocked, not on every
				// move that keeps auto-complete possible.
				if(button.locked) {
					notification.ShowPopup();
				}
				button.locked = false;
			}
			else {
				button.locked = true;
			}
		}
	}
	
	public override void OnLeftClickUp() {
		CardGame.CardBaseGame.baseCardGame.AutoComplete();
	}
	
	void Update() {
		if(button.locked == false) {
			toggleTimer -= Time.deltaTime;
			if(toggleTimer <= 0f) {
				toggleTimer = toggleTime;
				toggleSwitch = !toggleSwitch;
				toggleRenderer.enabled = toggleSwitch;
			}
		}
	}
	
	public override void OnLock() {
		toggleRenderer.enabled = false;
	}
}
