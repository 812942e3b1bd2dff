/*
 * Links one card model to a sprite on the table. It keeps the sprite in step with the card's face,
 * re-lays the card's deck when the card moves, and turns mouse input into clicks, double clicks
 * and drags that it hands to PatienceBehaviour. A drag starts only once the pointer has moved past
 * the dead distance from the press point. The card then hangs under the mouse cursor object until
 * release, when either CardDrag accepts the move or the source deck re-lays its cards, which snaps
 * the card back.
 */
using UnityEngine;
using GameSounds;

public class CardBehavior : MonoBehaviour
{
	private const float dragDeadDistance = 10f;
	private bool isDragging = false;
	private Vector3 clickPosition;
	private float doubleClickStart;
	
	public SpriteRenderer cardRenderer;
	
	public GameSound pickCardSound;
	
	private Cards.Data.Card card;
	
	private void Awake()
	{
		cardRenderer = gameObject.GetComponent<SpriteRenderer>();
	}
	
	/// <summary>
	/// The value must not be null, since its events are subscribed straight away; the old card is
	/// unhooked first so a reused behaviour does not react to two cards.
	/// </summary>
	public Cards.Data.Card Card
	{
		get { return card; }
		set
		{
			if (card != null)
			{
				card.VisibleChanged -= this.card_VisibleChanged;
				card.DeckChanged -= this.card_DeckChanged;
			}
			
			card = value;
			card.VisibleChanged += this.card_VisibleChanged;
			card.DeckChanged += this.card_DeckChanged;
			
			SetCardSprite();
		}
	}
	
	public void SetCardSprite()
	{
		if (card.Visible)
		{
			// Sprites run thirteen per suit, from ace to king, so suit value 2 with number 1 gives
			// (2-1)*13 + 0 = 13; index 52, after the four suits, is the back.
			cardRenderer.sprite = GameBehavior.Instance.CardSprites[(int)(card.Suit - 1) * 13 + (card.Number - 1)];
		}
		else
		{
			cardRenderer.sprite = GameBehavior.Instance.CardSprites[52];
		}
	}
	
	private void card_VisibleChanged(object sender, System.EventArgs e) { SetCardSprite(); }
	
	private void card_DeckChanged(object sender, System.EventArgs e)
	{
		DeckBehavior db = GameBehavior.Instance.GetDeckBehavior(this.Card.Deck);
		db.UpdateCardBehaviors();
	}
	
	private void OnMouseEnter()
	{
		GameBehavior.MouseOverDeck = this.Card.Deck;
	}
	
	
	private void OnMouseDrag()
	{
		if (PatienceBehaviour.Instance.gamePaused)
			return;

		// Check if dragging has been starting		
		if ((clickPosition - Input.mousePosition).sqrMagnitude > dragDeadDistance * dragDeadDistance)
		{
			DeckBehavior db = GameBehavior.Instance.GetDeckBehavior(this.Card.Deck);
			
			// Can't drag from a static dec
			if (!db.StaticDeck && this.Card.IsDragable && !isDragging)
			{
				pickCardSound.Play();
				
				isDragging = true;
				
				// Bring the cards over others
				GetComponent<Renderer>().sortingOrder = 1000;
				
				// Make child of mouse cursor
				transform.parent = FindObjectOfType<MouseCursorBehavior>().transform;
				// This sets the world z to zero, so the card lies at z 0 in front of the cursor
				// object, which sits 1000 units further along z.
				transform.position += new Vector3(0, 0, -transform.position.z);
				
				// Disable collider
				GetComponent<Collider2D>().enabled = false;
				
				// Set the sorting layer for all dragged cards to high
				for (int i = this.Card.Deck.Cards.IndexOf(this.card) + 1; i < this.Card.Deck.Cards.Count; i++)
				{
					// The cards above are already children of this card (DeckBehavior parents each
					// card to the one below), so they follow it; only their draw order is raised,
					// keeping them in stack order above it.
					Cards.Data.Card cardAbove = this.Card.Deck.Cards[i];
					CardBehavior cb = GameBehavior.Instance.GetCardBehavior(cardAbove);
					cb.GetComponent<Renderer>().sortingOrder = 1000 + i;
				}
			}
		}
	}
	
	private void OnMouseDown()
	{
		// A second press within 0.3 seconds counts as a double click; the timer is then set to -1
		// so a third quick press starts a new pair.
		if (Time.time - doubleClickStart < 0.3f)
		{
			PatienceBehaviour.Instance.OnDoubleClick(this.Card);
			doubleClickStart = -1;
		}
		else
		{
			PatienceBehaviour.Instance.OnCardClick(this.Card);
			doubleClickStart = Time.time;
			clickPosition = Input.mousePosition;
		}
	}
	
	private void OnMouseUp()
	{
		if (isDragging)
		{
			isDragging = false;
			
			// The collider was switched off at drag start so the deck or card under the pointer
			// got the hover that sets MouseOverDeck; clicks need it back.
			GetComponent<Collider2D>().enabled = true;
				
			if (GameBehavior.MouseOverDeck != this.Card.Deck && PatienceBehaviour.Instance.CardDrag(this, GameBehavior.MouseOverDeck))
				return;

			// The move was refused or dropped on its own deck, so the deck re-lays its cards and
			// the dragged stack slides back into place.
			DeckBehavior db = GameBehavior.Instance.GetDeckBehavior(this.Card.Deck);
			db.UpdateCardBehaviors();
		}
	}
}
