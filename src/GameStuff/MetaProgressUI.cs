/*
 * Shows the current progress index plus one, so index 0 reads as 1, left-padded with zeros to
 * minLength. Example: minLength 2 and index 9 show "10". It refreshes on Start and on game setup.
 */
using UnityEngine;

namespace GameStuff
{
	public class MetaProgressUI: MonoBehaviour 
	{
		public SpriteText progressText;
		public int minLength;

		public int gameModeHighscore = -1;

		void Start () 
		{
			if(BaseGame.baseGame != null)
			{
				BaseGame.baseGame.onSetupDelegate += UpdateMetaProgressUI;
			}

			UpdateMetaProgressUI();
		}

		protected void UpdateMetaProgressUI()
		{
			string str = "" + (BaseMetaGame.GetMetaProgressIndex(gameModeHighscore)+1);
			
			while(str.Length < minLength)
				str = "0" + str;
			
			progressText.text = str;
		}
	}
}
