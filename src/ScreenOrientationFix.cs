/*
 * Allows auto-rotation between the two landscape orientations only, blocking both portrait
 * orientations.
 */
using UnityEngine;

public class ScreenOrientationFix : MonoBehaviour {
	void Start() {
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
}
