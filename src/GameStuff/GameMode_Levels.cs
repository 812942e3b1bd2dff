/*
 * Routes each gameplay event of a level-based mode to the shared LevelManager: setup initialises
 * the level, victory and defeat complete or fail it, and a restart is reported to it. Progress is
 * the current level's number. The high score is the best stored playthrough's score, or 0 when
 * there is none. Finishing every level sets announceGameCompletion for GameCompletionUI to read.
 */
using System;
using UnityEngine;

using GameLevels;

namespace GameStuff
{
	public class GameMode_Levels: BaseMetaGameMode
	{
		public bool keepLevelManager = true;

		protected override void OnExitGameMode ()
		{
			if(!keepLevelManager)
				MonoBehaviour.Destroy(LevelManager.manager.gameObject);
		}

		public override int GetMetaProgressIndex ()
		{
			return LevelManager.manager.GetLevelNum(LevelManager.manager.currentLevel);
		}

		public override int GetHighScore ()
		{
			LevelPlaythrough playthrough = LevelManager.manager.currentLevel.HighscorePlaythrough ();
			
			if (playthrough != null)
				return playthrough.score;
			else
				return 0;
		}

		public override void SetupGameplay ()
		{
			LevelManager.manager.InitLevel();
		}

		public override void StartedGameplay ()
		{
		}
		
		public override void VictoryGameplay ()
		{
			LevelManager manager = LevelManager.manager;

			// This is checked before CompleteCurrentLevel, so only a first completion counts.
			// Example: with 5 levels and 4 already completed, this win finishes the set.
			if(!manager.currentLevel.completed)
			{
				int count = manager.GetCompletedCount();

				if(count == manager.levelProxies.Count-1)
					announceGameCompletion = true;
			}

			manager.CompleteCurrentLevel();
		}
		
		public override void DefeatedGameplay ()
		{
			LevelManager.manager.FailCurrentLevel();
		}
		
		public override void RestartedGameplay ()
		{
			LevelManager.manager.CurrentLevelRestarted();
		}

		public override void QuitGameplay ()
		{
			Application.LoadLevel(startingModeScene);
		}
		
		public override void NextGameplay ()
		{
			LevelManager manager = LevelManager.manager;
			
			Level level = manager.GetNextLevel();
			
			if(level != null && level.IsPlayable())
				manager.StartLevel(level);
			else
			{
				// A next level that exists but isn't playable just returns to the starting scene
				// without flagging completion.
				if(level == null && manager.GetCompletedCount() == manager.levelProxies.Count)
					announceGameCompletion = true;

				Application.LoadLevel(startingModeScene);
			}
		}
	}
}
