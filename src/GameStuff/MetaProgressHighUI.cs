/*
 * Shows the furthest progress index plus one, so index 0 reads as 1, left-padded with zeros to
 * minLength. Example: minLength 3 and index 4 show "005". It refreshes on Start and on game setup.
 */
using UnityEngine;

namespace GameStuff
{
	public class MetaProgressHighUI: MonoBehaviour 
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
			string str = "" + (BaseMetaGame.GetMetaProgressHighIndex(gameModeHighscore)+1);
			
			while(str.Length < minLength)
				str = "0" + str;
			
			progressText.text = str;
		}
	}
}
