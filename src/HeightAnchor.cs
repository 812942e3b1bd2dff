/*
 * Holds the object at the lower of its starting height and the anchor's height. It rechecks after
 * each frame's updates and realigns only when screen size or camera size changes.
 */
using UnityEngine;

public class HeightAnchor : MonoBehaviour {
	public Transform anchor;
	public Camera alignCam;
	
	protected int screenWidth;
	protected int screenHeight;
	protected float cameraSize;
	
	protected Vector3 originalPos;
	
	void Start() {
		if(alignCam == null) {
			alignCam = Camera.main;
		}
		
		originalPos = transform.position;
		
		Align();
	}
	
	void LateUpdate() {
		CheckAlign();
	}
	
	public void Align() {
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		cameraSize = alignCam.orthographicSize;
		
		Vector3 aligned = transform.position;
		// Min lets the object drop to the anchor but never rise above where it started.
		aligned.y = Mathf.Min(anchor.position.y, originalPos.y);
		transform.position = aligned;
	}
	
	protected void CheckAlign() {
		if(Screen.width != screenWidth || Screen.height != screenHeight
			|| alignCam.orthographicSize != cameraSize) {
			Align();
		}
	}
}
