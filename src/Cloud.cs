/*
 * Drifts a cloud along x at a random speed scaled by distMult, with a random uniform scale, and
 * destroys it once endPoint lies right of destroyPoint.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {
	public Transform endPoint;
	public float minScale, maxScale;
	public float minSpeed, maxSpeed;
	protected float useSpeed;
	public Transform destroyPoint;
	public float distMult = 1f;
	
	//slight randomization
	public int alternateOrder;
	public float alternateChance;
	
	protected Transform myTransform;
	
	void Start() {
		myTransform = transform;
		myTransform.localScale = Vector3.one * Random.Range(minScale, maxScale);
		
		useSpeed = Random.Range(minSpeed, maxSpeed) * distMult;
		
		float rnd = Random.Range(0f,1f);
		// With alternateChance 0.3, about three in ten clouds move their first found
		// SpriteRenderer to sortingOrder alternateOrder.
		if(rnd < alternateChance) {
			SpriteRenderer rend = gameObject.GetComponentInChildren<SpriteRenderer>();
			rend.sortingOrder = alternateOrder;
		}
	}
	
	void Update() {
		Vector3 move = myTransform.position;
		move.x += useSpeed * Time.deltaTime;
		myTransform.position = move;
		
		if(endPoint.position.x > destroyPoint.position.x) {
			Destroy(gameObject);
		}
	}
}
