/*
 * Animates a card with a hop along local y and a wobble in z rotation. Each is a sine wave whose
 * frequency is randomized within its range, with a random start phase so cards don't move in step.
 */
using UnityEngine;

public class HoppingCard : MonoBehaviour {
	protected Vector3 startPos;
	protected Vector3 startEuler;
	
	public float angleStrength;
	public float minAngleFrequency, maxAngleFrequency;
	protected float angleFrequency;
	protected float angleProgress;
	
	public float hopHeight;
	public float minHopFrequency, maxHopFrequency;
	protected float hopFrequency;
	protected float hopProgress;
	
	void Start() {
		startPos = transform.localPosition;
		startEuler = transform.eulerAngles;
		
		angleProgress = Random.Range(0f, Mathf.PI*2f);
		hopProgress = Random.Range(0f, Mathf.PI*2f);
		
		angleFrequency = Random.Range(minAngleFrequency, maxAngleFrequency);
		hopFrequency = Random.Range(minHopFrequency, maxHopFrequency);
	}
	
	void Update() {
		hopProgress += hopFrequency * Time.deltaTime;
		float hopOffset = Mathf.Sin(hopProgress);
		// Negative halves of the sine are cut to zero, so the card rests at startPos for half of
		// each cycle and hops up to hopHeight for the other half.
		if(hopOffset < 0f) {
			hopOffset = 0f;
		}
		
		Vector3 newLocalPos = startPos;
		newLocalPos.y += hopOffset * hopHeight;
		
		transform.localPosition = newLocalPos;
		
		angleProgress += angleFrequency * Time.deltaTime;
		float angOffset = Mathf.Sin(angleProgress);
		
		Vector3 newEulers = startEuler;
		newEulers.z += angOffset * angleStrength;
		
		transform.eulerAngles = newEulers;
		
	}
}
