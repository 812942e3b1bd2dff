/*
 * Plays the classic table through Session, which builds the start's scenes, turns screen points
 * into clicks and drags, and steps frames, and then inspects the piles of PatienceBehaviour.
 * freeCells holds the draw and waste piles, goalCells the foundations and playCells the columns.
 * Place and NearlyWon move cards directly to set up positions, and ColumnMove finds a legal move
 * in the seeded deal. The theory tests at the end call CardDrag and SavePlaythrough directly
 * instead of going through input.
 */
using System;
using System.Linq;
using Buttons2D;
using Cards.Data;
using Patience;
using UnityEngine;
using Xunit;

namespace Solitaire.Tests
{
	/// <summary>
	/// The classic table (jobs T1..T13) in the start's own scenes, played with host input at screen
	/// points from the camera, then the drop and save rules those jobs rest on.
	/// </summary>
	public class PatienceTests : HostFixture
	{
		/// <summary>
		/// Set by Begin, and again after each Restart and Begin.
		/// </summary>
		PatienceBehaviour game;

		/// <summary>Builds the start's scenes through Scenes.Register and lets the deal settle.</summary>
		void Begin(int seed = 7, bool phone = false)
		{
			// Seeding before the session starts makes the deal repeat; T1 relies on seed 7 giving
			// the same layout after a restart.
			Host.Seed(seed);
			if (phone)
				Host.Platform = RuntimePlatform.Android;
			new Session(output).Begin();
			game = PatienceBehaviour.Instance;
		}

		static Vector2 At(Card card)
		{
			// VisiblePoint gives a point where the card's collider can be clicked; .Value throws
			// when the card has none.
			return Session.VisiblePoint(GameBehavior.Instance.GetCardBehavior(card).GetComponent<BoxCollider2D>()).Value;
		}

		static Vector2 At(string name)
		{
			return Session.ScreenPoint(Named(name).transform.position);
		}

		static GameObject Named(string name)
		{
			return Host.SceneObjects.First(go => go.name == name);
		}

		static void Click(Vector2 p)
		{
			// Settling after each click lets animations and moves finish before the test reads the
			// table.
			Session.Click(p.x, p.y);
			Session.Frames(Session.SettleFrames);
		}

		static void DoubleClick(Card card)
		{
			Vector2 p = At(card);
			// The first click gets no settle frames, so the two clicks land close enough together
			// to count as a double click.
			Session.Click(p.x, p.y);
			Click(p);
		}

		static void Drag(Vector2 from, Vector2 to)
		{
			Session.Drag(from.x, from.y, to.x, to.y);
			Session.Frames(Session.SettleFrames);
		}

		/// <summary>
		/// Free cell 0 is the draw pile and free cell 1 the waste.
		/// </summary>
		Deck Draw { get { return game.freeCells[0].Deck; } }
		Deck Waste { get { return game.freeCells[1].Deck; } }
		string Text(string name) { return Named(name).GetComponent<SpriteText>().text; }
		/// <summary>
		/// Parses the on-screen counter, so it checks what the player sees, not an internal field.
		/// </summary>
		int Steps { get { return int.Parse(Text("steps text")); } }
		static SolitaireStats.TimeSpanStats All { get { return SolitaireStats.stats.time_All; } }

		string Layout()
		{
			// Each card is written as suit and number, followed by + when face up or - when face
			// down, with piles separated by "|", so two layouts are equal only when the same cards
			// lie the same way in the same places.
			return string.Join("|", game.freeCells.Concat(game.goalCells).Concat(game.playCells)
				.Select(d => string.Join(",", d.Cards.Select(c => c.Suit + "" + c.Number + (c.Visible ? "+" : "-")))));
		}

