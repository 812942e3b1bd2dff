/*
 * Counts delay down and starts one scene transition to loadScene when it reaches zero.
 */
using UnityEngine;

public class DelayedSceneSwitch : MonoBehaviour {
	public string loadScene;
	
	public float delay;
	
	void Update() {
		if(delay > 0f) {
			delay -= Time.deltaTime;
			if(delay <= 0) {
				SceneTransitioner.transition.StartTransition(loadScene);
			}
		}
	}
}
