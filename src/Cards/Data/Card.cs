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

namespace Cards.Data
{
	/// <summary>
	/// One playing card. It knows the deck it lies in; moving it to another deck goes through Deck.
	/// </summary>
	public class Card : IComparable<Card>
	{
		private CardSuit suit;
		private int number;
		private Deck deck;
		private bool visible = false;

		/// <summary>
		/// Raised when the card turns face up or face down.
		/// </summary>
		public event EventHandler VisibleChanged;

		/// <summary>
		/// Raised after the card has moved to another deck.
		/// </summary>
		public event EventHandler DeckChanged;

		/// <summary>
		/// Makes a face-down card of the given suit and number (1 is the ace, 13 the king) and lays it
		/// on top of deck.
		/// </summary>
		internal Card(CardSuit suit, int number, Deck deck)
		{
			this.suit = suit;
			this.number = number;
			this.Deck = deck;
		}

		/// <summary>
		/// Gets the suit.
		/// </summary>
		public CardSuit Suit { get { return suit; } }

		/// <summary>
		/// Gets the number, from 1 (ace) to 13 (king).
		/// </summary>
		public int Number { get { return number; } }

		/// <summary>
		/// Gets the rank, which is the number as a CardRank.
		/// </summary>
		public CardRank Rank { get { return (CardRank)number; } }

		/// <summary>
		/// Hearts and diamonds are red, spades and clubs black.
		/// </summary>
		public CardColor Color
		{
			get
			{
				if (suit == CardSuit.Hearts || suit == CardSuit.Diamonds)
					return CardColor.Red;
				else
					return CardColor.Black;
			}
		}

		/// <summary>
		/// Face up when true. Changing it raises VisibleChanged.
		/// </summary>
		public bool Visible
		{
			get { return visible; }
			set
			{
				if (visible != value)
				{
					visible = value;

					if (VisibleChanged != null)
						VisibleChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the card takes part in play.
		/// </summary>
		public bool Enabled { get; set; }

		/// <summary>
		/// Gets or sets whether the card may be picked up and dragged.
		/// </summary>
		public bool IsDragable { get; set; }

		/// <summary>
		/// The deck the card lies in. Setting it takes the card off the old deck's Cards, puts it on
		/// top (the end) of the new deck's Cards and raises DeckChanged.
		/// </summary>
		public Deck Deck
		{
			get { return deck; }
			set
			{
				if (deck != null)
					deck.Cards.Remove(this);

				deck = value;

				if (deck != null)
					deck.Cards.Add(this);

				if (DeckChanged != null)
					DeckChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Orders cards by number only, so an ace sorts before a king whatever their suits.
		/// </summary>
		public int CompareTo(Card other)
		{
			return number.CompareTo(other.number);
		}
	}
}
