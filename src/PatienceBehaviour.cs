using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cards.Data;
using System;
using Freecell;
using GameSounds;

/// <summary>
/// Runs one game: dealing, checking drops, auto-filling goal piles, counting moves and time, and
/// fading cards while paused.
/// </summary>
public class PatienceBehaviour : MonoBehaviour
{
	public static PatienceBehaviour Instance;

	public Game Game;
	
	/// <summary>
	/// freeCells[0] is the draw pile and freeCells[1] the waste. playCells are the columns and
	/// goalCells the suit piles.
	/// </summary>
	public DeckBehavior[] freeCells;
	public DeckBehavior[] playCells;
	public DeckBehavior[] goalCells;
	public DeckBehavior Dealer;
	
	protected CardBehavior[] cards;
	
	public Sprite hiddenCard;
	
	private Stack<Move> moves;
	private Stack<Move> redoMoves;
	
	private bool isRedoing = false;
	
	public DateTime StartTime { get; set; }
	
	public bool hasWon = false;
	
	public SpriteText[] stepsText;
	public SpriteText[] timeText;
	
	public GameSound shuffleSound;
	public GameSound placeAceSound;
	public GameSound swapCardSound;
	public GameSound placeCardSound;

	public Activators.Activation activateOnWin;
	
	public bool gamePaused = false;
	public bool hideCards = false;

	public float pauseColorFadeTime = 0;
	protected float pauseColorFadeTimer;

	protected float startTime;
	protected float timeDuration;
	
	public float gameDuration;
	
	private void Awake()
	{
		Instance = this;
    }

    public void OnGUI()
    {
    }

	void Start()
	{
		// The seed falls in 1..19999, since the integer Range excludes its upper bound.
		StartCoroutine(NewGame(UnityEngine.Random.Range(1, 20000)));
	}
	
	void Update()
	{
		// moves stays null until NewGame has run past its first frame.
		if (moves != null)
		{
			foreach (SpriteText steps in stepsText)
				steps.text = "" + moves.Count;

			string durationString = GameUtility.TimeString(gameDuration, true);
			
			foreach (SpriteText time in timeText)
				time.text = "" + durationString;
		}
		
		if (!gamePaused && !hasWon)
			gameDuration += Time.deltaTime;
		
		if (!hideCards)
		{				
			// While cards are shown, the timer runs down to 0 and the colour goes back to white.
			// Alpha is kept at 1.
			if (pauseColorFadeTimer > 0)
			{
				pauseColorFadeTimer = Mathf.Max(0, pauseColorFadeTimer - Time.deltaTime);
				float delta = (pauseColorFadeTimer / pauseColorFadeTime);
				Color c = Color.white*(1 - delta);
				c.a = 1;
				
				foreach (CardBehavior card in cards)
				{
					if (card.cardRenderer != null)
						card.cardRenderer.color = c;
				}
			}
		}
		else
		{
			// While hidden, the timer rises to pauseColorFadeTime and the colour goes toward
			// black. With a fade time of 0.5 and a timer of 0.25, the grey is 0.5.
			if (pauseColorFadeTimer < pauseColorFadeTime)
			{
				pauseColorFadeTimer = Mathf.Min(pauseColorFadeTime, pauseColorFadeTimer + Time.deltaTime);
				float delta = (pauseColorFadeTimer / pauseColorFadeTime);
				Color c = Color.white*(1 - delta);
				c.a = 1;
			
				foreach (CardBehavior card in cards)
				{
					if (card.cardRenderer != null)
						card.cardRenderer.color = c;
				}
			}
		}
	}
	
