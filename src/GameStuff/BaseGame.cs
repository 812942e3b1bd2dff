using UnityEngine;

namespace GameStuff
{
	/// <summary>
	/// One round of play: setup, victory or defeat, quitting, restarting and moving on. Each step
	/// is forwarded to the meta game's active mode (when there is one) and announced through the
	/// delegates. Score and game time belong to the round.
	/// </summary>
	public class BaseGame : MonoBehaviour
	{
		protected static BaseGame _baseGame;

		protected GameStatus _status = GameStatus.pre;
		protected int _score = 0;
		protected float _gameTime = 0f;

		/// <summary>
		/// While true the game time stands still; input checks it too.
		/// </summary>
		public bool paused = false;

		/// <summary>
		/// Quitting a round in progress counts as a defeat first.
		/// </summary>
		public bool defeatOnQuit = false;

		/// <summary>
		/// Restarting sets the round up again in this scene instead of leaving the reload to the
		/// game mode.
		/// </summary>
		public bool internalRestart = false;

		public BaseDelegate onSetupDelegate;
		public BaseDelegate onVictoryDelegate;
		public BaseDelegate onDefeatDelegate;
		/// <summary>
		/// Called with the change whenever score is set.
		/// </summary>
		public BaseIntDelegate onScoreChange;

		/// <summary>
		/// The game assembled last, or null before any has woken.
		/// </summary>
		public static BaseGame baseGame
		{
			get
			{
				return _baseGame;
			}
		}

		public GameStatus status
		{
			get
			{
				return _status;
			}
		}

		public int score
		{
			get
			{
				return _score;
			}
			// Every set raises onScoreChange with the difference, even when it is 0.
			set
			{
				int change = value - _score;
				_score = value;

				if(onScoreChange != null)
				{
					onScoreChange(change);
				}
			}
		}

		/// <summary>
		/// Seconds played this round; only counts while in progress and not paused.
		/// </summary>
		public float gameTime
		{
			get
			{
				return _gameTime;
			}
		}

		void Awake()
		{
			AssembleGame();
		}

		/// <summary>
		/// Called from Awake. The static instance is set here; the latest assembled game replaces
		/// it.
		/// </summary>
		protected virtual void AssembleGame()
		{
			_baseGame = this;
		}

		void Start()
		{
			SetupGame();
		}

		/// <summary>
		/// Starts a fresh round: score and time back to 0, unpaused. The mode sets up first, then
		/// onSetupDelegate, then the round is in progress and the mode is told it started.
		/// </summary>
		protected virtual void SetupGame()
		{
			_score = 0;
			_gameTime = 0f;
			paused = false;

			BaseMetaGame.SetupGameplay();

			if(onSetupDelegate != null)
			{
				onSetupDelegate();
			}

			_status = GameStatus.inProgress;

			BaseMetaGame.StartedGameplay();
		}

		void Update()
		{
			if(_status == GameStatus.inProgress && !paused)
			{
				_gameTime += Time.deltaTime;
			}
		}

		public void PauseGame()
		{
			paused = true;
		}

		public void UnpauseGame()
		{
			paused = false;
		}

		/// <summary>
		/// Wins the round; ignored unless it is in progress, so a round is won at most once.
		/// </summary>
		public void Victory()
		{
			if(_status != GameStatus.inProgress)
			{
				return;
			}

			_status = GameStatus.victory;

			// The end popup reads the mode's totals and high score before the mode adds this round.
			if(onVictoryDelegate != null)
			{
				onVictoryDelegate();
			}

			BaseMetaGame.VictoryGameplay();
		}

		/// <summary>
		/// Loses the round; ignored unless it is in progress.
		/// </summary>
		public void Defeat()
		{
			if(_status != GameStatus.inProgress)
			{
				return;
			}

			OnDefeat();
		}

		protected virtual void OnDefeat()
		{
			_status = GameStatus.defeated;

			if(onDefeatDelegate != null)
			{
				onDefeatDelegate();
			}

			BaseMetaGame.DefeatedGameplay();
		}

		/// <summary>
		/// Leaves the round. With defeatOnQuit a round still in progress is lost first; the mode
		/// then decides where to go.
		/// </summary>
		public void QuitGame()
		{
			if(defeatOnQuit)
			{
				Defeat();
			}

			_status = GameStatus.quitting;

			BaseMetaGame.QuitGameplay();
		}

		/// <summary>
		/// Plays the round again. The mode is told first (it may reload the scene); with
		/// internalRestart the round is then set up again in place.
		/// </summary>
		public void RestartGame()
		{
			_status = GameStatus.restarting;

			BaseMetaGame.RestartedGameplay();

			if(internalRestart)
			{
				SetupGame();
			}
		}

		/// <summary>
		/// Moves on to the next round; the mode decides what that is.
		/// </summary>
		public void NextGame()
		{
			BaseMetaGame.NextGameplay();
		}
	}
}
