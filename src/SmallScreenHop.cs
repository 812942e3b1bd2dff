/*
 * Moves by hop once when height/width is at least 0.65, as with 1024×768.
 */
using UnityEngine;

public class SmallScreenHop : MonoBehaviour {
	public Vector3 hop;
	
	void Start() {
		float screenProp = (float)Screen.height / Screen.width;
		if(screenProp >= 0.65f) {
			transform.position += hop;
		}
	}
}