	public IEnumerator NewGame(int seed)
	{
		startTime = Time.time;
		gameDuration = 0;		
	
		// Wait a frame to make sure the cards has been setup
		yield return new WaitForEndOfFrame();
		shuffleSound.Play();
		
		this.hasWon = false;
		
		// Find all cards on the scene, destroy them and clear the cards list
		cards = FindObjectsOfType<CardBehavior>();
		foreach (CardBehavior card in cards)
		{
			Destroy(card.gameObject);
		}
		
		GameBehavior.Instance.CardBehaviors.Clear();
		GameBehavior.Instance.DeckBehaviors.Clear();
		
		this.moves = new Stack<Move>();
		this.redoMoves = new Stack<Move>();
	
		// Create game instance
		this.Game = new Game();

		// Create freecells
		foreach(DeckBehavior deck in freeCells)
		{
			deck.Deck = new Deck(Game);
			GameBehavior.Instance.DeckBehaviors.Add(deck);
		}
		
		// Create topcells
		foreach(DeckBehavior deck in goalCells)
		{
			deck.Deck = new Deck(Game);
			GameBehavior.Instance.DeckBehaviors.Add(deck);
		}

		// Create playcells
		foreach(DeckBehavior deck in playCells)
		{
			// Only play columns are created enabled.
			deck.Deck = new Deck(Game) { Enabled = true };
			GameBehavior.Instance.DeckBehaviors.Add(deck);
		}
		
		Deck dealer = new Deck(1, this.Game);
		this.Dealer.Deck = dealer;
		GameBehavior.Instance.DeckBehaviors.Add(this.Dealer);
		
		// Setup the cards
		System.Random random = new System.Random(seed);
		// Seeded, so the same seed deals the same game.
		dealer.Shuffle(3, random);
		dealer.EnableAllCards(true);

		this.Dealer.CardSpacerX = 0;
		this.Dealer.MaxCardsSpace = 20;
		
		foreach (Card c in dealer.Cards)
		{
			c.Visible = false;
			c.Enabled = true;
		}
		
		// Column i gets i + 1 cards. With seven columns that is 1+2+...+7 = 28, and everything
		// left goes to the draw pile.
		for (int i = 0; i < playCells.Length; i++)
		{
			dealer.Draw(playCells[i].Deck, i + 1);
		}
		
		dealer.Draw(freeCells[0].Deck, dealer.Cards.Count);
		
		for (int i = 0; i < playCells.Length; i++)
		{
			// Only the top card of each column starts face up.
			playCells[i].Deck.TopCard.Visible = true;
		}
		
		CalculateDragableCards();
		
		StartTime = DateTime.Now;

		// Find all the cards so they can be faded
		cards = FindObjectsOfType<CardBehavior>();
	}

