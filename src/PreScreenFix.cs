/*
 * Immediately loads the scene at build index 1.
 */
using UnityEngine;

public class PreScreenFix : MonoBehaviour {
	void Start() {
		Application.LoadLevel(1);
	}
}
