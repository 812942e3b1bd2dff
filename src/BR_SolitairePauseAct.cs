/*
 * Button that runs its activation, pausing the game first when pause is set, or unpausing after
 * the activation when it is not.
 */
using UnityEngine;

public class BR_SolitairePauseAct : Buttons2D.Button2DR_Activator {
	public bool pause;
	public bool onlyInProgress;
	public Activators.Activation activateIfMobile;
	
	public override void OnLeftClickUp() {
		if(onlyInProgress == true) {
			if(GameStuff.BaseGame.baseGame.status != GameStatus.inProgress) {
				return;
			}
		}
		
		// On mobile, an assigned activateIfMobile replaces the whole pause path.
		if(GameUtility.GetPlatform() == PlatformType.Mobile) {
			if(activateIfMobile.activator != null) {
				activateIfMobile.Activate(null);
				return;
			}
		}
		
		if(pause == false) {
			base.OnLeftClickUp();
		}
		else {
			// With pause set and the game already paused, the click does nothing.
			if(GameStuff.BaseGame.baseGame.paused == false) {
				GameStuff.BaseGame.baseGame.PauseGame();
				base.OnLeftClickUp();
			}
		}
	}
	
	protected override void OnActivationComplete(Activators.Activator activator) {
		if(pause == false) {
			GameStuff.BaseGame.baseGame.UnpauseGame();
		}
		
		base.OnActivationComplete(activator);
	}
}
