/*
 * Keeps this object under the pointer, pushed 1000 units along z.
 */
using UnityEngine;

public class MouseCursorBehavior : MonoBehaviour {

	void Update()
	{
		transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector3(0, 0, 1000);
	}
}
