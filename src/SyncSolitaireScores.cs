/*
 * Button that submits improved solitaire bests. Start locks it when there is nothing new to
 * submit, and on mobile also while the internet is down. On mobile, Update then rechecks
 * connectivity every checkInternetTime seconds until a submission succeeds. A click locks all
 * button input and initializes the data link. The data link's callback then submits the scores,
 * opens the leaderboards on mobile, unlocks input and shows the result popup.
 */
using UnityEngine;
using Buttons2D;
using DataLinks;

public class SyncSolitaireScores : Button2DResponse
{
	protected float checkInternetTimer;
	public float checkInternetTime = 3;

	public SubmitResponseMessage responseMessage;

	protected bool submitted;

	void Start ()
	{
		if (SolitaireStats.stats.HasImprovedScores())
		{
			// only lock it as no internet if on mobile...
			if (GameUtility.GetPlatform () == PlatformType.Mobile)
			{
				if (!DataLink.internetActive) button.locked = true;
				checkInternetTimer = checkInternetTime;
			}
		}
		else
		{
			// can't submit if you haven't NEW scores
			button.locked = true;
		}
	}

	void Update ()
	{
		// The timer is started only on mobile with improved scores, so on other platforms this
		// block never runs.
		if (checkInternetTimer > 0 && !submitted && GameUtility.GetPlatform () == PlatformType.Mobile)
		{
			checkInternetTimer -= Time.deltaTime;
			if (checkInternetTimer <= 0)
			{
				button.locked = !DataLink.internetActive;
				checkInternetTimer = checkInternetTime;
			}
		}
	}

	public override void OnLeftClickUp ()
	{
		Button2DManager.LockInput ();
		DataLink.Initialize (OnAuthenticateReady);
	}

	protected void OnAuthenticateReady ()
	{
		// After a successful submission the button stays locked; if nothing improved, it remains
		// usable for another try.
		if (SolitaireStats.stats.SubmitBestScores())
		{
			button.locked = true;
			submitted = true;
		}

		OnSubmit ();
		responseMessage.ShowPopup ();
	}

	protected void OnSubmit ()
	{
		// show leaderboard
		if (GameUtility.GetPlatform () == PlatformType.Mobile)
		{
			DataLink.leaderboards.ShowLeaderboards ();
		}

		// Releases the lock taken in OnLeftClickUp.
		Button2DManager.UnlockInput ();
	}
}
