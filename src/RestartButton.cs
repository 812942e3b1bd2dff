/*
 * On release, unless paused, saves the playthrough and starts NewGame with a random number from 1
 * to 19999.
 */
using UnityEngine;
using Buttons2D;

public class RestartButton : Button2DResponse {

	public override void OnLeftClickUp ()
	{
		base.OnLeftClickUp ();
		if (!PatienceBehaviour.Instance.gamePaused) {
			PatienceBehaviour.Instance.SavePlaythrough (false);
			StartCoroutine (PatienceBehaviour.Instance.NewGame (Random.Range (1, 20000)));
		}
	}
}
