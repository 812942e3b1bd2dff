using UnityEngine;
using System.Collections.Generic;
using Cards.Data;

public class GameBehavior : MonoBehaviour
{
	public static GameBehavior Instance;
	
	// The hovered deck
	public static Deck MouseOverDeck;
	
	// Card Prefab
	public Object CardPrefab;
	
	// List of card behaviors
	public List<CardBehavior> CardBehaviors = new List<CardBehavior>();
	
	// Card sprites
	public Sprite[] CardSprites;
	
	// List of deck behaviors
	public List<DeckBehavior> DeckBehaviors = new List<DeckBehavior>();
	
	public GameBehavior()
	{
		// Set in the constructor, so the most recently built instance wins.
		Instance = this;
	}
	
	public CardBehavior GetCardBehavior(Card card)
	{
		// Find the card behavior
		for (int i = 0; i < CardBehaviors.Count; i++)
		{
			// Matched by reference. A card with no behaviour yet gets one made from CardPrefab on
			// this call.
			if (CardBehaviors[i].Card == card)
				return CardBehaviors[i];
		}
		
		// Create a new cardBehavior
		CardBehavior newCardBehavior = ((GameObject)Instantiate(CardPrefab)).GetComponent<CardBehavior>();
		newCardBehavior.Card = card;
		CardBehaviors.Add(newCardBehavior);
		return newCardBehavior;
	}
	
	public DeckBehavior GetDeckBehavior(Deck deck)
	{
		// Find the deck behavior
		for (int i = 0; i < DeckBehaviors.Count; i++)
		{
			if (DeckBehaviors[i].Deck == deck)
				return DeckBehaviors[i];
		}
		
		// Null for a deck that is not registered in DeckBehaviors.
		return null;
	}
}
