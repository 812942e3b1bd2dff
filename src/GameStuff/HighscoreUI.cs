/*
 * Writes the high score of the mode chosen by gameModeHighscore into highscoreText, on Start and
 * again whenever the game runs its setup delegate.
 */
using UnityEngine;

namespace GameStuff
{
	public class HighscoreUI: MonoBehaviour  
	{
		public SpriteText highscoreText;

		public int gameModeHighscore = -1;

		void Start () 
		{
			if(BaseGame.baseGame != null)
			{
				BaseGame.baseGame.onSetupDelegate += UpdateHighscoreUI;
			}

			UpdateHighscoreUI();
		}

		protected void UpdateHighscoreUI()
		{
			highscoreText.text = "" + BaseMetaGame.GetHighScore(gameModeHighscore);
		}
	}
}