		/// <summary>A column's top card that may go on another column's top: (card, target column).</summary>
		Tuple<Card, DeckBehavior> ColumnMove()
		{
			// Returns the first pair in column order whose tops fit; the seeded deal used by these
			// tests has one, otherwise it throws.
			foreach (DeckBehavior from in game.playCells)
				foreach (DeckBehavior to in game.playCells)
					if (!game.IsWrongPlacement(from.Deck.TopCard, to.Deck.TopCard))
						return Tuple.Create(from.Deck.TopCard, to);
			throw new InvalidOperationException("no column move in this deal");
		}

		Card Find(CardSuit suit, int number)
		{
			return game.Game.Cards.First(c => c.Suit == suit && c.Number == number);
		}

		/// <summary>Puts a card face up and draggable on top of a pile, as a position to play from.</summary>
		static void Place(Card card, DeckBehavior pile)
		{
			Deck old = card.Deck;
			// Moving the card reparents it directly, without a drag, so no step is counted.
			card.Deck = pile.Deck;
			card.Visible = true;
			card.IsDragable = true;
			// The cards that lay above it hang on it; lay the old pile out again.
			GameBehavior.Instance.GetDeckBehavior(old).UpdateCardBehaviors();
		}

		/// <summary>
		/// After more than 10 s of play: every card on its foundation but the kings of the last
		/// kingsLeft suits, which lie face up on the first columns.
		/// </summary>
		void NearlyWon(int kingsLeft)
		{
			// 660 frames; T12's best time of 11 to 13 s shows that this is past the 10 s a counted
			// game needs.
			Session.Frames(11 * 60);
			// Numbers go from the outside loop, so each foundation receives ace to queen in order;
			// kings of the last kingsLeft suits go to columns, for example kingsLeft 1 puts only
			// suit index 3 on playCells[0].
			for (int n = 1; n <= 13; n++)
				for (int s = 0; s < 4; s++)
				{
					Card card = Find((CardSuit)(s + 1), n);
					Place(card, n == 13 && s >= 4 - kingsLeft ? game.playCells[s - 4 + kingsLeft] : game.goalCells[s]);
				}
			Session.Frames(Session.SettleFrames);
		}

		[Fact]
		public void T1_DealsSevenColumnsAndTheDrawPileTheSameForTheSameSeed()
		{
			Begin();
			for (int i = 0; i < 7; i++)
			{
				// Column i holds i + 1 cards, 28 in all, and only its top is face up.
				Assert.Equal(i + 1, game.playCells[i].Cards.Count);
				Assert.Equal(new[] { true }, game.playCells[i].Cards.Where(c => c.Visible).Select(c => c == game.playCells[i].Deck.TopCard));
			}
			Assert.Equal(24, Draw.Cards.Count(c => !c.Visible));
			Assert.Equal(24, Draw.Cards.Count);
			Assert.False(Waste.HasCards || game.goalCells.Any(g => g.Deck.HasCards));
			Assert.Equal(52, game.Game.Cards.Distinct().Count());
			string first = Layout();

			// Two deals with seed 123 must match each other and differ from the seed 7 deal.
			game.StartCoroutine(game.NewGame(123));
			Session.Frames(Session.SettleFrames);
			string other = Layout();
			game.StartCoroutine(game.NewGame(123));
			Session.Frames(Session.SettleFrames);
			Assert.Equal(other, Layout());
			Assert.NotEqual(first, other);

			Restart();
			Begin();
			Assert.Equal(first, Layout());
		}

		[Fact]
		public void T2_DrawPileTurnsOneCardToTheWasteAndAnEmptyPileTakesTheWasteBack()
		{
			Begin();
			Card top = Draw.TopCard;
			Click(At(top));
			Assert.Same(top, Waste.TopCard);
			Assert.True(top.Visible && top.IsDragable);
			Click(At(Draw.TopCard));
			Assert.False(top.IsDragable);
			Assert.True(Waste.TopCard.IsDragable);
			while (Draw.HasCards)
				Click(At(Draw.TopCard));
			Assert.Equal(24, Waste.Cards.Count);

			// Clicking the empty draw pile turns the whole waste back face down, so the first card
			// drawn is on top again.
			Click(At("draw pile"));
			Assert.Equal(24, Draw.Cards.Count(c => !c.Visible));
			Assert.False(Waste.HasCards);
			Assert.Same(top, Draw.TopCard);
		}

