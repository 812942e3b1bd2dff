using System;
using System.Collections;
using System.Collections.Generic;

namespace Cards.Data
{
	public class CardSuitComparer : IComparer<Card>
	{
		public CardSuitComparer() {}

		/// <summary>
		/// Higher suits sort first. Cards of the same suit fall back to the card's own ordering.
		/// </summary>
		public int Compare(Card x, Card y)
		{
			if (x.Suit != y.Suit)
			{
				if (x.Suit < y.Suit)
					return 1;
				else
					return -1;
			}
			else
			{
				return x.CompareTo(y);
			}
		}
	}
	
	/// <summary>
	/// Represents a Game Tabel with cards.
	/// </summary>
	public class Game
	{
		// Cards
		private List<Card> cards = new List<Card>();

		/// <summary>
		/// Gets the Card Collection
		/// </summary>
		public List<Card> Cards { get { return cards; } }

		// Decks
		private List<Deck> decks = new List<Deck>();

		/// <summary>
		/// Gets the Deck Collection
		/// </summary>
		public List<Deck> Decks { get { return decks; } }

		// Helpers
		internal System.Random random = new Random();
		/// <summary>
		/// Shared by everything built on this game, so one Game keeps one random source and
		/// comparer.
		/// </summary>
		internal CardSuitComparer cardSuitComparer = new CardSuitComparer();
	}
}
