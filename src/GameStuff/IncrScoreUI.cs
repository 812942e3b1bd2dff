/*
 * Feeds the meta game score to the IncrValueUI base class. Start sets value, showValue and
 * showFinalValue alike and writes the text. Later score changes and game setup update only value,
 * leaving the display to the base class.
 */
using UnityEngine;

namespace GameStuff  
{
	public class IncrScoreUI: IncrValueUI 
	{
		public int gameModeHighscore = -1;
		
		void Start () 
		{
			value = BaseMetaGame.GetGameScore(gameModeHighscore);
			
			showValue = value;
			
			showFinalValue = showValue;
			
			showText.text = "" + showFinalValue;
			
			if(BaseGame.baseGame != null) 
			{
				BaseGame.baseGame.onScoreChange += ScoreChanged;
				BaseGame.baseGame.onSetupDelegate += OnGameSetup;
			}
		}

		protected void OnGameSetup()
		{
			ScoreChanged(0);
		}

		protected void ScoreChanged(int change)
		{
			value = BaseMetaGame.GetGameScore(gameModeHighscore);
		}
	}
}
