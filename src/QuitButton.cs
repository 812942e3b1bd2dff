/*
 * After the base release handling, saves the playthrough, passing false.
 */
using UnityEngine;
using Buttons2D;

public class QuitButton : Button2DResponse {

	public override void OnLeftClickUp ()
	{
		base.OnLeftClickUp ();
		PatienceBehaviour.Instance.SavePlaythrough (false);
	}
}
