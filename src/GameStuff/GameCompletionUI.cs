/*
 * On Start, asks the current meta game mode whether completion should be announced. If
 * TryAnnounceGameCompletion returns true, onAnnounceCompletion fires. The optional score and time
 * texts are then filled from the GameMode_ScoreRun mode's last finished run, which EndPlaythrough
 * records.
 */
using UnityEngine;
using Activators;

namespace GameStuff
{
	public class GameCompletionUI: MonoBehaviour 
	{
		public Activation onAnnounceCompletion;

		public SpriteText completionScoreText;
		public SpriteText completionTimeText;

		void Start () 
		{
			CheckCompletionUI();
		}

		protected void CheckCompletionUI()
		{
			BaseMetaGameMode mode = BaseMetaGame.metaGame.currentGameMode;

			if(mode != null)
			{
				if(mode.TryAnnounceGameCompletion())
					AnnounceCompletion();
			}
		}
		
		protected virtual void AnnounceCompletion()
		{
			onAnnounceCompletion.Activate(null);

			GameMode_ScoreRun mode = BaseMetaGame.GetGameModeType<GameMode_ScoreRun>();
			
			if(completionScoreText != null)
				completionScoreText.text = "" + mode.GetLastPlayScore();
			
			if(completionTimeText != null)
				completionTimeText.text = GameUtility.TimeString(mode.GetLastPlayTime(), true);
		}
	}
}
