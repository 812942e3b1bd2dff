/*
 * Toggles pause through two activations. Pausing sets gamePaused and hides the cards at once.
 * Unpausing shows the cards first but clears gamePaused only when the unpause activation calls
 * back. `pausing` ignores clicks until the running activation's callback clears it.
 */
using UnityEngine;
using Buttons2D;
using Activators;

public class PauseButton : Button2DResponse
{
	public Activation onPause;
	public Activation onUnpause;
	
	protected bool pausing;

	public override void OnLeftClickUp ()
	{
		if (!pausing && !PatienceBehaviour.Instance.hasWon)
		{
			if(PatienceBehaviour.Instance.gamePaused)
			{	
				onUnpause.Activate(UnpauseDone);			
				PatienceBehaviour.Instance.hideCards = false;
			}
			else
			{
				PatienceBehaviour.Instance.gamePaused = true;
				PatienceBehaviour.Instance.hideCards = true;
				onPause.Activate(PauseDone);			
			}
			
			pausing = true;
		}
	}
	
	protected void UnpauseDone(Activator activator)
	{
		PatienceBehaviour.Instance.gamePaused = false;
		pausing = false;
	}
	
	protected void PauseDone(Activator activator)
	{
		pausing = false;
	}
}
