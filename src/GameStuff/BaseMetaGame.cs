using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameStuff {
	/// <summary>
	/// Persistent meta game that keeps the chosen game mode across scene loads. The first instance
	/// to wake becomes the shared one.
	/// </summary>
	public class BaseMetaGame : MonoBehaviour {
		protected static BaseMetaGame _metaGame;

		// Array of gamemodes
		[SerializeField]
		protected List<BaseMetaGameMode> gameModes;

		// The current gamemode running, can be null
		protected BaseMetaGameMode activeGameMode;

		// Starting scene for when the player chooses to start the game
		public string mainMenuScene;

		// The scene the player came from during a fail or win
		protected string lastMenuScene;
		// If player should return to lastMenuScene or mainMenuScene
		public bool useLastMenuScene = true;

		/// <summary>
		/// Null until an instance has run Awake, so callers of the static helpers get defaults
		/// instead.
		/// </summary>
		public static BaseMetaGame metaGame { get { return _metaGame; } }
		public BaseMetaGameMode currentGameMode { get { return activeGameMode; } }
		public int gameModeCount { get { if (gameModes != null) { return gameModes.Count; } return 0; } }
		public BaseMetaGameMode GetGameMode(int i) {
			if (i >= 0 && i < gameModes.Count) {
				return gameModes[i];
			}
			return null;
		}

		public static T GetGameModeType<T>() where T : BaseMetaGameMode {
			if (_metaGame != null) {
				return ConvertGameModeType<T>(_metaGame.currentGameMode);
			}
			return null;
		}

		/// <summary>
		/// An out-of-range index, such as -1, falls back to the active mode. The result is null
		/// when that mode is not a T.
		/// </summary>
		public static T GetGameModeType<T>(int i) where T : BaseMetaGameMode {
			if (_metaGame != null) {
				BaseMetaGameMode mode = _metaGame.GetGameMode(i);
				if (mode == null) {
					mode = _metaGame.currentGameMode;
				}

				return ConvertGameModeType<T>(mode);
			}
			return null;
		}

		/// <summary>
		/// Matches T or any subclass of it. A mode of another type gives null rather than a cast
		/// exception.
		/// </summary>
		protected static T ConvertGameModeType<T>(BaseMetaGameMode mode) where T : BaseMetaGameMode {
			if (mode != null) {
				if (mode.GetType() == typeof(T) || mode.GetType().IsSubclassOf(typeof(T))) {
					return (T)mode;
				}
			}
			return null;
		}

		void Awake() {
			MetaGameAwake();
		}
		/// <summary>
		/// Only the first instance keeps running. It records the scene it woke in as the menu to
		/// return to and survives scene loads. Any later copy destroys its own GameObject, so every
		/// scene can hold one.
		/// </summary>
		protected void MetaGameAwake() {
			if (_metaGame == null) {
				_metaGame = this;

				lastMenuScene = Application.loadedLevelName;
				
				DontDestroyOnLoad(gameObject);
			} else {
				// Destroy the object if one already exists
				Destroy(gameObject);
			}
		}

		void Start() {
			MetaGameStart();
		}
		/// <summary>
		/// If the game launched straight into a mode's starting scene, that mode starts at once.
		/// The first matching mode wins.
		/// </summary>
		protected void MetaGameStart() {
			string levelName = Application.loadedLevelName;
			for (int i = 0; i < gameModes.Count; i++) {
				if (gameModes[i].startingModeScene == levelName) {
					StartGameMode(gameModes[i]);
					// Level loaded is a starting game scene, clear last mode
					lastMenuScene = string.Empty;
					break;
				}
			}
		}

		public void AddGameMode(BaseMetaGameMode gameMode) {
			if (gameModes == null) {
				gameModes = new List<BaseMetaGameMode>();
			}
			gameModes.Add(gameMode);
		}

		public void StartGameMode(int i) {
			if (i >= 0 && i < gameModes.Count) {
				StartGameMode(gameModes[i]);
			}
		}

		/// <summary>
		/// The return scene is only recorded when no mode is active. Switching from one mode to
		/// another keeps the original menu scene.
		/// </summary>
		public void StartGameMode(BaseMetaGameMode gameMode) {
			if (activeGameMode == null) {
				// Record the last level before switching
				lastMenuScene = Application.loadedLevelName;
			}
			// Set before calling the mode. The mode's StartGameMode checks whether it is current,
			// and only then does its own start work instead of calling back here.
			activeGameMode = gameMode;
			activeGameMode.StartGameMode();
		}
		
		/// <summary>
		/// Always loads a scene, even when no mode was active.
		/// </summary>
		public void ExitGameMode() {
			if (activeGameMode != null) {
				BaseMetaGameMode wasActiveGameMode = activeGameMode;
				// Cleared before calling the mode. Its ExitGameMode calls back here while it is
				// still current, so clearing first makes it run its exit work once instead of
				// looping.
				activeGameMode = null;
				wasActiveGameMode.ExitGameMode();
			}

			string loadScene = mainMenuScene;
			if (useLastMenuScene && lastMenuScene != string.Empty) {
				loadScene = lastMenuScene;
			}
			
			Application.LoadLevel(loadScene);
		}
		

		/// <summary>
		/// Gets the progress index of the player for the currently active game mode.
		/// </summary>
		/// <returns><c>0</c> if no game mode is running; otherwise the progress (zero based index) of the player in the game mode.</returns>
		public static int GetMetaProgressIndex() {
			// -1 is out of range, so GameModeByIndex returns the active mode.
			return GetMetaProgressIndex(-1);
		}
		/// <summary>
		/// Gets the progress index of the player for the gamemode at <paramref name="index"/>.
		/// </summary>
		/// <returns><c>0</c> if no game mode was found; otherwise the progress (zero based index) of the player in the given game mode.</returns>
		public static int GetMetaProgressIndex(int index) {
			BaseMetaGameMode mode = GameModeByIndex(index);
			if (mode != null) {
				return mode.GetMetaProgressIndex();
			}
			return 0;
		}
		/// <summary>
		/// Gets the progress high index of the player for the currently active game mode.
		/// </summary>
		/// <returns><c>0</c> if no game mode is running; otherwise the progress high (zero based index) of the player in the game mode.</returns>
		public static int GetMetaProgressHighIndex() {
			return GetMetaProgressHighIndex(-1);
		}
		/// <summary>
		/// Gets the progress high index of the player for the gamemode at <paramref name="index"/>.
		/// </summary>
		/// <returns><c>0</c> if no game mode was found; otherwise the progress high (zero based index) of the player in the given game mode.</returns>
		public static int GetMetaProgressHighIndex(int index) {
			BaseMetaGameMode mode = GameModeByIndex(index);
			if (mode != null) {
				return mode.GetMetaProgressHighIndex();
			}
			return 0;
		}


		/// <summary>
		/// Gets the game score of the player for the currently active game mode.
		/// </summary>
		/// <returns>The current game's score (or <c>0</c>) if no game mode is running; otherwise the game score in the game mode.</returns>
		public static int GetGameScore() {
			return GetGameScore(-1);
		}
		/// <summary>
		/// Gets the game score of the player for the gamemode at <paramref name="index"/>.
		/// </summary>
		/// <returns>The current game's score (or <c>0</c>) if no game mode was found; otherwise the game score of the player in the given game mode.</returns>
		public static int GetGameScore(int index) {
			BaseMetaGameMode mode = GameModeByIndex(index);
			if (mode != null) {
				return mode.GetGameScore();
			}
			// With no mode, the score still comes from the running BaseGame, unlike progress and
			// high score, which fall back to 0.
			return BaseGame.baseGame != null ? BaseGame.baseGame.score : 0;
		}
		/// <summary>
		/// Gets the high score of the player for the currently active game mode.
		/// </summary>
		/// <returns><c>0</c> if no game mode is running; otherwise the high score of the player in the game mode.</returns>
		public static int GetHighScore() {
			return GetHighScore(-1);
		}
		/// <summary>
		/// Gets the high score of the player for the gamemode at <paramref name="index"/>.
		/// </summary>
		/// <returns><c>0</c> if no game mode was found; otherwise the high score of the player in the given game mode.</returns>
		public static int GetHighScore(int index) {
			BaseMetaGameMode mode = GameModeByIndex(index);
			if (mode != null) {
				return mode.GetHighScore();
			}
			return 0;
		}
		/// <summary>
		/// Gets the game time of the player for the currently active game mode.
		/// </summary>
		/// <returns>The current game's time (or <c>0f</c>) if no game mode is running; otherwise the game time of the player in the game mode.</returns>
		public static float GetGameTime() {
			return GetGameTime(-1);
		}
		/// <summary>
		/// Gets the game time of the player for the gamemode at <paramref name="index"/>.
		/// </summary>
		/// <returns>The current game's time (or <c>0f</c>) if no game mode was found; otherwise the game time of the player in the given game mode.</returns>
		public static float GetGameTime(int index) {
			BaseMetaGameMode mode = GameModeByIndex(index);
			if (mode != null) {
				return mode.GetGameTime();
			}
			return BaseGame.baseGame != null ? BaseGame.baseGame.gameTime : 0f;
		}
		/// <summary>
		/// Gets the game mode at <paramref name="index"/>, or the active game mode if the index is out of range.
		/// </summary>
		/// <returns><c>null</c> if no meta game exists; otherwise the game mode of the given index or the active game mode.</returns>
		public static BaseMetaGameMode GameModeByIndex(int index) {
			if (_metaGame != null) {
				if (index >= 0 && index < _metaGame.gameModes.Count) {
					return _metaGame.gameModes[index];
				} else {
					return _metaGame.activeGameMode;
				}
			}
			return null;
		}

		public static bool GameIsInProgress() {
			if (_metaGame != null && _metaGame.currentGameMode != null) {
				return _metaGame.currentGameMode.GameIsInProgress();
			}
			return false;
		}

		/// <summary>
		/// The gameplay forwarders below do nothing when there is no meta game or no active mode.
		/// </summary>
		public static void SetupGameplay() {
			if (_metaGame != null && _metaGame.activeGameMode != null) {
				_metaGame.activeGameMode.SetupGameplay();
			}
		}
		public static void StartedGameplay() {
			if (_metaGame != null && _metaGame.activeGameMode != null) {
				_metaGame.activeGameMode.StartedGameplay();
			}
		}
		public static void VictoryGameplay() {
			if (_metaGame != null && _metaGame.activeGameMode != null) {
				_metaGame.activeGameMode.VictoryGameplay();
			}
		}
		public static void DefeatedGameplay() {
			if (_metaGame != null && _metaGame.activeGameMode != null) {
				_metaGame.activeGameMode.DefeatedGameplay();
			}
		}
		public static void RestartedGameplay() {
			if (_metaGame != null && _metaGame.activeGameMode != null) {
				_metaGame.activeGameMode.RestartedGameplay();
			}
		}
		public static void QuitGameplay() {
			if (_metaGame != null && _metaGame.activeGameMode != null) {
				_metaGame.activeGameMode.QuitGameplay();
			}
		}
		public static void NextGameplay() {
			if (_metaGame != null && _metaGame.activeGameMode != null) {
				_metaGame.activeGameMode.NextGameplay();
			}
		}
	}
}
