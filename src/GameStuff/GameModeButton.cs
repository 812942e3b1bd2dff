/*
 * When activation completes, starts the meta game mode at gameModeIndex. Any index outside 0 to
 * gameModeCount-1, such as -1, exits the current mode instead.
 */
using UnityEngine;
using Buttons2D;
using Activators;

namespace GameStuff
{
	public class GameModeButton: Button2DR_Activator 
	{
		public int gameModeIndex;

		protected override void OnActivationComplete (Activator activator)
		{
			base.OnActivationComplete (activator);

			if(gameModeIndex >= 0 && gameModeIndex < BaseMetaGame.metaGame.gameModeCount)
				BaseMetaGame.metaGame.StartGameMode(gameModeIndex);
			else
				BaseMetaGame.metaGame.ExitGameMode();
		}
	}
}
