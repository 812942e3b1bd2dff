/*
 * Shows the game time of the mode chosen by gameModeHighscore as a time string. It refreshes on
 * Start, on each game setup and every frame while the game is in progress.
 */
using UnityEngine;

namespace GameStuff 
{
	public class GameTimeUI: MonoBehaviour 
	{
		public SpriteText showText;
		public bool twoDigitMinutes;

		public int gameModeHighscore = -1;

		void Start () 
		{
			if(BaseGame.baseGame != null)
			{
				BaseGame.baseGame.onSetupDelegate += UpdateGameTimeUI;
			}

			UpdateGameTimeUI();
		}

		void Update () 
		{
			if(BaseGame.baseGame != null && BaseGame.baseGame.status == GameStatus.inProgress)
			{
				UpdateGameTimeUI();
			}
		}

		protected void UpdateGameTimeUI()
		{
			showText.text = GameUtility.TimeString(BaseMetaGame.GetGameTime(gameModeHighscore), twoDigitMinutes);
		}
	}
}
