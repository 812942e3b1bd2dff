using UnityEngine;

namespace GameStuff {
	/// <summary>
	/// Base game mode with default answers. Subclasses override the virtual queries and gameplay
	/// hooks.
	/// </summary>
	public class BaseMetaGameMode : MonoBehaviour {
		// The scene to load when playing game mode
		public string startingModeScene;

		// The game mode is active or the player is in the lobby
		protected bool running;
		/// <summary>
		/// One-shot flag: it returns true once, then resets, so only one caller acts on it.
		/// </summary>
		public bool TryAnnounceGameCompletion() {
			if (announceGameCompletion) {
				announceGameCompletion = false;
				return true;
			}
			return false;
		}
		protected bool announceGameCompletion;

		/// <summary>
		/// Starts this game mode.
		/// </summary>
		/// <remarks>This can be used by a button to use MetaGame to start game mode.</remarks>
		public void StartGameMode() {
			// A mode that is not current is routed through the meta game. The meta game makes it
			// current and calls back, and that second call takes the else branch.
			if (BaseMetaGame.metaGame.currentGameMode != this) {
				// Start from the metagame's version
				BaseMetaGame.metaGame.StartGameMode(this);
			}
			else {
				OnStartGameMode();
				running = true;
				// With an empty starting scene the mode starts in the current scene.
				if (startingModeScene != string.Empty) {
					Application.LoadLevel(startingModeScene);
				}
			}
		}
		/// <summary>
		/// Called when starting the game mode, useful to reset scores etc
		/// </summary>
		protected virtual void OnStartGameMode() {

		}
		
		public void ExitGameMode() {
			// Mirrors StartGameMode. The meta game clears the current mode before calling back, so
			// the else branch runs once.
			if (BaseMetaGame.metaGame.currentGameMode == this) {
				BaseMetaGame.metaGame.ExitGameMode();
			}
			else {
				OnExitGameMode();
				running = false;
			}
		}
		protected virtual void OnExitGameMode() {

		}



		public virtual int GetMetaProgressIndex() {
			return 0;
		}
		public virtual int GetMetaProgressHighIndex() {
			return 0;
		}
		public virtual int GetGameScore() {
			return BaseGame.baseGame != null ? BaseGame.baseGame.score : 0;
		}
		public virtual int GetHighScore() {
			return 0;
		}

		public virtual float GetGameTime() {
			return BaseGame.baseGame != null ? BaseGame.baseGame.gameTime : 0;
		}

		public virtual bool GameIsInProgress() {
			if (BaseGame.baseGame == null) {
				return false;
			}
			// A restarting game still counts as in progress.
			return BaseGame.baseGame.status == GameStatus.inProgress || BaseGame.baseGame.status == GameStatus.restarting;
		}

		public virtual void SetupGameplay() {
		}
		public virtual void StartedGameplay() {
		}
		public virtual void VictoryGameplay() {
		}
		public virtual void DefeatedGameplay() {
		}
		public virtual void RestartedGameplay() {
		}
		public virtual void QuitGameplay() {
			// By default quitting leaves the mode and loads the menu scene.
			BaseMetaGame.metaGame.ExitGameMode();
		}
		public virtual void NextGameplay() {
		}
	}
}
