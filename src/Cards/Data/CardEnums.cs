using System;

namespace Cards.Data
{
	[Serializable]
	public enum CardColor { Black = 0, Red = 1 }

	/// <summary>
	/// Numbered from 1, in a different order from CardGame.CardSuit; don't cast between them.
	/// </summary>
	[Serializable]
	public enum CardSuit { Spades = 1, Hearts = 2, Diamonds = 3, Clubs = 4 }
}
