/*
 * Records one move of cards from a source deck to a target. The single-card constructor reads the
 * source from the card's current deck, so it must run before the card moves; the other leaves the
 * queue for the caller to fill.
 */
using UnityEngine;
using Cards.Data;
using System.Collections.Generic;

namespace Freecell
{
	public class Move
	{
		public Move(Card card, Deck target)
		{
			Cards = new Queue<Card>();
		
			this.SourceDeck = card.Deck;
			this.TargetDeck = target;
			this.Cards.Enqueue(card);
		}
	
		public Move(Deck source, Deck target)
		{
			Cards = new Queue<Card>();
		
			this.SourceDeck = source;
			this.TargetDeck = target;
		}
	
		public Deck SourceDeck { get; set; }
		public Deck TargetDeck { get; set; }
		public Queue<Card> Cards { get; set; }
	
		public bool IsToGoalDeck { get; set; }
	}
}
