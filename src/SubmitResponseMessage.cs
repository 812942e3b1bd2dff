/*
 * Replays a scores popup animation and shows a success or fail sprite based on whether the data
 * link is initialized.
 */
using UnityEngine;
using DataLinks;

public class SubmitResponseMessage : MonoBehaviour
{
	public Animator popupAnimation;
	public SpriteRenderer messageRenderer;

	public Sprite successSprite;
	public Sprite failSprite;

	public void ShowPopup ()
	{
		// Turning the object off and on again restarts the popup even if it is already visible.
		popupAnimation.gameObject.SetActive (false);
		popupAnimation.gameObject.SetActive (true);

		popupAnimation.Play ("ScoresPopup");

		if (messageRenderer != null)
		{
			messageRenderer.sprite = (DataLink.IsInitialized()) ? successSprite : failSprite;
		}
	}
}
