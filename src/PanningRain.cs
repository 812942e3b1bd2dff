/*
 * Scrolls the rain material's texture offset by panSpeed per second, starting from zero.
 */
using UnityEngine;

public class PanningRain : MonoBehaviour {
	public Vector2 panSpeed;
	
	public Material rainMaterial;
	
	void Start() {
		rainMaterial.mainTextureOffset = Vector2.zero;
		
	}
	
	void Update() {
		rainMaterial.mainTextureOffset += panSpeed * Time.deltaTime;
	}
}
