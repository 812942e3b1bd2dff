using UnityEngine;

/// <summary>
/// Tells the player auto-complete has become available (see BR_SolitaireAutoComplete).
/// </summary>
public class AutoCompleteNotification : MonoBehaviour
{
	/// <summary>
	/// Shows the popup, e.g. an animation or a sound; left unset, nothing shows.
	/// </summary>
	public Activators.Activation popupActivation;

	public void ShowPopup()
	{
		if (popupActivation != null)
			popupActivation.Activate();
	}
}
