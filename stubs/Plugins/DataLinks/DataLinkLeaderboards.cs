// Stand-in for the DataLinks leaderboard screen: prints the recorded scores instead of showing a service UI.
using System.Collections.Generic;
using UnityEngine;

namespace DataLinks
{
	/// <summary>
	/// Reached as DataLink.leaderboards. Keeps every leaderboard that received a score, so
	/// ShowLeaderboards can list them all.
	/// </summary>
	public class DataLinkLeaderboards
	{
		private readonly List<DataLinkLB> used = new List<DataLinkLB>();

		/// <summary>
		/// Prints one leaderboard's submitted scores.
		/// </summary>
		public void ShowLeaderboard(DataLinkLB leaderboard)
		{
			Debug.Log(Describe(leaderboard));
		}

		/// <summary>
		/// Prints the submitted scores of every leaderboard that received one.
		/// </summary>
		public void ShowLeaderboards()
		{
			if (used.Count == 0)
			{
				Debug.Log("Leaderboards: no scores submitted.");
				return;
			}
			for (int i = 0; i < used.Count; i++)
			{
				Debug.Log(Describe(used[i]));
			}
		}

		internal void Register(DataLinkLB leaderboard)
		{
			if (!used.Contains(leaderboard))
				used.Add(leaderboard);
		}

		internal void Clear()
		{
			used.Clear();
		}

		private static string Describe(DataLinkLB leaderboard)
		{
			if (leaderboard.submittedScores.Count == 0)
				return "Leaderboard " + leaderboard.id + ": no scores.";
			return "Leaderboard " + leaderboard.id + ": " + string.Join(", ", leaderboard.submittedScores);
		}
	}
}
