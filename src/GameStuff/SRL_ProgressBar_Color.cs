/*
 * Colors each bar segment by its level's state. Completed takes priority over played, and a level
 * never played gets neverColor.
 */
using UnityEngine;

namespace GameStuff
{
	public class SRL_ProgressBar_Color: SRL_ProgressBar 
	{
		public Color neverColor;
		public Color playedColor; 
		public Color completedColor;

		protected override void ChangeSegmentVisuals (int i, SpriteRenderer sprt)
		{
			GameLevels.Level level = GameLevels.LevelManager.manager.GetLevel(i);

			if(level.completed)
				sprt.color = completedColor;
			else if(level.played > 0)
				sprt.color = playedColor;
			else
				sprt.color = neverColor;
		}
	}
}
