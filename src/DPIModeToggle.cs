/*
 * Switches to a compact layout once at start, on mobile screens narrower than minScreenInchWidth
 * or always with debugForce. It enables the resolution component, moves listed transforms onto
 * their targets, applies tighter card stacking offsets and height limits, and hides listed
 * objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class DPIModeToggle : MonoBehaviour {
	public AutoResolution enableResolution;
	public List<TransferTransform> transfers;
	//for stacking sizes
	public List<CardGame.CardSpot> stackSizeSpots;
	public Vector3 faceUpOffset, faceDownOffset;
	
	public Vector2 maxHeight;
	
	public List<GameObject> disableThese;
	
	public float minScreenInchWidth;
	public bool debugForce;
	
	void Start() {
		if(GameUtility.GetPlatform() == PlatformType.Mobile) {
			float dpi = Screen.dpi;
			// Width in inches: 1280 pixels at 320 dpi gives 4, so the compact layout applies when
			// minScreenInchWidth is above 4.
			float width = Screen.width / dpi;
			
			if(width < minScreenInchWidth) {
				MobileDPImode();
			}
		}
		
		if(debugForce) {
			MobileDPImode();
		}
	}
	
	protected void MobileDPImode() {
		enableResolution.enabled = true;
		
		for(int i = 0; i < transfers.Count; i++) {
			transfers[i].moveThis.position = transfers[i].toHere.position;
			if(transfers[i].changeScale) {
				transfers[i].moveThis.localScale = transfers[i].toHere.localScale;
			}
			if(transfers[i].changeParent) {
				// Reparenting comes after the position copy, and the parent setter keeps world
				// position, so the object stays on its target.
				transfers[i].moveThis.parent = transfers[i].toHere;
			}
		}
		
		for(int i = 0; i < stackSizeSpots.Count; i++) {
			stackSizeSpots[i].stackingFaceUpOffset = faceUpOffset;
			stackSizeSpots[i].stackingFaceDownOffset = faceDownOffset;
			
			stackSizeSpots[i].maxHeight = maxHeight;
		}
		
		for(int i = 0; i < disableThese.Count; i++) {
			disableThese[i].SetActive(false);
		}
	}
	
	[System.Serializable]
	public class TransferTransform {
		public Transform moveThis;
		public Transform toHere;
		public bool changeScale;
		public bool changeParent;
	}
}