		[Fact]
		public void T3_ClickOnAFaceDownColumnTopTurnsItOver()
		{
			Begin();
			Tuple<Card, DeckBehavior> move = ColumnMove();
			Deck column = move.Item1.Deck;
			Drag(At(move.Item1), At(move.Item2.Deck.TopCard));
			Card hidden = column.TopCard;
			Assert.False(hidden.Visible || hidden.IsDragable);
			Click(At(hidden));
			Assert.True(hidden.Visible && hidden.IsDragable);
			// Sprite names give the face: "back" for a hidden card, otherwise the lowercase suit
			// and number.
			Assert.Equal("back", GameBehavior.Instance.GetCardBehavior(column.Cards[0]).cardRenderer.sprite.name);
			Assert.Equal(hidden.Suit.ToString().ToLower() + " " + hidden.Number, GameBehavior.Instance.GetCardBehavior(hidden).cardRenderer.sprite.name);
		}

		[Fact]
		public void T4_DropOnAFittingColumnMovesAndCountsAnyOtherDropSnapsBack()
		{
			Begin();
			Tuple<Card, DeckBehavior> move = ColumnMove();
			Card card = move.Item1;
			Deck from = card.Deck;
			// A column other than the source and the fitting target, on which the card does not
			// fit.
			DeckBehavior wrong = game.playCells.First(d => d.Deck != from && d != move.Item2 && game.IsWrongPlacement(card, d.Deck.TopCard));
			Vector3 home = GameBehavior.Instance.GetCardBehavior(card).transform.position;
			Drag(At(card), At(wrong.Deck.TopCard));
			Assert.Same(from, card.Deck);
			// A refused drop returns the card to its exact former position and counts no step.
			Assert.True(home == GameBehavior.Instance.GetCardBehavior(card).transform.position);
			Assert.Equal(0, Steps);

			Drag(At(card), At(move.Item2.Deck.TopCard));
			Assert.Same(move.Item2.Deck, card.Deck);
			Assert.Equal(1, Steps);
		}

		[Fact]
		public void T5_AnAceThenTheNextOfItsSuitGoToAFoundationAndItsParticlePlays()
		{
			Begin();
			Card ace = Find(CardSuit.Hearts, 1), two = Find(CardSuit.Hearts, 2);
			Place(two, game.freeCells[1]);
			Place(ace, game.freeCells[1]);
			Session.Frames(Session.SettleFrames);
			DeckBehavior goal = game.goalCells[2];
			Drag(At(ace), At("foundation 3"));
			Drag(At(two), At(ace));
			Assert.Equal(new[] { ace, two }, goal.Cards);
			// The foundation's particle at index 2 played once for each card it took; the others
			// did not play.
			Assert.Equal(2, goal.ParticlesOnCard[2].playCount);
			Assert.Equal(0, goal.ParticlesOnCard[0].playCount + goal.ParticlesOnCard[1].playCount + goal.ParticlesOnCard[3].playCount);
			Assert.Equal(2, Steps);
		}

		[Fact]
		public void T6_DoubleClickSendsATopCardHome()
		{
			Begin();
			Card ace = Find(CardSuit.Clubs, 1), covered = Find(CardSuit.Spades, 1);
			Place(covered, game.playCells[6]);
			Place(ace, game.playCells[6]);
			Session.Frames(Session.SettleFrames);
			// The spade ace is covered, so a double click leaves it in place.
			DoubleClick(covered);
			Assert.Same(game.playCells[6].Deck, covered.Deck);

			DoubleClick(ace);
			Assert.Same(game.goalCells[0].Deck, ace.Deck);
			// An ace already home stays on its foundation.
			DoubleClick(ace);
			Assert.Same(game.goalCells[0].Deck, ace.Deck);
			Assert.Equal(1, Steps);
		}

