/*
 * Extends BaseGame for card games: assembly publishes the instance as baseCardGame and finds the
 * scene's CardPlayerInput, every set of moves raises onMovesChange, and overridable hooks cover
 * double clicks, victory checks and auto-complete. The defaults allow every double click but never
 * report victory or readiness to auto-complete; defeat and AutoComplete recall all cards first.
 */
using UnityEngine;



namespace CardGame
{
	public class CardBaseGame : GameStuff.BaseGame {
		protected static CardBaseGame _baseCardGame;
		
		protected CardPlayerInput _playerInput;
		protected int _moves = 0;
		
		public BaseDelegate onMovesChange;
		
		public bool usedVictorySpot = false;
		
		public static CardBaseGame baseCardGame
		{
			get
			{
				return _baseCardGame;
			}
		}
		
		/// <summary>
		/// Reads through baseCardGame, so it throws until some game has run AssembleGame.
		/// </summary>
		public static CardPlayerInput playerInput
		{
			get
			{
				return _baseCardGame._playerInput;
			}
		}
		
		public int moves
		{
			get
			{
				return _moves;
			}
			set
			{
				_moves = value;
				MovesChanged();
			}
		}
		
		protected virtual void MovesChanged()
		{
			if(onMovesChange != null)
			{
				onMovesChange();
			}
		}
		
		protected override void AssembleGame ()
		{
			base.AssembleGame ();
			
			_baseCardGame = this;
			_playerInput = FindObjectOfType<CardPlayerInput>();
		}
		
		public virtual void DoubleClick(CardInstance instance)
		{
			
		}
		
		public virtual bool CanDoubleClick(CardInstance instance)
		{
			return true;
		}
		
		public void CheckCardVictory()
		{
			if(CardVictoryReady())
			{
				Victory();
			}
		}
		
		protected virtual bool CardVictoryReady()
		{
			return false;
		}
		
		public virtual bool CanAutoComplete()
		{
			return false;
		}
		
		public virtual void AutoComplete()
		{
			playerInput.RecallAllCards();
		}
		
		protected override void OnDefeat ()
		{
			playerInput.RecallAllCards();
			base.OnDefeat ();
		}
	}
}
