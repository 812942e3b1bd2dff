// Stand-in for the DataLinks game-services link (sign-in, leaderboards, achievements): sign-in state only, no network.
using System;
using UnityEngine;

namespace DataLinks
{
	/// <summary>
	/// Entry point of the service link. Signing in succeeds whenever internetActive is on.
	/// </summary>
	public static class DataLink
	{
		/// <summary>
		/// Whether the device is online; true unless the host turns it off.
		/// </summary>
		public static bool internetActive = true;

		/// <summary>
		/// Shows the scores the leaderboards have received.
		/// </summary>
		public static readonly DataLinkLeaderboards leaderboards = new DataLinkLeaderboards();

		private static bool signedIn;

		/// <summary>
		/// Signs in when online (once; later calls keep the sign-in) and calls back either way,
		/// so the caller checks IsInitialized or a submit result to learn the outcome.
		/// </summary>
		public static void Initialize(Action callback)
		{
			if (!signedIn && internetActive)
			{
				signedIn = true;
				Debug.Log("DataLink: signed in.");
			}
			else if (!signedIn)
			{
				Debug.Log("DataLink: sign-in failed, no internet.");
			}

			if (callback != null)
				callback();
		}

		public static bool IsInitialized()
		{
			return signedIn;
		}

		/// <summary>
		/// For the host and tests: signs out and forgets which leaderboards were shown scores.
		/// </summary>
		public static void Reset()
		{
			signedIn = false;
			leaderboards.Clear();
		}
	}
}