		/// <summary>The waste card under an ace that a double click or the auto-fill sends home.</summary>
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void SendingTheWasteTopHomeLeavesTheNextWasteCardDraggable(bool autoFill)
		{
			Begin();
			Card under = Find(CardSuit.Clubs, 9), ace = Find(CardSuit.Hearts, 1);
			Place(under, game.freeCells[0]);
			Click(At("draw pile"));
			Place(ace, game.freeCells[0]);
			Click(At("draw pile"));
			// The ace now lies on the waste above it, so the club nine may not be dragged until
			// the ace leaves.
			Assert.False(under.IsDragable);
			if (autoFill)
				Click(At("auto fill button"));
			else
				DoubleClick(ace);
			Assert.Same(game.goalCells[0].Deck, ace.Deck);
			Assert.Same(under, Waste.TopCard);
			Assert.True(under.IsDragable);
		}

		[Fact]
		public void T7_AutoFillSendsOneCardPerPileEachPassAFifthOfASecondApart()
		{
			Begin();
			NearlyWon(4);
			Vector2 p = At("auto fill button");
			Session.Click(p.x, p.y);
			Func<int> home = () => game.goalCells.Sum(g => g.Cards.Count);
			// The click sends one card home at once, 48 to 49; the next comes only after the 13
			// frames below.
			Assert.Equal(49, home());
			Session.Frames(13);
			Assert.Equal(50, home());
			// Paused, the auto-fill waits; pressed again, it goes on.
			Click(At("pause button"));
			Session.Frames(60);
			Assert.Equal(50, home());
			Click(At("pause button"));
			Session.Frames(60);
			Assert.Equal(52, home());
			Assert.True(game.hasWon);
		}

		[Fact]
		public void T8_CountersShowStepsAndPlayTimeWhichStopsWhilePaused()
		{
			Begin();
			Tuple<Card, DeckBehavior> move = ColumnMove();
			Drag(At(move.Item1), At(move.Item2.Deck.TopCard));
			Assert.Equal("1", Text("steps text"));
			Session.Frames(65 * 60);
			Assert.Equal("01:05", Text("time text"));
			Click(At("pause button"));
			string paused = Text("time text");
			Session.Frames(120);
			Assert.Equal(paused, Text("time text"));
		}

		[Fact]
		public void T9_PauseStopsInputAndFadesCardsToBlackUntilPressedAgain()
		{
			Begin();
			CardBehavior card = GameBehavior.Instance.GetCardBehavior(game.playCells[0].Deck.TopCard);
			Card ace = Find(CardSuit.Hearts, 1);
			Place(ace, game.playCells[1]);
			Click(At("pause button"));
			Session.Frames(30);
			Assert.Equal(Color.black, card.cardRenderer.color);
			Click(At(Draw.TopCard));
			Assert.False(Waste.HasCards);
			// Neither a double click, the auto-fill nor a click on the empty draw pile acts.
			DoubleClick(ace);
			Assert.Same(game.playCells[1].Deck, ace.Deck);
			Click(At("auto fill button"));
			Assert.Same(game.playCells[1].Deck, ace.Deck);
			// Empties the draw pile directly, so the click below tests an empty pile while paused.
			Draw.Draw(Waste, Draw.Cards.Count);
			Session.Frames(Session.SettleFrames);
			Click(At("draw pile"));
			Assert.False(Draw.HasCards);

			Click(At("pause button"));
			Session.Frames(30);
			// Unpausing fades the cards back to white over the same 30 frames.
			Assert.Equal(Color.white, card.cardRenderer.color);
			Assert.False(game.gamePaused);
			Click(At("draw pile"));
			Assert.True(Draw.HasCards);
			DoubleClick(ace);
			Assert.Same(game.goalCells[0].Deck, ace.Deck);
		}

