using System;

namespace GameLevels
{
	/// <summary>
	/// One finished attempt at a level: its score, its time in seconds and whether it was won.
	/// </summary>
	[Serializable]
	public class LevelPlaythrough
	{
		public int score;
		public float time;
		public bool completed;

		public LevelPlaythrough(int score, float time, bool completed)
		{
			this.score = score;
			this.time = time;
			this.completed = completed;
		}
	}
}