	public bool CardDrag(CardBehavior cardBehavior, Deck targetDeck)
	{
		if (gamePaused || hasWon)
			return false;

		Deck sourceDeck = cardBehavior.Card.Deck;
		Card card = cardBehavior.Card;
		// Goal piles accept only the top card of its pile.
		bool topCard = sourceDeck.TopCard == card;
	
		// Can't move to own deck
		if (sourceDeck != targetDeck)
		{
			// Everybody can be placed in the play cell
			foreach(DeckBehavior deck in playCells)
			{
				if (deck.Deck == targetDeck)
				{
					// The target deck has no cards, or the target card has a higher rank and different color
					if(targetDeck.Cards.Count == 0 || (targetDeck.TopCard.Color != card.Color && card.Number + 1 == targetDeck.TopCard.Number))
					{
						// Size of the dragged run: the card at index 3 in a 7-card pile gives 4.
						int cardCount = sourceDeck.Cards.Count - sourceDeck.Cards.IndexOf(card);
						int maxCards = 40;
						if (cardCount <= maxCards)
						{						
							Move m = new Move(sourceDeck, targetDeck);
							// Queued from bottom to top so the run keeps its order when moved.
							for (int i = sourceDeck.Cards.IndexOf(card) ; i < sourceDeck.Cards.Count; i++)
								m.Cards.Enqueue(sourceDeck.Cards[i]);
							
							DoMove(m);
							
							// Enable drag on the new top card of the freecell
							if (sourceDeck == freeCells[1].Deck && freeCells[1].Deck.HasCards)
								freeCells[1].Deck.TopCard.IsDragable = true;
								
							return true;
						}
					}
				}
			}
			
			// Only aces and the next card of the same suit can be placed in the goal cells
			foreach(DeckBehavior deck in goalCells)
			{
				if (deck.Deck == targetDeck && topCard)
				{
					// The target deck has no cards
					if (targetDeck.Cards.Count == 0)
					{
						if (card.Rank == CardRank.Ace)
						{
							switch (card.Suit)
							{
								// ParticlesOnCard is indexed Clubs 0, Diamonds 1, Hearts 2, Spades
								// 3, so it needs four entries.
								case CardSuit.Clubs: deck.ParticlesOnCard[0].Play(); break;
								case CardSuit.Diamonds: deck.ParticlesOnCard[1].Play(); break;
								case CardSuit.Hearts: deck.ParticlesOnCard[2].Play(); break;
								case CardSuit.Spades: deck.ParticlesOnCard[3].Play(); break;
							}

							DoMove(new Move(card, targetDeck) { IsToGoalDeck = true });
							
							// Enable drag on the new top card of the freecell
							if (sourceDeck == freeCells[1].Deck && freeCells[1].Deck.HasCards)
								freeCells[1].Deck.TopCard.IsDragable = true;
							
							return true;
						}
					}
					else if(targetDeck.TopCard.Suit == card.Suit && card.Number - 1 == targetDeck.TopCard.Number)
					{
						switch (card.Suit)
						{
							case CardSuit.Clubs: deck.ParticlesOnCard[0].Play(); break;
							case CardSuit.Diamonds: deck.ParticlesOnCard[1].Play(); break;
							case CardSuit.Hearts: deck.ParticlesOnCard[2].Play(); break;
							case CardSuit.Spades: deck.ParticlesOnCard[3].Play(); break;
						}

						DoMove(new Move(card, targetDeck) { IsToGoalDeck = true });
							
						// Enable drag on the new top card of the freecell
						if (sourceDeck == freeCells[1].Deck && freeCells[1].Deck.HasCards)
							freeCells[1].Deck.TopCard.IsDragable = true;
							
						return true;
					}
				}
			}
		}
	
		return false;
	}

#region Moving
	private void DoMove(Move move)
	{
		foreach (Card c in move.Cards)
		{
			CardBehavior cb = GameBehavior.Instance.GetCardBehavior(c);
			
			bool toGoalDeck = false;
			
			// If moving card to a goal deck, play alternate sound
			foreach (DeckBehavior goalDeck in goalCells)
			{
				if (goalDeck.Deck == move.TargetDeck)
				{
					toGoalDeck = true;				
					placeAceSound.Play();
				}
			}
			
			if (!toGoalDeck)
			{
				placeCardSound.Play();
			}
			
			cb.GetComponent<Renderer>().sortingOrder = 1000;

			// Changing a card's deck raises DeckChanged, which lays out the target deck.
			c.Deck = move.TargetDeck;
		}		

		// One entry per move, whatever its card count. The step display shows moves.Count.
		moves.Push(move);

		// The waste's new top card can be dragged, however the card above it left.
		if (move.SourceDeck == freeCells[1].Deck && freeCells[1].Deck.HasCards)
			freeCells[1].Deck.TopCard.IsDragable = true;
		
		// Check if game has been won
		// Don't update dragables if won
		if (!hasWon)
		{
			CalculateDragableCards();
			CheckWin();
		}
	}
#endregion
	
#region Click
	public void OnCardClick(Card card)
	{
		if (gamePaused || hasWon)
			return;

		// Check if freecell
		if (freeCells[0].Deck == card.Deck)
		{
			// Swap the decks around
			swapCardSound.Play();
			// Moves one card from the draw pile to the waste face up. Only the waste top stays
			// draggable.
			freeCells[0].Deck.Draw(freeCells[1].Deck, 1);
			freeCells[1].Deck.TopCard.Visible = true;
			freeCells[1].Deck.TopCard.IsDragable = true;
			
			if (freeCells[1].Deck.Cards.Count > 1)
				freeCells[1].Deck.Cards[freeCells[1].Deck.Cards.Count - 2].IsDragable = false;
			
			return;
		}
		
		// Check if playcell
		foreach(DeckBehavior deck in playCells)
		{
			// Clicking a face-down top card of a column turns it over.
			if (card.Deck == deck.Deck && card.Deck.TopCard == card && !card.Visible)
			{
				card.Visible = true;
				card.IsDragable = true;
				
				swapCardSound.Play();
			}
		}
	}
	
	public void OnDeckClick(Deck deck)
	{
		if (gamePaused)
			return;

		// Reset of freecells
		if (freeCells[0].Deck == deck)
		{
			// Only once the draw pile is empty does a click bring the whole waste back, face down.
			if (!freeCells[0].Deck.HasCards)
			{
				freeCells[1].Deck.Draw(freeCells[0].Deck, freeCells[1].Deck.Cards.Count);
				
				foreach(Card c in freeCells[0].Deck.Cards)
					c.Visible = false;
			}
		}
	}
	
	public void OnDoubleClick(Card card)
	{
		if (gamePaused || hasWon)
			return;

		// A card already home stays: only the top card of a column or of the waste goes home.
		foreach (DeckBehavior deck in goalCells)
			if (deck.Deck == card.Deck)
				return;

		// A double click sends a pile's top card home when it fits.
		if (card.Deck.TopCard == card)
			CheckDeck(card.Deck);
	}
#endregion
	
#region Check Wins
	private bool CheckWin()
	{
		foreach(DeckBehavior db in goalCells)
		{
			// Won once every goal pile holds 13 cards.
			if (db.Deck.Cards.Count < 13)
			{
				return false;
			}
		}
		
		// Must run before hasWon is set, because SavePlaythrough records only while hasWon is
		// false. It also needs at least one move and more than 10 seconds of play.
		SavePlaythrough(true);
		
		hasWon = true;
		shuffleSound.Play();
		
		activateOnWin.Activate(null);
		
		return true;
	}
	
