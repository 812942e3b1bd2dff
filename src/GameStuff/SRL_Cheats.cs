/*
 * Adds a U-key cheat. Every level's played count rises by one and each level is unlocked, and all
 * levels except the last are completed. If a game is running, it is won, and afterwards levelIndex
 * is set to the last level's index.
 */
using UnityEngine;
using GameLevels;

namespace GameStuff
{
	public class SRL_Cheats: BaseCheats 
	{
		protected override void CheckCheatsUpdate ()
		{
			base.CheckCheatsUpdate ();

			if(Input.GetKeyDown(KeyCode.U))
			{
				LevelManager manager = LevelManager.manager;
				
				for(int i = 0; i < manager.levelProxies.Count; i++)
				{
					manager.levelProxies[i].played++;
					manager.levelProxies[i].unlocked = true;
					
					if(i < manager.levelProxies.Count-1)
						manager.levelProxies[i].CompleteLevel();
				}
				
				if(BaseGame.baseGame != null)
				{
					BaseGame.baseGame.Victory();
					
					GameMode_SRLevels mode = BaseMetaGame.GetGameModeType<GameMode_SRLevels>();
					mode.levelIndex = (LevelManager.manager.levelProxies.Count-1);
				}
			}
		}
	}
}