		[Fact]
		public void T10_RestartRecordsALossAndDealsAgainButNotWhilePaused()
		{
			Begin();
			Tuple<Card, DeckBehavior> move = ColumnMove();
			Drag(At(move.Item1), At(move.Item2.Deck.TopCard));
			Session.Frames(11 * 60);
			Click(At("pause button"));
			string before = Layout();
			Click(At("restart button"));
			// While paused, restart changes nothing and records no loss.
			Assert.Equal(before, Layout());
			Assert.Equal(0, All.losses);

			Click(At("pause button"));
			Session.Frames(30);
			Click(At("restart button"));
			Assert.Equal(1, All.losses);
			// The loss is written to PlayerPrefs as well as the stats.
			Assert.Equal(1, PlayerPrefs.GetInt("all_losses", 0));
			Assert.NotEqual(before, Layout());
			Assert.Equal(0, Steps);
			Assert.Equal(24, Draw.Cards.Count);

			// An auto-fill still running at a restart ends with its deal.
			NearlyWon(4);
			Vector2 p = At("auto fill button");
			Session.Click(p.x, p.y);
			p = At("restart button");
			// The restart comes before the auto-fill's next pass; the ace placed afterwards
			// staying in its column shows that the auto-fill stopped.
			Session.Click(p.x, p.y);
			Card ace = Find(CardSuit.Hearts, 1);
			Place(ace, game.playCells[6]);
			Session.Frames(60);
			Assert.Same(game.playCells[6].Deck, ace.Deck);
			Assert.Equal(0, Steps);
		}

		[Fact]
		public void T11_QuitRecordsALossAndShowsTheStatsScreen()
		{
			Begin();
			Tuple<Card, DeckBehavior> move = ColumnMove();
			Drag(At(move.Item1), At(move.Item2.Deck.TopCard));
			Session.Frames(11 * 60);
			Click(At("quit button"));
			Assert.Equal("stats", Application.loadedLevelName);
			Assert.Equal("1", Text("losses text"));
			Assert.Equal("0", Text("wins text"));
			// The all-time tab is shown locked, as the selected one.
			Assert.True(Named("all time tab").GetComponent<Button2D>().locked);
		}

		[Fact]
		public void T12_TheLastCardHomeWinsRecordsItAndStopsInput()
		{
			Begin();
			NearlyWon(1);
			Assert.False(Named("won text").activeSelf);
			// NearlyWon(1) leaves only the last suit's king, on column 0, and its foundation is
			// goalCells[3].
			Card king = game.playCells[0].Deck.TopCard;
			Drag(At(king), At(game.goalCells[3].Deck.TopCard));
			Assert.True(game.hasWon);
			Assert.True(Named("won text").activeInHierarchy);
			Assert.Equal(1, All.wins);
			Assert.Equal(1, All.bestMoves[0]);
			Assert.InRange(All.bestTime[0], 11f, 13f);
			string time = Text("time text");
			Session.Frames(120);
			Assert.Equal(time, Text("time text"));
			Click(At("pause button"));
			Assert.False(game.gamePaused);
			// After the win, drags are refused.
			Assert.False(game.CardDrag(GameBehavior.Instance.GetCardBehavior(king), game.playCells[1].Deck));
		}

		[Fact]
		public void T13_BackKeyOnAPhoneRecordsALossRunsItsActivationAndLeaves()
		{
			Begin(7, true);
			Tuple<Card, DeckBehavior> move = ColumnMove();
			Drag(At(move.Item1), At(move.Item2.Deck.TopCard));
			Assert.Equal(1, Steps);
			Session.Frames(11 * 60);
			GameObject leaving = Named("leaving text");
			Host.PressKey(KeyCode.Escape);
			// Two frames give the key press time to run its activation and change scene.
			Session.Frames(2);
			Assert.True(leaving.activeSelf);
			Assert.Equal("stats", Application.loadedLevelName);
			Assert.Equal(1, All.losses);
		}

