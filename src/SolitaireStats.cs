/*
 * Keeps solitaire win and loss counts, plus best times and move counts, for four spans (all time,
 * year, month, day), stored in PlayerPrefs. Awake keeps the first instance as a persistent
 * singleton, loads the values and clears any span whose calendar period has passed.
 * SavePlaythrough records each finished game: it re-checks span expiry, updates the counts and
 * sorted best lists, pushes new all-time bests to the leaderboards through SubmitBestScores, then
 * saves. HasImprovedScores runs the same comparison without submitting anything. SaveToPersistence
 * also stamps today's date, which CheckClearTimedStats compares against on its next call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataLinks;
using GooglePlayGames.BasicApi;

public class SolitaireStats : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; any later copy destroys itself.
	/// </summary>
	public static SolitaireStats stats;

	/// <summary>
	/// Leaderboards that receive the all-time best time and the all-time best move count.
	/// </summary>
	public DataLinkLB timeLeaderboard;
	public DataLinkLB movesLeaderboard;

	[Serializable]
	public class TimeSpanStats
	{
		public int wins;
		public int losses;
		/// <summary>
		/// Sorted ascending, with -1 marking an empty slot; empty slots always sit after the valid
		/// entries, and the list is trimmed to maxBestTrackingCount.
		/// </summary>
		public List<float> bestTime;
		public List<int> bestMoves;

		public TimeSpanStats()
		{
			wins = 0;
			losses = 0;
			bestTime = new List<float>();
			bestMoves = new List<int>();
		}
	}

	public TimeSpanStats time_All;
	public TimeSpanStats time_Year;
	public TimeSpanStats time_Month;
	public TimeSpanStats time_Day;

	/// <summary>
	/// Number of best entries kept per span, and the number of PlayerPrefs slots read and written
	/// for each list.
	/// </summary>
	public int maxBestTrackingCount;

	/// <summary>
	/// Date of the last save; CheckClearTimedStats compares it with today to decide which spans to
	/// reset.
	/// </summary>
	protected int previousYear;
	protected int previousMonth;
	protected int previousDay;
	
	/// <summary>
	/// Last submitted bests. They default to the maximum values, so the first valid recorded score
	/// counts as an improvement.
	/// </summary>
	protected float previousBestTime;
	protected int previousBestMoves;

	/// <summary>
	/// Each flag forces the matching span reset on every check, whatever the date.
	/// </summary>
	public bool debugYearPassed;
	public bool debugMonthPassed;
	public bool debugDayPassed;
	/// <summary>
	/// Wipes every PlayerPrefs key in the app, not just the stats keys.
	/// </summary>
	public bool deleteAll;

	void Awake ()
	{
		// delete the whole thing?
		if (deleteAll) PlayerPrefs.DeleteAll ();

		if (stats == null)
		{
			// Loading must come first, because CheckClearTimedStats compares against the loaded
			// previous date.
			LoadFromPersistence ();
			CheckClearTimedStats ();
			stats = this;
			DontDestroyOnLoad (gameObject);
		}
		else
		{
			// A duplicate from a reloaded scene is removed, so only the original instance records
			// games.
			Destroy (gameObject);
		}
	}

	protected void LoadFromPersistence ()
	{
		previousYear = PlayerPrefs.GetInt ("stat_prev_year", 0);
		previousMonth = PlayerPrefs.GetInt ("stat_prev_month", 0);
		previousDay = PlayerPrefs.GetInt ("stat_prev_day", 0);

		time_All = LoadStatsFromPersistence ("all");
		time_Year = LoadStatsFromPersistence ("year");
		time_Month = LoadStatsFromPersistence ("month");
		time_Day = LoadStatsFromPersistence ("day");

		previousBestTime = PlayerPrefs.GetFloat ("stat_best_time", float.MaxValue);
		previousBestMoves = PlayerPrefs.GetInt ("stat_best_moves", int.MaxValue);
	}

	protected TimeSpanStats LoadStatsFromPersistence (string key)
	{
		TimeSpanStats stats = new TimeSpanStats ();

		stats.wins = PlayerPrefs.GetInt (key + "_wins", 0);
		stats.losses = PlayerPrefs.GetInt (key + "_losses", 0);

		// Reads exactly maxBestTrackingCount slots per list; a missing key yields -1, the empty
		// marker.
		for (int i = 0; i < maxBestTrackingCount; i++)
		{
			stats.bestTime.Add (PlayerPrefs.GetFloat (key + "_bestTime"+i, -1));
			stats.bestMoves.Add (PlayerPrefs.GetInt (key + "_bestMoves"+i, -1));
		}

		return stats;
	}

	protected void CheckClearTimedStats ()
	{
		DateTime date = DateTime.Now;
		bool refreshed = false;

		// Checks run from year down to day, and only the largest passed period applies. For
		// example, with the same year, previous month 3 and now month 4, the month and day spans
		// reset. On first run the stored year is 0, so everything resets.
		if (date.Year > previousYear || debugYearPassed)
		{
			// delete all stats
			time_Year = new TimeSpanStats ();
			time_Month = new TimeSpanStats ();
			time_Day = new TimeSpanStats ();
			refreshed = true;
		}
		else if (date.Month > previousMonth || debugMonthPassed)
		{
			// delete month stats
			time_Month = new TimeSpanStats ();
			time_Day = new TimeSpanStats ();
			refreshed = true;
		}
		else if (date.Day > previousDay || debugDayPassed)
		{
			// delete day stats
			time_Day = new TimeSpanStats ();
			refreshed = true;
		}

		// Saving stamps today as the previous date, so the same reset is not repeated on the next
		// check.
		if (refreshed)
		{
			SaveToPersistence ();
		}
	}

	// returns true if the bestTimes/bestMoves improved, false if not.
	public bool HasImprovedScores ()
	{
		// determine if the scores improved...
		float improvedTime = previousBestTime;
		// Finds the smallest non-negative all-time time that is below the last submitted best; -1
		// slots are skipped.
		for (int i = 0; i < time_All.bestTime.Count; i++)
		{
			if (time_All.bestTime[i] >= 0 && time_All.bestTime[i] < improvedTime)
				improvedTime = time_All.bestTime[i];
		}

		// Returns as soon as time improves, so moves are checked only when time has not improved.
		if (improvedTime < previousBestTime)
		{
			return true;
		}

		// if not, check if the moves improved...
		int improvedMoves = previousBestMoves;
		for (int i = 0; i < time_All.bestMoves.Count; i++)
		{
			if (time_All.bestMoves[i] >= 0 && time_All.bestMoves[i] < improvedMoves)
				improvedMoves = time_All.bestMoves[i];
		}

		if (improvedMoves < previousBestMoves)
		{
			return true;
		}

		return false;
	}

	public bool SubmitBestScores ()
	{
		// returns true if best scores improved
		bool improved = false;

		// Submission happens only when the data link is initialized and the platform is not PC;
		// otherwise this returns false and the stored bests are left unchanged.
		if (DataLink.IsInitialized() && GameUtility.GetPlatform() != PlatformType.PC)
		{
			// check the lowest for improvement...
			float improvedTime = previousBestTime;
			for (int i = 0; i < time_All.bestTime.Count; i++)
			{
				if (time_All.bestTime[i] >= 0 && time_All.bestTime[i] < improvedTime)
					improvedTime = time_All.bestTime[i];
			}

			// if time scores differ from the last time, we should submit them
			if (improvedTime < previousBestTime)
			{
				improved = true;

				// Recording the submitted value here keeps the same time from counting as an
				// improvement again.
				previousBestTime = improvedTime;
				timeLeaderboard.SubmitScore (improvedTime);
				PlayerPrefs.SetFloat ("stat_best_time", improvedTime);
			}

			// if improvement was made, do the switcheroo
			int improvedMoves = previousBestMoves;
			for (int i = 0; i < time_All.bestMoves.Count; i++)
			{
				if (time_All.bestMoves[i] >= 0 && time_All.bestMoves[i] < improvedMoves)
					improvedMoves = time_All.bestMoves[i];
			}

			// if move scores differ, submit them, too..
			if (improvedMoves < previousBestMoves)
			{
				improved = true;

				previousBestMoves = improvedMoves;
				movesLeaderboard.SubmitScore(improvedMoves);
				PlayerPrefs.SetInt ("stat_best_moves", improvedMoves);
			}

			// Flushes the updated best keys to disk.
			PlayerPrefs.Save ();
		}

		return improved;
	}

	public void SavePlaythrough (bool won, float time, int moves)
	{
		// A span that ended while the game ran is cleared before this game counts.
		CheckClearTimedStats ();

		if (won)
		{
			time_All.wins ++;
			time_Year.wins ++;
			time_Month.wins ++;
			time_Day.wins ++;

			time_All = CheckBetterTime (time, time_All);
			time_Year = CheckBetterTime (time, time_Year);
			time_Month = CheckBetterTime (time, time_Month);
			time_Day = CheckBetterTime (time, time_Day);

			time_All = CheckBetterMoves (moves, time_All);
			time_Year = CheckBetterMoves (moves, time_Year);
			time_Month = CheckBetterMoves (moves, time_Month);
			time_Day = CheckBetterMoves (moves, time_Day);

			// The submission result is not used here; the stats below are saved either way.
			SubmitBestScores ();
		}
		else
		{
			time_All.losses ++;
			time_Year.losses ++;
			time_Month.losses ++;
			time_Day.losses ++;
		}

		SaveToPersistence ();
	}

	protected TimeSpanStats CheckBetterTime (float time, TimeSpanStats stats)
	{
		// Inserts before the first larger entry or the first -1 slot. For example, with max 3,
		// [40, 55, -1] and time 50, the list becomes [40, 50, 55, -1] and is trimmed to [40, 50,
		// 55]. A time equal to an existing entry goes after it.
		int i = 0;
		for (; i < stats.bestTime.Count; i++)
		{
			if (time < stats.bestTime[i] || stats.bestTime[i] < 0)
			{
				stats.bestTime.Insert (i, time);
				break;
			}
		}

		// No slot was found, so the time is appended; if that exceeds the cap, the trim below
		// drops it again.
		if (i == stats.bestTime.Count)
		{
			stats.bestTime.Add (time);
		}

		if (stats.bestTime.Count > maxBestTrackingCount)
		{
			// Keeps only the first maxBestTrackingCount entries.
			stats.bestTime = stats.bestTime.GetRange (0, maxBestTrackingCount);
		}

		// Returns the same object, whose list may now be a new trimmed list.
		return stats;
	}

	protected TimeSpanStats CheckBetterMoves (int moves, TimeSpanStats stats)
	{
		// Uses the same ordering, -1 slot and trimming rules as CheckBetterTime, applied to move
		// counts.
		int i = 0;
		for (; i < stats.bestMoves.Count; i++)
		{
			if (moves < stats.bestMoves[i] || stats.bestMoves[i] < 0)
			{
				stats.bestMoves.Insert (i, moves);
				break;
			}
		}

		if (i == stats.bestMoves.Count)
		{
			stats.bestMoves.Add (moves);
		}

		if (stats.bestMoves.Count > maxBestTrackingCount)
		{
			stats.bestMoves = stats.bestMoves.GetRange (0, maxBestTrackingCount);
		}

		return stats;
	}

	protected void SaveToPersistence ()
	{
		// Today's date becomes the reference point for the next expiry check.
		DateTime date = DateTime.Now;
		previousYear = date.Year;
		previousMonth = date.Month;
		previousDay = date.Day;
		PlayerPrefs.SetInt ("stat_prev_year", previousYear);
		PlayerPrefs.SetInt ("stat_prev_month", previousMonth);
		PlayerPrefs.SetInt ("stat_prev_day", previousDay);

		SaveStatsToPersistence ("all", time_All);
		SaveStatsToPersistence ("year", time_Year);
		SaveStatsToPersistence ("month", time_Month);
		SaveStatsToPersistence ("day", time_Day);

		PlayerPrefs.Save ();
	}

	protected void SaveStatsToPersistence (string key, TimeSpanStats stats)
	{
		PlayerPrefs.SetInt (key + "_wins", stats.wins);
		PlayerPrefs.SetInt (key + "_losses", stats.losses);

		// Writes every slot up to the cap, padding with -1, so values left from earlier saves are
		// overwritten.
		for (int i = 0; i < maxBestTrackingCount; i++)
		{
			if (i < stats.bestTime.Count)
				PlayerPrefs.SetFloat (key + "_bestTime"+i, stats.bestTime[i]);
			else
				PlayerPrefs.SetFloat (key + "_bestTime"+i, -1);

			if (i < stats.bestMoves.Count)
				PlayerPrefs.SetInt (key + "_bestMoves"+i, stats.bestMoves[i]);
			else
				PlayerPrefs.SetInt (key + "_bestMoves"+i, -1);
		}
	}
}
