/*
 * Carries one playthrough across several gameplay scenes, adding each scene's score and game time
 * to the run and tracking the best score and the furthest levelIndex. StartPlaythrough resets the
 * run, marks it active and loads the scene; ContinuePlaythrough only loads it. Victory banks the
 * scene and advances levelIndex, while defeat banks it and ends the run. EndPlaythrough copies
 * score and time into lastScore and lastTime before zeroing them. With savePlaythrough set, run
 * state and bests are kept in PlayerPrefs under persistanceKey and read back in Awake.
 */
using UnityEngine;
using GameLevels;

namespace GameStuff
{
	public class GameMode_ScoreRun: BaseMetaGameMode 
	{
		protected bool _playthroughActive = false;
		public bool playthroughActive
		{
			get
			{
				return _playthroughActive;
			}
		}

		[HideInInspector]
		public int levelIndex;
		protected int score;

		protected float totalGameTime;

		protected int highIndex; 
		protected int highScore;

		protected int lastScore;
		protected float lastTime;

		public string gameplayScene;

		protected bool loadedSave = false; 
		public bool keepPlaythroughActive; 
		public bool savePlaythrough;
		public string persistanceKey;

		public bool playthroughIsGameMode;

		#region init
		void Awake()
		{
			ScoreRunAwake();
		}

		protected virtual void ScoreRunAwake()
		{
			if(savePlaythrough && !loadedSave)
			{
				LoadCurrentPlaythrough();
				
				loadedSave = true;
			}
		}

		/// <summary>
		/// running is set before StartGameMode because OnStartGameMode skips its own start or
		/// continue while running is true. The playthrough is then started only by the explicit
		/// call below.
		/// </summary>
		public void BeginStartNewGame()
		{
			running = true;

			if(BaseMetaGame.metaGame.currentGameMode != this)
				BaseMetaGame.metaGame.StartGameMode(this);
			
			StartPlaythrough();
		}

		public void BeginContinueGame()
		{
			running = true;

			if(BaseMetaGame.metaGame.currentGameMode != this)
				BaseMetaGame.metaGame.StartGameMode(this);

			ContinuePlaythrough();
		}
		#endregion
		
		#region overrides
		protected override void OnStartGameMode ()
		{
			// The run starts on its own only when it is the game mode itself and no Begin call set
			// running. An active saved run resumes instead of restarting.
			if(playthroughIsGameMode && !running)
			{
				if(!_playthroughActive)
					StartPlaythrough();
				else
					ContinuePlaythrough();
			}
		}
		
		public override int GetMetaProgressIndex ()
		{
			return levelIndex;
		}

		public override int GetMetaProgressHighIndex ()
		{
			return highIndex;
		}
		
		public override int GetGameScore ()
		{
			// Adds the banked total of finished scenes to the base value. Example: 300 banked plus
			// a base value of 40 gives 340.
			return score + base.GetGameScore ();
		}
		
		public override int GetHighScore ()
		{
			return highScore;
		}

		public override float GetGameTime ()
		{
			return totalGameTime + base.GetGameTime();
		}

		public virtual int GetLastPlayScore ()
		{
			return lastScore;
		}

		public virtual float GetLastPlayTime ()
		{
			return lastTime;
		}
		
		public override void SetupGameplay ()
		{
			BaseGame.baseGame.defeatOnQuit = !keepPlaythroughActive;
		}
		
		public override void StartedGameplay ()
		{
		}
		
		public override void VictoryGameplay ()
		{
			// Banks the scene's score and time before levelIndex moves on. Example: levelIndex
			// goes from 2 to 3; if highIndex was 2, it becomes 3 and OnHighIndexIncreased runs.
			SyncMetaToGame(true);

			levelIndex++;
			
			if(levelIndex > highIndex)
			{
				highIndex = levelIndex;

				OnHighIndexIncreased();
			}
		}
		
		public override void DefeatedGameplay ()
		{
			SyncMetaToGame(true);

			EndPlaythrough();
		}
		
		public override void RestartedGameplay ()
		{
			// ResetPlaythrough ends any active run first, recording lastScore, and then zeroes the
			// counters. The scene reloads only when the game didn't restart internally.
			ResetPlaythrough();
			
			_playthroughActive = true;
			
			if(!BaseGame.baseGame.internalRestart)
				LoadGameplayScene(true);
		}
		
