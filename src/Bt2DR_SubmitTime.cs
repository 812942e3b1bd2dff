/*
 * Submits the card game's play time to a leaderboard. On mobile it checks internet status every
 * checkInternetTime seconds and keeps the button locked while offline, until a submit succeeds.
 */
using UnityEngine;

public class Bt2DR_SubmitTime : Buttons2D.Button2DResponse {
	public DataLinks.DataLinkLB leaderboard;
	
	public float checkInternetTime = 3f;
	protected float checkInternetTimer;
	
	protected bool submitted;
	
	void Start() {
		if(GameUtility.GetPlatform() == PlatformType.Mobile) {
			if(DataLinks.DataLink.internetActive == false) {
				button.locked = true;
			}
			checkInternetTimer = checkInternetTime;
		}
	}
	
	void Update() {
		// checkInternetTimer stays zero off mobile, so no polling happens there.
		if(checkInternetTimer > 0f && submitted == false &&
		GameUtility.GetPlatform() == PlatformType.Mobile) {
			checkInternetTimer -= Time.deltaTime;
			if(checkInternetTimer <= 0f) {
				button.locked = !DataLinks.DataLink.internetActive;
				checkInternetTimer = checkInternetTime;
			}
		}
	}
	
	public override void OnLeftClickUp() {
		// Input stays locked until OnSubmit runs, or until a failed submit unlocks it.
		Buttons2D.Button2DManager.LockInput();
		DataLinks.DataLink.Initialize(OnAuthenticateReady);
	}
	
	protected void OnAuthenticateReady() {
		// A true return means the submit started. Locking the button and setting submitted blocks
		// repeat submits and stops the polling, which would otherwise unlock the button again.
		if(leaderboard.SubmitScore(CardGame.CardBaseGame.baseCardGame.gameTime, OnSubmit)) {
			button.locked = true;
			submitted = true;
		}
		else
			Buttons2D.Button2DManager.UnlockInput();
	}
	
	protected void OnSubmit() {
		if(GameUtility.GetPlatform() == PlatformType.Mobile) {
			DataLinks.DataLink.leaderboards.ShowLeaderboard(leaderboard);
		}
		
		Buttons2D.Button2DManager.UnlockInput();
	}
}
