using System;
using System.Collections;
using System.Collections.Generic;

namespace Cards.Data
{
	/// <summary>
	/// A pile of cards on a Game table. Cards[0] is the bottom card and the last card is the top.
	/// </summary>
	public class Deck
	{
		private List<Card> cards = new List<Card>();

		/// <summary>
		/// Makes an empty pile and registers it in game.Decks.
		/// </summary>
		public Deck(Game game)
		{
			game.Decks.Add(this);
		}

		/// <summary>
		/// Makes a pile of numberOfDecks full 52-card decks, suit by suit from ace to king, face
		/// down. The pile is registered in game.Decks and every card in game.Cards.
		/// </summary>
		public Deck(int numberOfDecks, Game game) : this(game)
		{
			for (int d = 0; d < numberOfDecks; d++)
			{
				foreach (CardSuit suit in Enum.GetValues(typeof(CardSuit)))
				{
					for (int number = 1; number <= 13; number++)
					{
						game.Cards.Add(new Card(suit, number, this));
					}
				}
			}
		}

		/// <summary>
		/// Gets the cards, bottom first. Change it through Card.Deck, not directly.
		/// </summary>
		public List<Card> Cards { get { return cards; } }

		/// <summary>
		/// Gets the top card, or null when the pile is empty.
		/// </summary>
		public Card TopCard
		{
			get
			{
				if (cards.Count == 0)
					return null;

				return cards[cards.Count - 1];
			}
		}

		/// <summary>
		/// Gets whether the pile holds any card.
		/// </summary>
		public bool HasCards { get { return cards.Count > 0; } }

		/// <summary>
		/// Gets or sets whether the pile takes part in play.
		/// </summary>
		public bool Enabled { get; set; }

		/// <summary>
		/// Shuffles the pile the given number of times with random, so the same seed gives the same
		/// order.
		/// </summary>
		public void Shuffle(int times, Random random)
		{
			for (int t = 0; t < times; t++)
			{
				// Fisher-Yates: each card swaps with one at or below it.
				for (int i = cards.Count - 1; i > 0; i--)
				{
					int j = random.Next(i + 1);
					Card c = cards[i];
					cards[i] = cards[j];
					cards[j] = c;
				}
			}
		}

		/// <summary>
		/// Sets Enabled on every card of the pile.
		/// </summary>
		public void EnableAllCards(bool enable)
		{
			foreach (Card c in cards)
				c.Enabled = enable;
		}

		/// <summary>
		/// Moves the top count cards one at a time onto target, so their order is reversed there.
		/// Stops early when this pile runs out.
		/// </summary>
		public void Draw(Deck target, int count)
		{
			for (int i = 0; i < count && HasCards; i++)
			{
				TopCard.Deck = target;
			}
		}
	}
}
