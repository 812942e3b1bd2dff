/*
 * Each action pairs a target with a delay and does one thing to the target's card when
 * ExecuteAction runs: move it to a spot, flip it, or pass it to the card game's double-click
 * handler. The card is looked up at execution, not when the action is built.
 */
using UnityEngine;

using GameStuff;

namespace CardGame
{
	// Represents an action the card will attempt to take
	// Example: Moving to a spot, flipping,
	public abstract class CardAction
	{
		public CardActionTarget target;
		/// <summary>
		/// Stored for whoever schedules the action; no ExecuteAction here reads it.
		/// </summary>
		public float delay;
		
		public abstract void ExecuteAction();
		
		public CardAction (CardActionTarget target, float delay)
		{
			this.target = target;
			this.delay = delay;
		}
	}
	
	public class CA_Move : CardAction
	{
		public CardSpot targetSpot;
		public bool sound;
		
		public CA_Move (CardActionTarget target, CardSpot targetSpot, float delay, bool sound)
			: base(target, delay)
		{
			this.targetSpot = targetSpot;
			this.sound = sound;
		}
		
		public override void ExecuteAction()
		{
			target.GetTargetCard().MoveCardToSpot(targetSpot, false, true, sound);
		}
	}

	public class CA_Flip : CardAction
	{
		public CardFlip flip;
		public bool sound;
		
		public CA_Flip (CardActionTarget target, CardFlip flip, float delay, bool sound)
			: base(target, delay)
		{
			this.flip = flip;
			this.sound = sound;
		}
		
		public override void ExecuteAction()
		{
			target.GetTargetCard().Flip(flip, sound);
		}
	}
	
	public class CA_Complete : CardAction
	{
		public CA_Complete (CardActionTarget target, float delay)
			: base(target, delay)
		{
		}
		
		public override void ExecuteAction()
		{
			CardBaseGame.baseCardGame.DoubleClick(target.GetTargetCard());
		}
	}
}
