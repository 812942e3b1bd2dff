using UnityEngine;
using Buttons2D;

public class AutoFillButton : Button2DResponse
{
	public override void OnLeftClickUp ()
	{
		// Runs as a coroutine because the foundation check waits between moves. Ignored while the
		// game is paused.
		if (!PatienceBehaviour.Instance.gamePaused)
			StartCoroutine(PatienceBehaviour.Instance.CheckForFoundationMoves());
	}
}
