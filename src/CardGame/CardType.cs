using UnityEngine;
using System.Collections.Generic;

namespace CardGame
{
	/// <summary>
	/// What a kind of card looks and sounds like. CardInstance shows frontSprite or backSprite
	/// and plays the sounds; a subclass can react to clicks and drops through the hooks, which do
	/// nothing here, like CardSpot's.
	/// </summary>
	public class CardType : MonoBehaviour
	{
		public Sprite frontSprite;
		public Sprite backSprite;

		/// <summary>
		/// Each sound may be left unset; CardInstance skips a missing one.
		/// </summary>
		public GameSounds.GameSound flipSound;
		public GameSounds.GameSound startMoveSound;
		public GameSounds.GameSound endMoveSound;

		/// <summary>
		/// A short click on instance; runs before its spot's ClickedCardInStack.
		/// </summary>
		public virtual void ClickedCard(CardInstance instance)
		{
		}

		/// <summary>
		/// instanceStack was dropped on instance; runs before the spot decides whether it takes
		/// the stack.
		/// </summary>
		public virtual void DropCardStack(CardInstance instance, List<CardInstance> instanceStack)
		{
		}
	}
}
