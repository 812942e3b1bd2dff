// Stand-in for a DataLinks leaderboard entry: submitted scores are recorded and printed, not sent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DataLinks
{
	/// <summary>
	/// One leaderboard, set up inline on the script that submits to it.
	/// </summary>
	[Serializable]
	public class DataLinkLB
	{
		/// <summary>
		/// The leaderboard's id on the service; printed with its scores.
		/// </summary>
		public string id;

		/// <summary>
		/// Every score accepted so far, oldest first.
		/// </summary>
		public List<float> submittedScores = new List<float>();

		/// <summary>
		/// Records the score and calls back when signed in (DataLink.Initialize); otherwise
		/// records nothing, does not call back and returns false.
		/// </summary>
		public bool SubmitScore(float score, Action callback = null)
		{
			if (!DataLink.IsInitialized())
			{
				Debug.Log("Leaderboard " + id + ": score " + score + " not submitted, not signed in.");
				return false;
			}

			submittedScores.Add(score);
			DataLink.leaderboards.Register(this);
			Debug.Log("Leaderboard " + id + ": score submitted: " + score);

			if (callback != null)
				callback();
			return true;
		}
	}
}
