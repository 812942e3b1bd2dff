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

namespace Cards.Data
{
	/// <summary>
	/// Card ranks, numbered as Card.Number: Ace is 1 and King 13.
	/// </summary>
	[Serializable]
	public enum CardRank { Ace = 1, Two = 2, Three = 3, Four = 4, Five = 5, Six = 6, Seven = 7, Eight = 8, Nine = 9, Ten = 10, Jack = 11, Queen = 12, King = 13 }
}