		/// <summary>Card a (suit, number) dropped on column 2 topped by b; b number 0: an empty column.</summary>
		[Theory]
		[InlineData(CardSuit.Hearts, 6, CardSuit.Spades, 7, true)]
		[InlineData(CardSuit.Hearts, 6, CardSuit.Diamonds, 7, false)]
		[InlineData(CardSuit.Hearts, 6, CardSuit.Spades, 8, false)]
		[InlineData(CardSuit.Spades, 5, CardSuit.Spades, 0, true)]
		public void ColumnDropNeedsTheOtherColourOneHigherOrAnEmptyColumn(CardSuit suit, int number, CardSuit onSuit, int onNumber, bool moves)
		{
			Begin();
			DeckBehavior target = game.playCells[1];
			// Moves every card of column 2 to the draw pile, so with onNumber 0 the column is
			// empty.
			while (target.Deck.HasCards)
				target.Deck.TopCard.Deck = Draw;
			if (onNumber > 0)
				Place(Find(onSuit, onNumber), target);
			Card card = Find(suit, number), above = Find(CardSuit.Clubs, 2);
			Place(card, game.playCells[0]);
			// The club two above travels with the card, so a move must carry both.
			Place(above, game.playCells[0]);

			Assert.Equal(moves, game.CardDrag(GameBehavior.Instance.GetCardBehavior(card), target.Deck));
			// Skips the target card b, when there is one, so that only the moved cards are
			// compared.
			Assert.Equal(moves ? new[] { card, above } : new Card[0], target.Cards.Skip(onNumber > 0 ? 1 : 0));
		}

		/// <summary>Card (suit, number) dropped on foundation 1 holding its suit up to held (0: empty).</summary>
		[Theory]
		[InlineData(CardSuit.Hearts, 1, 0, true, true)]
		[InlineData(CardSuit.Hearts, 2, 0, true, false)]
		[InlineData(CardSuit.Hearts, 3, 2, true, true)]
		[InlineData(CardSuit.Hearts, 4, 2, true, false)]
		[InlineData(CardSuit.Diamonds, 3, 2, true, false)]
		[InlineData(CardSuit.Hearts, 3, 2, false, false)]
		public void FoundationTakesAnAceThenTheNextOfItsSuitOnlyFromAPileTop(CardSuit suit, int number, int held, bool onTop, bool moves)
		{
			Begin();
			for (int n = 1; n <= held; n++)
				Place(Find(CardSuit.Hearts, n), game.goalCells[0]);
			Card card = Find(suit, number);
			Place(card, game.playCells[0]);
			if (!onTop)
				Place(Find(CardSuit.Clubs, 13), game.playCells[0]);

			Assert.Equal(moves, game.CardDrag(GameBehavior.Instance.GetCardBehavior(card), game.goalCells[0].Deck));
			Assert.Equal(moves, card.Deck == game.goalCells[0].Deck);
		}

		/// <summary>A loss is kept only after more than 10 s of play and at least one step, and not after a win.</summary>
		[Theory]
		[InlineData(10.5f, true, false, 1)]
		[InlineData(10f, true, false, 0)]
		[InlineData(60f, false, false, 0)]
		[InlineData(60f, true, true, 0)]
		public void SavePlaythroughKeepsOnlyPlayedGames(float seconds, bool stepped, bool won, int losses)
		{
			Begin();
			if (stepped)
			{
				Tuple<Card, DeckBehavior> move = ColumnMove();
				Assert.True(game.CardDrag(GameBehavior.Instance.GetCardBehavior(move.Item1), move.Item2.Deck));
			}
			// 10 s exactly keeps no loss; only more than 10 s, as in the 10.5 s case, does.
			game.gameDuration = seconds;
			game.hasWon = won;
			game.SavePlaythrough(false);
			Assert.Equal(losses, All.losses);
		}
	}
}
