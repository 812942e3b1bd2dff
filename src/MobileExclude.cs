/*
 * On mobile, or anywhere with forceTest, deactivates excludeFromMobile, activates
 * includeFromMobile and runs onMobile; elsewhere it only runs onWeb.
 */
using UnityEngine;
using System.Collections.Generic;

public class MobileExclude : MonoBehaviour {
	public List<GameObject> excludeFromMobile;
	public List<GameObject> includeFromMobile;
	public Activators.Activation onWeb, onMobile;
	
	public bool forceTest;
	
	void Start() {
		if(GameUtility.GetPlatform() == PlatformType.Mobile || forceTest) {
			for(int i = 0; i < excludeFromMobile.Count; i++) {
				excludeFromMobile[i].SetActive(false);
			}
			for(int i = 0; i < includeFromMobile.Count; i++) {
				includeFromMobile[i].SetActive(true);
			}
			onMobile.Activate(null);
		}
		else {
			onWeb.Activate(null);
		}
	}
}
