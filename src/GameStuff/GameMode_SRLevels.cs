/*
 * A score run where each step is the LevelManager level at levelIndex. The base class keeps the
 * score, time and levelIndex, and this class passes gameplay events on to the level manager.
 * LoadGameplayScene unlocks the level at levelIndex and starts it when it is playable. When it
 * can't, NextGameplay and QuitGameplay call CompleteGameFromLevel, which flags completion, ends
 * the run and then exits the mode or loads the starting scene.
 */
using UnityEngine;

using GameLevels;

namespace GameStuff
{
	public class GameMode_SRLevels: GameMode_ScoreRun
	{
		public bool keepLevelManager = true;
		
		protected override void OnExitGameMode ()
		{
			if(!keepLevelManager)
				MonoBehaviour.Destroy(LevelManager.manager.gameObject);
		}

		public override void SetupGameplay ()
		{
			base.SetupGameplay();

			LevelManager.manager.InitLevel();
		}
		
		public override void VictoryGameplay ()
		{
			// The base victory banks the score and advances levelIndex before the level itself is
			// completed.
			base.VictoryGameplay();

			LevelManager.manager.CompleteCurrentLevel();
		}
		
		public override void DefeatedGameplay ()
		{
			base.DefeatedGameplay();
			
			LevelManager.manager.FailCurrentLevel();
		}
		
		public override void QuitGameplay ()
		{
			// After a victory, levelIndex already points past the won level, so this tests the
			// level that would come next.
			Level level = LevelManager.manager.GetLevel(levelIndex);

			if(level != null && level.IsPlayable())
				base.QuitGameplay ();
			else
				CompleteGameFromLevel();
		}
		
		public override void NextGameplay ()
		{
			if(savePlaythrough)
				SaveCurrentPlaythrough();

			if(!LoadGameplayScene(true))
				CompleteGameFromLevel();
		}

		protected virtual void CompleteGameFromLevel()
		{
			announceGameCompletion = true;
			
			EndPlaythrough();
			
			if(playthroughIsGameMode)
				ExitGameMode();
			else
				Application.LoadLevel(startingModeScene);
		}
		
		protected override bool LoadGameplayScene (bool force)
		{
			Level level = LevelManager.manager.GetLevel(levelIndex);

			if(level != null)
			{ 
				level.unlocked = true;

				if(level.IsPlayable())
				{
					LevelManager.manager.StartLevel(level);
					return true;
				}
			}

			return false;
		}
	}
}
