/*
 * On mobile only, sets the circle collider's radius to the radius field.
 */
using UnityEngine;

public class MobileColliderExtender : MonoBehaviour {
	public CircleCollider2D adjustCollider;
	public float radius;
	
	void Start() {
		if(GameUtility.GetPlatform() == PlatformType.Mobile) {
			adjustCollider.radius = radius;
		}
	}
}
