/*
 * Swaps each bar segment's sprite by its level's state. Completed takes priority over played, and
 * a level never played gets neverSprite.
 */
using UnityEngine;

namespace GameStuff
{
	public class SRL_ProgressBar_Sprite: SRL_ProgressBar 
	{
		public Sprite neverSprite;
		public Sprite playedSprite; 
		public Sprite completedSprite;
		
		protected override void ChangeSegmentVisuals (int i, SpriteRenderer sprt)
		{
			GameLevels.Level level = GameLevels.LevelManager.manager.GetLevel(i);
			
			if(level.completed)
				sprt.sprite = completedSprite;
			else if(level.played > 0)
				sprt.sprite = playedSprite;
			else
				sprt.sprite = neverSprite;
		}
	}
}
