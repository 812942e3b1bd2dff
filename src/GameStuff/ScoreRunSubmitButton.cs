/*
 * On click, submits the last finished score-run score through TelroNorGame.instance and then locks
 * the button. When no GameMode_ScoreRun is found at awake, the button's object is deactivated.
 */
using UnityEngine;
using Buttons2D;

namespace GameStuff
{
	public class ScoreRunSubmitButton: Button2DResponse 
	{
		protected GameMode_ScoreRun mode;

		protected override void ButtonResponseAwake ()
		{
			base.ButtonResponseAwake ();

			mode = BaseMetaGame.GetGameModeType<GameMode_ScoreRun>();

			if(this.mode == null)
				this.gameObject.SetActive(false);
		}


		public override void OnLeftClickUp()
		{
			if(this.mode != null)
			{
				TelroNorGame.instance.SubmitScore(mode.GetLastPlayScore());
				this.button.locked = true;
			}
		}
	}
}
