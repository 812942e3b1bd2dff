/*
 * On click, switches the stat screen to this button's mode index.
 */
using UnityEngine;
using Buttons2D;

public class SolitaireStatButton : Button2DResponse {
	public SolitaireStatScreen screen;
	public int mode;
	
	public override void OnLeftClickUp() {
		screen.SetMode(mode);
	}
}
