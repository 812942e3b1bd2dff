using UnityEngine;
using System.Collections.Generic;
using GameStuff;

namespace GameLevels
{
	/// <summary>
	/// Keeps the list of levels and which one is being played, and records how each play ends.
	/// The first instance to wake is the shared one and survives scene loads; later copies destroy
	/// themselves.
	/// </summary>
	public class LevelManager : MonoBehaviour
	{
		protected static LevelManager _manager;

		/// <summary>
		/// The levels in play order.
		/// </summary>
		public List<Level> levelProxies = new List<Level>();

		/// <summary>
		/// The level being played, set by StartLevel; null before any was started.
		/// </summary>
		public Level currentLevel;

		public static LevelManager manager
		{
			get
			{
				return _manager;
			}
		}

		void Awake()
		{
			if(_manager == null)
			{
				_manager = this;

				// Woken inside a level's own scene, that level is the current one.
				if(currentLevel == null)
				{
					foreach(Level level in levelProxies)
					{
						if(level.sceneName == Application.loadedLevelName)
						{
							currentLevel = level;
							break;
						}
					}
				}

				DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
		}

		/// <summary>
		/// The level at index, or null when index is out of range.
		/// </summary>
		public Level GetLevel(int index)
		{
			if(index >= 0 && index < levelProxies.Count)
			{
				return levelProxies[index];
			}

			return null;
		}

		/// <summary>
		/// The zero-based index of level, or -1 when it is not one of levelProxies.
		/// </summary>
		public int GetLevelNum(Level level)
		{
			return levelProxies.IndexOf(level);
		}

		/// <summary>
		/// The level after the current one, or null when the current one is the last (or none is
		/// current).
		/// </summary>
		public Level GetNextLevel()
		{
			int num = GetLevelNum(currentLevel);

			if(num < 0)
			{
				return null;
			}

			return GetLevel(num + 1);
		}

		public int GetCompletedCount()
		{
			int count = 0;

			foreach(Level level in levelProxies)
			{
				if(level.completed)
				{
					count++;
				}
			}

			return count;
		}

		/// <summary>
		/// Makes level the current one and loads its scene.
		/// </summary>
		public void StartLevel(Level level)
		{
			currentLevel = level;

			Application.LoadLevel(level.sceneName);
		}

		/// <summary>
		/// A play of the current level begins.
		/// </summary>
		public void InitLevel()
		{
			currentLevel.played++;
		}

		/// <summary>
		/// The current level was won: its playthrough is recorded with the game's score and time,
		/// the level is completed and the next one unlocked.
		/// </summary>
		public void CompleteCurrentLevel()
		{
			RecordPlaythrough(true);

			currentLevel.CompleteLevel();

			Level next = GetNextLevel();

			if(next != null)
			{
				next.unlocked = true;
			}
		}

		/// <summary>
		/// The current level was lost: its playthrough is recorded as not completed.
		/// </summary>
		public void FailCurrentLevel()
		{
			RecordPlaythrough(false);
		}

		/// <summary>
		/// The attempt ends unfinished, neither won nor lost, so nothing is recorded. When the game
		/// does not set itself up again in place, the level's scene is loaded again.
		/// </summary>
		public void CurrentLevelRestarted()
		{
			if(BaseGame.baseGame == null || !BaseGame.baseGame.internalRestart)
			{
				StartLevel(currentLevel);
			}
		}

		protected void RecordPlaythrough(bool completed)
		{
			int score = 0;
			float time = 0f;

			if(BaseGame.baseGame != null)
			{
				score = BaseGame.baseGame.score;
				time = BaseGame.baseGame.gameTime;
			}

			currentLevel.playthroughs.Add(new LevelPlaythrough(score, time, completed));
		}
	}
}
