/*
 * On mobile, quits the application when the Escape (back) key is pressed.
 */
using UnityEngine;

public class MobileESC : MonoBehaviour {
	void Update() {
		if(GameUtility.GetPlatform() == PlatformType.Mobile &&
		Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}
}