		public override void QuitGameplay ()
		{
			// A kept run banks nothing, since SyncMetaToGame(false) adds no score, but it is saved
			// so it can be continued. Otherwise the run ends and lastScore and lastTime are set.
			if(_playthroughActive)
			{
				if(keepPlaythroughActive)
				{
					SyncMetaToGame(false);

					if(savePlaythrough)
						SaveCurrentPlaythrough();
				}
				else
				    EndPlaythrough();
			}

			if(playthroughIsGameMode)
				ExitGameMode();
			else
				Application.LoadLevel(startingModeScene);
		}
		
		public override void NextGameplay ()
		{
			if(savePlaythrough)
				SaveCurrentPlaythrough();

			Application.LoadLevel(startingModeScene);
		}
		#endregion

		#region play managment
		protected virtual void StartPlaythrough()
		{
			ResetPlaythrough();
			
			_playthroughActive = true;
			
			LoadGameplayScene(false);
		}
		
		protected void ResetPlaythrough()
		{   
			if(_playthroughActive)
				EndPlaythrough();

			levelIndex = 0;
			score = 0;
			totalGameTime = 0;
		}
		
		protected virtual void ContinuePlaythrough()
		{
			LoadGameplayScene(false);
		}
		
		protected virtual bool LoadGameplayScene(bool force)
		{
			// gameplayScene is preferred, with startingModeScene as the fallback. Without force,
			// an already loaded scene isn't reloaded and false is returned. False is also returned
			// when both names are empty.
			if(gameplayScene != string.Empty)
			{
				if(force || Application.loadedLevelName != gameplayScene)
				{
					Application.LoadLevel(gameplayScene);
					
					return true;
				}
			}
			else if(startingModeScene != string.Empty)
			{
				if(force || Application.loadedLevelName != startingModeScene)
				{
					Application.LoadLevel(startingModeScene);

					return true;
				}
			}

			return false;
		}

		public virtual void EndPlaythrough ()
		{
			if(_playthroughActive)
			{
				// These are recorded before zeroing. Only an active run updates them, so a second
				// call keeps the first result.
				lastScore = score;
				lastTime = totalGameTime;

				_playthroughActive = false;
				
				levelIndex = 0;
				score = 0;
				totalGameTime = 0;

				if(savePlaythrough)
					SaveCurrentPlaythrough();
			}
		}
		#endregion

		#region save/load playthrough
		protected virtual void LoadCurrentPlaythrough()
		{
			// The best values are read whenever stored. The "Li" key marks that a run was saved;
			// without it, every run field keeps its current value.
			highIndex = PlayerPrefs.GetInt(persistanceKey + "Hi", highIndex);
			highScore = PlayerPrefs.GetInt(persistanceKey + "Hs", highScore);
			
			if(PlayerPrefs.HasKey(persistanceKey + "Li"))
			{
				levelIndex = PlayerPrefs.GetInt(persistanceKey + "Li", 0);
				
				score = PlayerPrefs.GetInt(persistanceKey + "Sc", 0);
				
				totalGameTime = PlayerPrefs.GetFloat(persistanceKey + "Gt", 0);
				
				_playthroughActive = (PlayerPrefs.GetInt(persistanceKey + "Pa", 0) == 1);
			}
		}

		protected virtual void SaveCurrentPlaythrough()
		{
			// Run values are stored only for an active, kept run. The best values and the active
			// flag are always written, so an ended run saves its bests and Pa as 0 while its old
			// run values stay stored.
			if(keepPlaythroughActive && _playthroughActive)
			{
				PlayerPrefs.SetInt(persistanceKey + "Li", levelIndex);
				
				PlayerPrefs.SetInt(persistanceKey + "Sc", score);
				
				PlayerPrefs.SetFloat(persistanceKey + "Gt", totalGameTime);
			}
			
			PlayerPrefs.SetInt(persistanceKey + "Hi", highIndex);
			PlayerPrefs.SetInt(persistanceKey + "Hs", highScore);
			
			PlayerPrefs.SetInt(persistanceKey + "Pa", (_playthroughActive) ? 1 : 0);
			
			PlayerPrefs.Save ();
		}
		#endregion

		#region score methods
		/// <summary>
		/// Only a level end banks BaseGame's score and game time; with false nothing changes.
		/// Example: score 300, scene score 50 and highScore 320 become score 350 and highScore 350.
		/// </summary>
		protected virtual void SyncMetaToGame(bool levelEnd)
		{
			if(levelEnd)
			{
				score += BaseGame.baseGame.score;
				totalGameTime += BaseGame.baseGame.gameTime;
				
				if(score > highScore)
				{
					highScore = score;
					OnHighscoreIncreased();
				}
			}
		}
		#endregion

		#region virtuals
		protected virtual void OnHighscoreIncreased()
		{
		}

		protected virtual void OnHighIndexIncreased()
		{
		}
		#endregion
	}
}
