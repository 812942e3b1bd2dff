/*
 * Clears the game's paused flag before running its activation; once that completes, it runs
 * activateAfter before the base completion.
 */
using UnityEngine;

public class BR_SolitaireURL : Buttons2D.Button2DR_Activator {
	public Activators.Activation activateAfter;
	
	public override void OnLeftClickUp() {
		CardGame.CardBaseGame.baseCardGame.paused = false;
		base.OnLeftClickUp();
	}
	
	protected override void OnActivationComplete(Activators.Activator activator) {
		activateAfter.Activate(null);
		base.OnActivationComplete(activator);
	}
}
