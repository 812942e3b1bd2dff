// Stand-in for a DataLinks achievement entry: the unlock is recorded and printed, not sent.
using System;
using UnityEngine;

namespace DataLinks
{
	/// <summary>
	/// One achievement, set up inline on the script that unlocks it.
	/// </summary>
	[Serializable]
	public class DataLinkAchv
	{
		/// <summary>
		/// The achievement's id on the service; printed on unlock.
		/// </summary>
		public string id;

		/// <summary>
		/// Set by the first Unlock; later unlocks change nothing.
		/// </summary>
		public bool unlocked;

		public void Unlock()
		{
			if (unlocked)
				return;
			unlocked = true;
			Debug.Log("Achievement " + id + ": unlocked.");
		}
	}
}
