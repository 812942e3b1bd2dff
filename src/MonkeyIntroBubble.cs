/*
 * Pulses x and y scale and swings z rotation along sine waves on the fixed timestep; each effect
 * is off while its strength is zero or below.
 */
using UnityEngine;

public class MonkeyIntroBubble : MonoBehaviour {
	public float scaleFrequency, scaleStrength;
	protected float scaleTime;
	
	public float swingFrequency, swingStrength;
	protected float angleTime;
	
	protected Transform myTransform;
	protected Vector3 originalScale;
	
	void Start() {
		myTransform = transform;
		originalScale = myTransform.localScale;
	}
	
	void FixedUpdate() {
		ScaleUpdate();
		SwingUpdate();
	}
	
	protected void ScaleUpdate() {
		if(scaleStrength > 0f) {
			scaleTime += Time.fixedDeltaTime * scaleFrequency;
			// The +0.5 shifts the pulse so offsets run from -0.5 to 1.5 times scaleStrength,
			// keeping the bubble above its original size for more of each cycle.
			float offset = (Mathf.Sin(scaleTime) + 0.5f) * scaleStrength;
			
			myTransform.localScale = new Vector3(originalScale.x + offset, originalScale.y + offset, originalScale.z);
		}
	}
	
	protected void SwingUpdate() {
		if(swingStrength > 0f) {
			angleTime += Time.fixedDeltaTime * swingFrequency;
			float offset = Mathf.Sin(angleTime) * swingStrength;
			
			myTransform.localEulerAngles = new Vector3(0f,0f,offset);
		}
	}
}
