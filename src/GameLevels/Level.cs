using System;
using System.Collections.Generic;

namespace GameLevels
{
	/// <summary>
	/// A level: the scene it is played in, whether it is unlocked and completed, how often it was
	/// started, and the attempts that ended.
	/// </summary>
	[Serializable]
	public class Level
	{
		public string sceneName;

		public bool unlocked;
		public bool completed;

		/// <summary>
		/// Times a play of this level began.
		/// </summary>
		public int played;

		public List<LevelPlaythrough> playthroughs = new List<LevelPlaythrough>();

		public void CompleteLevel()
		{
			completed = true;
		}

		/// <summary>
		/// Only unlocked levels can be played.
		/// </summary>
		public bool IsPlayable()
		{
			return unlocked;
		}

		/// <summary>
		/// The playthrough with the best score, won or not; the first one on a tie. Null when there
		/// is none.
		/// </summary>
		public LevelPlaythrough HighscorePlaythrough()
		{
			LevelPlaythrough best = null;

			foreach(LevelPlaythrough playthrough in playthroughs)
			{
				if(best == null || playthrough.score > best.score)
				{
					best = playthrough;
				}
			}

			return best;
		}
	}
}
