/*
 * Lays out the cards of one deck model and reports hover and clicks on the deck. Each card is
 * parented to the card below it and tweened to a fixed offset from that card, so the whole pile
 * follows any card that is moved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DeckBehavior : MonoBehaviour
{
	private float cardSpacerX = 0;
	public float cardSpacerY = 0;
	public int maxCardsSpace = 0;

	public float CardSpacerX { get { return cardSpacerX; } set{cardSpacerX = value;} }
	public float CardSpacerY { get { return cardSpacerY; } set{cardSpacerY = value;} }
	public int MaxCardsSpace { get { return maxCardsSpace; } set{maxCardsSpace = value;} }
	
	private Cards.Data.Deck deck;
	
	public ParticleSystem[] ParticlesOnCard;
	
	public bool StaticDeck;
	
	public Cards.Data.Deck Deck
	{
		get { return deck; }
		set
		{
			deck = value;
			UpdateCardBehaviors();
		}
	}
	
	public List<Cards.Data.Card> Cards { get { return this.Deck.Cards; } }
	
	public void UpdateCardBehaviors()
	{
		GameBehavior gb = GameBehavior.Instance;
	
		float spacerX = CardSpacerX;
		float spacerY = CardSpacerY;
		
		// Long piles are squeezed to keep the spread of MaxCardsSpace cards; with a y spacer of
		// 0.5, a maximum of 20 and 25 cards, each step becomes 0.5*20/25 = 0.4.
		if (MaxCardsSpace > 0 && Deck.Cards.Count > MaxCardsSpace)
		{
			spacerX = (CardSpacerX * MaxCardsSpace / Deck.Cards.Count);
			spacerY = (CardSpacerY * MaxCardsSpace / Deck.Cards.Count);
		}
	
		Transform parent = this.transform;
		for (int i = 0; i < Deck.Cards.Count; i++)
		{
			CardBehavior cb = gb.GetCardBehavior(Deck.Cards[i]);
			cb.transform.parent = parent;
			parent = cb.transform;
			// The local z of -1 puts each card in front of its parent; the first card gets no x/y
			// offset, so it sits on the deck itself.
			Vector3 newPos = new Vector3(0, 0, -1);
			if (i > 0)
			{
				newPos += new Vector3(spacerX, spacerY);
			}			
			iTween.MoveTo(cb.gameObject, iTween.Hash("position", newPos, "islocal", true, "time",0.25f));
			
			cb.GetComponent<Renderer>().sortingOrder = i;
		}
	}
	
	private IEnumerator DelaySetCardSortOrder(CardBehavior card, int sortOrder)
	{
		yield return new WaitForSeconds(0.25f);
		card.GetComponent<Renderer>().sortingOrder = sortOrder;
	}
	
	private void OnMouseEnter()
	{
		GameBehavior.MouseOverDeck = this.Deck;
	}
	
	private void OnMouseDown()
	{
		PatienceBehaviour.Instance.OnDeckClick(this.Deck);
	}
}