	public void SavePlaythrough(bool won)
	{
		if (!hasWon && moves.Count > 0 && gameDuration > 10)
		{
			SolitaireStats.stats.SavePlaythrough(won, gameDuration, moves.Count);
		}
	}
	
	private IEnumerator DoWinAnimation()
	{
		yield return new WaitForSeconds(0.5f);
		redoMoves.Clear();
		while(hasWon)
		{
			if (isRedoing)
			{
				// Redo last move
				if (redoMoves.Count > 0)
				{
					Redo();
				}
				else
				{
					isRedoing = false;
				}
			}
			else
			{
				// Undo
				if (moves.Count > 0)
				{
					Undo();
				}
				else
				{
					isRedoing = true;
				}
			}
		
			yield return new WaitForSeconds(0.15f);
		}
	}
#endregion

#region Dragable Card Calculation
	/// <summary>
	/// Walks each column from the top down. A card stays draggable while every card below it so far
	/// is visible, one rank higher and of the other colour. After the first break, every card below
	/// is locked. A chain is capped at maxCardsInCell cards.
	/// </summary>
	protected void CalculateDragableCards()
	{
		// Go through cells and check if bottom cards are dragable
		int maxCardsInCell = 50;
		foreach(DeckBehavior db in playCells)
		{
			bool dragable = true;
			int cardInChain = 0;
			for(int i = db.Cards.Count - 1; i >= 0; i--)
			{
				if(!db.Cards[i].Visible)
				{
					db.Cards[i].IsDragable = false;
					dragable = false;
				}
				else
				{
					// Only face-up cards have Enabled changed.
					db.Cards[i].Enabled = dragable;
					db.Cards[i].IsDragable = dragable;
					
					if (dragable)
					{
						if(i != 0)
						{
							if(!db.Cards[i-1].Visible || IsWrongPlacement(db.Cards[i], db.Cards[i-1]) || cardInChain >= maxCardsInCell - 1)
							{
								dragable = false;
							}
						}
						cardInChain++;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// False when card1 may lie on card2, for example a red 6 on a black 7.
	/// </summary>
	public bool IsWrongPlacement(Card card1, Card card2)
	{
		if (card1.Color != card2.Color && card1.Number + 1 == card2.Number)
		{
			return false;
		}
		
		return true;
	}
#endregion

#region Undo and Redo
	public void Undo()
	{
	}
	
	private void Redo()
	{
	}
#endregion

	/// <summary>
	/// Each pile gives at most one card per pass, with 0.2 seconds after each move. A new pass
	/// starts while any pass moved a card and the game is not won. The draw pile's top card is face
	/// down, so it is never taken. After each wait the pass waits on while the game is paused, and
	/// ends once a new game was dealt.
	/// </summary>
	public IEnumerator CheckForFoundationMoves()
	{
		bool recurse = false;
		Game game = Game;
		
		// Stupid simple way of checking which card can be put into it's foundation
		foreach (DeckBehavior deck in freeCells)
		{
			if (CheckDeck(deck.Deck))
			{
				
				yield return new WaitForSeconds(0.2f);
				while (gamePaused)
					yield return null;
				if (Game != game)
					yield break;
				recurse = true;
			}
		}

		foreach (DeckBehavior deck in playCells)
		{
			if (CheckDeck(deck.Deck))
			{
				yield return new WaitForSeconds(0.2f);
				while (gamePaused)
					yield return null;
				if (Game != game)
					yield break;
				recurse = true;
			}
		}

		// Try for more moves if the game is not won
		if (recurse && !hasWon)
			StartCoroutine(CheckForFoundationMoves());
	}

	private bool CheckDeck(Deck deck)
	{
		if (deck.HasCards && deck.TopCard.Visible)
		{
			// Handle Aces when calculating the first move in a suit
			if (deck.TopCard.Rank == CardRank.Ace)
			{
				foreach (DeckBehavior grandSlamDeck in goalCells)
				{
					if(!grandSlamDeck.Deck.HasCards)
					{
						// An ace goes to the first empty goal pile.
						DoMove(new Move(deck.TopCard, grandSlamDeck.Deck) { IsToGoalDeck = true });
						return true;
					}
				}
			}
		
			foreach (DeckBehavior grandSlamDeck in goalCells)
			{
				if (grandSlamDeck.Deck.HasCards)
				{
					// Other cards need the goal pile of their suit topped by the next lower
					// number.
					if (grandSlamDeck.Deck.TopCard.Suit == deck.TopCard.Suit && grandSlamDeck.Deck.TopCard.Number == deck.TopCard.Number - 1)
					{
						DoMove(new Move(deck.TopCard, grandSlamDeck.Deck) { IsToGoalDeck = true });
						return true;
					}
				}
			}
		}
		return false;
	}
}
