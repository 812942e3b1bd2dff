/*
 * Sets a target renderer's sprite to a preset sprite on request.
 */
using UnityEngine;

public class SpriteChanger : MonoBehaviour
{
	public SpriteRenderer target;
	public Sprite sprite;

	public void ChangeSprite ()
	{
		target.sprite = sprite;
	}
}
