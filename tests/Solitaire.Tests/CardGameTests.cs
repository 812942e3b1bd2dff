/*
 * Tests the card framework end to end. Build registers a scene with a camera, a button manager, a
 * TestGame, card input, a pooled card manager and one TestSpot per stack string, then loads it,
 * deals the cards and runs half a second so they settle. Tests drive input through Pointer, Click
 * and Drag, which turn world points into screen points and step the host. They then check card
 * state, the game's move count and the shared static log. Every hook writes to that one static
 * log, so each test depends on Build clearing it just before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Activators;
using Buttons2D;
using CardGame;
using UnityEngine;
using Xunit;

namespace Solitaire.Tests
{
	/// <summary>
	/// The card framework (jobs C1..C9) in a scene built in code, as a game using it would lay it
	/// out, driven through host frames and host input.
	/// </summary>
	public class CardGameTests : HostFixture
	{
		/// <summary>Every hook the framework reached, in order.</summary>
		static readonly List<string> log = new List<string>();

		/// <summary>A game on the framework: records the hooks a real game would override.</summary>
		public class TestGame : CardBaseGame
		{
			/// <summary>
			/// What CanAutoComplete reports; C7 turns it on before the second drag so that move
			/// unlocks the auto-complete button.
			/// </summary>
			public bool autoReady;
			/// <summary>
			/// Gates CanDoubleClick; it starts true so a quick second press reaches DoubleClick
			/// unless a test turns it off.
			/// </summary>
			public bool allowDouble = true;
			/// <summary>
			/// Logs "double" with the card's stack index; C2 expects CA_Complete to reach this hook
			/// as "double 0".
			/// </summary>
			public override void DoubleClick(CardInstance instance) { log.Add("double " + instance.stackIndex); }
			public override bool CanDoubleClick(CardInstance instance) { return allowDouble; }
			public override bool CanAutoComplete() { return autoReady; }
			/// <summary>
			/// Logs "auto" and then defers to the base, so C7 can see the button reached the game
			/// without replacing the framework's behaviour.
			/// </summary>
			public override void AutoComplete() { log.Add("auto"); base.AutoComplete(); }
		}

		public class TestSpot : CardSpot
		{
			/// <summary>
			/// Logs the spot's name and the input ID; C4 expects -1 for the mouse and the finger ID
			/// 3 on a phone.
			/// </summary>
			public override void ClickSpot(int inputID) { log.Add(name + " click " + inputID); }
			/// <summary>
			/// Logs the index of the clicked card within this spot; in every logged click it
			/// follows the type's entry.
			/// </summary>
			public override void ClickedCardInStack(CardInstance instance) { log.Add(name + " card " + instance.stackIndex); }
		}

		public class TestType : CardType
		{
			/// <summary>
			/// Type-level click hook; the tests' logs show it firing first, before the spot's card
			/// hook.
			/// </summary>
			public override void ClickedCard(CardInstance instance) { log.Add("type " + instance.stackIndex); }
		}

		/// <summary>What the builder made.</summary>
		public class Rig
		{
			public TestGame game;
			public CardManager manager;
			public CardPlayerInput input;
			public TestType type;
			public AudioSource sound;
			public List<TestSpot> spots = new List<TestSpot>();
			/// <summary>
			/// Stack index 0 is the first card dealt for that spot, the bottom of the stack.
			/// </summary>
			public CardInstance Card(int spot, int index) { return spots[spot].cardStack[index]; }
		}

		/// <summary>
		/// The one scene builder: camera, button manager, game, card input, a manager with a pooled
		/// card prefab (4 cards), and a spot every 3 units from x = -3 per entry of stacks, dealt
		/// bottom to top ('U' face up, 'D' face down). dress adds or changes objects before Awake.
		/// </summary>
		static Rig Build(Action<Rig> dress, params string[] stacks)
		{
			// Clears hooks left over from an earlier test before anything new is built.
			log.Clear();
			Rig rig = new Rig();
			// The builder only runs when LoadScene is called, so the rig's fields are filled at
			// that moment; dress runs last so it can override any default set here.
			Host.RegisterScene("cards", () =>
			{
				// Sits at z = -10, in front of the spots at z = 0; Pointer uses Camera.main to map
				// world points to screen points.
				new GameObject("camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
				new GameObject("buttons").AddComponent<Button2DManager>();
				rig.game = new GameObject("game").AddComponent<TestGame>();
				rig.input = new GameObject("input").AddComponent<CardPlayerInput>();
				// C3 checks that a dragged card is at the pointer right after a single moved
				// frame, which needs this very high dragging speed.
				rig.input.draggingSpeed = 1000;
				rig.input.draggingStackOffset = new Vector3(0, -0.3f, 0);
				rig.type = new GameObject("type").AddComponent<TestType>();
				rig.type.frontSprite = Host.CreateSprite("front");
				rig.type.backSprite = Host.CreateSprite("back");
				rig.sound = rig.type.gameObject.AddComponent<AudioSource>();
				// One GameSound serves flip, start-move and end-move; C3 counts the plays on
				// rig.sound and expects two for one drop.
				rig.type.flipSound = rig.type.startMoveSound = rig.type.endMoveSound = rig.type.gameObject.AddComponent<GameSounds.GameSound>();

				GameObject prefab = Host.CreatePrefab("card");
				CardInstance card = prefab.AddComponent<CardInstance>();
				card.cardRenderer = prefab.AddComponent<SpriteRenderer>();
				// The same box is both the exact and the easy collider. It is 1 by 1.4 units,
				// matching each spot's box.
				card.cardCollider = card.cardEasyCollider = prefab.AddComponent<BoxCollider2D>();
				((BoxCollider2D)card.cardCollider).size = new Vector2(1, 1.4f);
				// The borrowed layer IDs are 1 while moving and 2 while grabbed. C3 sees 2 while
				// dragging, 1 while gliding back and 0 once home.
				card.movingLayer = Layer(prefab, 1);
				card.grabbedLayer = Layer(prefab, 2);
				card.moveSpeed = card.rotateSpeed = 30;
				card.flipSpeed = card.hideFadeSpeed = card.hoverOverScaleSpeed = 10;
				card.hoverOverScale = new Vector3(1.2f, 1.2f, 1);
				card.maxHomeDist = 0.25f;
				// A pickUpTime of 0.2 s is why C3 and Drag hold for 0.3 s before moving. A press
				// right after a full click falls inside the 0.3 s doubleClickTime.
				card.pickUpTime = 0.2f;
				card.singleClickTime = 0.15f;
				card.doubleClickTime = 0.3f;
				card.moveEndSoundPreDist = 0.1f;
				rig.manager = new GameObject("cards").AddComponent<CardManager>();
				rig.manager.poolPrefab = card;
				// C1 checks that the pool starts at these four cards and grows by one when a fifth
				// card is taken.
				rig.manager.poolSize = 4;

				for (int i = 0; i < stacks.Length; i++)
				{
					TestSpot spot = new GameObject("spot" + i).AddComponent<TestSpot>();
					// Spots sit 3 units apart starting at -3: spot0 at x = -3, spot1 at 0, spot2
					// at 3. Their 1-unit-wide boxes never overlap.
					spot.transform.position = new Vector3(-3 + 3 * i, 0, 0);
					spot.spotCollider = spot.spotEasyCollider = spot.gameObject.AddComponent<BoxCollider2D>();
					((BoxCollider2D)spot.spotCollider).size = new Vector2(1, 1.4f);
					spot.cardStack = new List<CardInstance>();
					// Both offsets step each card 0.3 units down, so the second card of a stack
					// rests at the spot's y - 0.3, as C3 checks.
					spot.stackingFaceUpOffset = spot.stackingFaceDownOffset = new Vector3(0, -0.3f, 0);
					rig.spots.Add(spot);
				}
				if (dress != null)
					dress(rig);
			});
			// Loading runs the registered builder; cards can only be dealt after this, once the
			// manager and spots exist.
			Host.LoadScene("cards");
			for (int i = 0; i < stacks.Length; i++)
			{
				foreach (char face in stacks[i])
				{
					// Each card is taken from the pool, given the shared type, flipped by its
					// letter without animation and placed. Any letter other than 'U' is dealt face
					// down.
					CardInstance card = rig.manager.GetNewCard();
					card.SetType(rig.type);
					card.Flip(face == 'U' ? CardFlip.up : CardFlip.down, false);
					card.MoveCardToSpot(rig.spots[i], true, false, false);
				}
			}
			// Half a second lets the dealt cards settle before tests measure them. The log is
			// cleared again so only hooks from the test's own input count.
			Host.Run(0.5f);
			log.Clear();
			return rig;
		}

		/// <summary>A child renderer of the prefab whose sorting layer a card borrows.</summary>
		static SpriteRenderer Layer(GameObject prefab, int layer)
		{
			GameObject child = new GameObject("layer" + layer);
			child.transform.parent = prefab.transform;
			SpriteRenderer r = child.AddComponent<SpriteRenderer>();
			// This child renderer only carries a sorting layer ID for the card to copy; no sprite
			// is set on it.
			r.sortingLayerID = layer;
			return r;
		}

		/// <summary>Feeds the pointer at a world point for one frame: a mouse, or finger 3 on a phone.</summary>
		static void Pointer(Vector3 world, TouchPhase phase)
		{
			// Converts through the main camera so tests can work in world coordinates while the
			// host receives pixel positions.
			Vector3 s = Camera.main.WorldToScreenPoint(world);
			if (GameUtility.GetPlatform() == PlatformType.Mobile)
			{
				// The given phase is fed for one frame. The finger then stays down as Stationary,
				// or is lifted for Ended and Canceled, the two phases at or above Ended.
				Host.SetTouches(new Touch(3, s, Vector2.zero, phase));
				Host.Step();
				Host.SetTouches(phase >= TouchPhase.Ended ? new Touch[0] : new[] { new Touch(3, s, Vector2.zero, TouchPhase.Stationary) });
				return;
			}
			Host.SetMouse(s.x, s.y);
			// A mouse move changes only the position. Began presses button 0, and any other phase
			// except Moved releases it.
			if (phase != TouchPhase.Moved)
				Host.SetMouseButton(0, phase == TouchPhase.Began);
			Host.Step();
		}

		/// <summary>Presses and releases in two frames.</summary>
		static void Click(Vector3 world)
		{
			Pointer(world, TouchPhase.Began);
			Pointer(world, TouchPhase.Ended);
		}

		/// <summary>Holds on from past pickUpTime, moves to, and releases at to.</summary>
		static void Drag(Vector3 from, Vector3 to)
		{
			Pointer(from, TouchPhase.Began);
			// 0.3 s is past the 0.2 s pickUpTime, so the card is already being dragged when the
			// pointer moves.
			Host.Run(0.3f);
			Pointer(to, TouchPhase.Moved);
			Pointer(to, TouchPhase.Ended);
		}

		static Vector3 At(Component c, float dy = 0) { return c.transform.position + new Vector3(0, dy, 0); }

		/// <summary>Within the distance at which a gliding card counts as home (0.001 squared).</summary>
		static void Near(Vector3 expected, Vector3 actual)
		{
			// The bound applies to the squared distance, so it allows about 0.033 units of error
			// (the square root of 0.0011).
			Assert.True((expected - actual).sqrMagnitude <= 0.0011f, expected + " expected, was " + actual);
		}

		/// <summary>A button at x = 6 with its response, as a scene lays one out.</summary>
		static Button2D Button<T>(string name, float y, Action<T> set) where T : Button2DResponse
		{
			GameObject go = new GameObject(name);
			go.transform.position = new Vector3(6, y, 0);
			// This default-sized box is what a Click at the button's position hits.
			go.AddComponent<BoxCollider2D>();
			Button2D button = go.AddComponent<Button2D>();
			set(go.AddComponent<T>());
			return button;
		}

		/// <summary>Enables (1) or disables (0) target when activated.</summary>
		static Activation Enabler(GameObject target, int index)
		{
			// The Act_Enable is added to the target itself, so the activation enables or disables
			// the object it sits on.
			return new Activation { activator = target.AddComponent<Act_Enable>(), activationIndex = index };
		}

		[Fact]
		public void C1_PoolHandsOutFreeCardsGrowsWhenEmptyAndTakesThemBack()
		{
			// An empty stack string makes one spot with no cards, leaving all 4 pooled cards free.
			Rig rig = Build(null, "");
			Assert.Equal(4, rig.manager.currentPoolSize);
			Assert.All(rig.manager.currentCardPool, c => Assert.False(c.gameObject.activeSelf));
			Assert.All(rig.manager.currentCardPool, c => Assert.Same(rig.manager.transform, c.transform.parent));

			// Five requests against a pool of four: the test expects five distinct active cards,
			// with the pool grown to five rather than reusing a card in play.
			List<CardInstance> taken = Enumerable.Range(0, 5).Select(i => rig.manager.GetNewCard()).ToList();
			Assert.Equal(5, taken.Distinct().Count());
			Assert.Equal(5, rig.manager.currentPoolSize);
			Assert.All(taken, c => Assert.True(c.gameObject.activeSelf));

			taken[2].DestroyCard();
			// After one step the destroyed card is inactive and is handed out again, so the pool
			// stays at five.
			Host.Step();
			Assert.False(taken[2].gameObject.activeSelf);
			Assert.Same(taken[2], rig.manager.GetNewCard());
			Assert.Equal(5, rig.manager.currentPoolSize);

			// A card destroyed in a spot leaves it, and can come back to it.
			taken[0].MoveCardToSpot(rig.spots[0], true, false, false);
			// There is no step between the destroy and the check, so the card leaves its spot at
			// once and the spot can take a new card straight away.
			taken[0].DestroyCard();
			Assert.Empty(rig.spots[0].cardStack);
			Assert.True(rig.manager.GetNewCard().MoveCardToSpot(rig.spots[0], true, false, false));
		}

		[Fact]
		public void C2_QueuedActionsRunInOrderAfterSummedDelaysThenCallBackOnce()
		{
			Rig rig = Build(null, "U", "");
			CardInstance card = rig.Card(0, 0);
			int calls = 0;
			// Delays add up along the queue: the move lands at 0.2 s, the flip at 0.5 s and the
			// completion at 0.6 s. The checks at 0.15, 0.25, 0.45, 0.55 and 0.65 s fall between
			// these points.
			CardManager.AddActionToQueue(new CA_Move(card, rig.spots[1], 0.2f, false));
			// CAT_SpotIndex targets whichever card is at index 0 of spot1 when the flip runs,
			// which by then is the moved card.
			CardManager.AddActionToQueue(new CA_Flip(new CAT_SpotIndex(rig.spots[1], 0), CardFlip.down, 0.3f, false));
			// The test expects this completion to reach the game's DoubleClick for the card,
			// logged as "double 0" at 0.65 s.
			CardManager.AddActionToQueue(new CA_Complete(card, 0.1f));
			// The callback queues the next batch and sets that batch's callback.
			CardManager.SetQueueCallback(() =>
			{
				calls++;
				CardManager.AddActionToQueue(new CA_Flip(card, CardFlip.toggle, 0.1f, false));
				CardManager.SetQueueCallback(() => calls += 10);
			});

			Host.Run(0.15f);
			Assert.True(rig.manager.isExecutingActions);
			Assert.Same(rig.spots[0], card.currentSpot);
			Host.Run(0.1f);
			Assert.Same(rig.spots[1], card.currentSpot);
			Host.Run(0.2f);
			Assert.True(card.facingUp);
			Host.Run(0.1f);
			Assert.False(card.facingUp);
			Assert.Empty(log);
			Host.Run(0.1f);
			Assert.Equal(new[] { "double 0" }, log);
			Assert.Equal(1, calls);
			// The second batch's single toggle runs 0.1 s later, and its own callback then adds
			// 10, giving 11 calls.
			Host.Run(0.2f);
			Assert.True(card.facingUp);
			Assert.Equal(11, calls);
			Assert.False(rig.manager.isExecutingActions);

			// This batch has no callback set, so the count stays at 11. A callback fires once and
			// is not reused for later batches.
			CardManager.AddActionToQueue(new CA_Flip(card, CardFlip.toggle, 0.1f, false));
			Host.Run(0.2f);
			Assert.False(card.facingUp);
			Assert.Equal(11, calls);
		}

		[Theory]
		[InlineData(RuntimePlatform.WindowsPlayer)]
		[InlineData(RuntimePlatform.Android)]
		public void C3_HeldCardLiftsFollowsThePointerAndDropsOnASpotOrGlidesBack(RuntimePlatform platform)
		{
			// The platform decides how Pointer sends input: the mouse on Windows, finger 3 touches
			// on Android.
			Host.Platform = platform;
			Rig rig = Build(null, "U", "U");
			CardInstance card = rig.Card(0, 0);

			Pointer(At(card), TouchPhase.Began);
			// 0.1 s is still under pickUpTime, so the card is not dragged yet; after 0.3 s in all,
			// it is.
			Host.Run(0.1f);
			Assert.False(card.beingDragged);
			Host.Run(0.2f);
			Assert.True(card.beingDragged);
			Assert.Equal(2, card.cardRenderer.sortingLayerID);
			Pointer(new Vector3(-1, 2, 0), TouchPhase.Moved);
			Near(new Vector3(-1, 2, 0), card.transform.position);

			// Releasing over spot1 moves the card there at once and counts one move. The glide to
			// 0.3 below the spot's first card takes place over the next second.
			Pointer(At(rig.spots[1]), TouchPhase.Ended);
			Assert.Same(rig.spots[1], card.currentSpot);
			Assert.Equal(1, rig.game.moves);
			Host.Run(1);
			Near(At(rig.spots[1], -0.3f), card.transform.position);
			// The test expects two plays on the shared AudioSource by the time this drop has
			// finished gliding.
			Assert.Equal(2, rig.sound.playCount);

			// Releasing at (-4, 3) is over no spot, so the card stays in spot1. Right after
			// release it is still high up on the moving layer 1, then glides home to layer 0, and
			// the move count does not change.
			Drag(At(card), new Vector3(-4, 3, 0));
			Assert.Same(rig.spots[1], card.currentSpot);
			Assert.False(card.beingDragged);
			Assert.True(card.transform.position.y > 1);
			Assert.Equal(1, card.cardRenderer.sortingLayerID);
			Host.Run(1);
			Near(At(rig.spots[1], -0.3f), card.transform.position);
			Assert.Equal(0, card.cardRenderer.sortingLayerID);
			Assert.Equal(1, rig.game.moves);

			// A touch the system cancels lets the cards go as a release does.
			Pointer(At(card), TouchPhase.Began);
			Host.Run(0.3f);
			// Only Android can send Canceled; Windows uses Ended. Either way the card must end up
			// no longer dragged.
			Pointer(At(card), platform == RuntimePlatform.Android ? TouchPhase.Canceled : TouchPhase.Ended);
			Assert.False(card.beingDragged);
		}

		[Theory]
		[InlineData(RuntimePlatform.WindowsPlayer, -1)]
		[InlineData(RuntimePlatform.Android, 3)]
		public void C4_ClicksReachTheTypeAndSpotDoubleClicksTheGameEmptySpotsClickSpot(RuntimePlatform platform, int inputID)
		{
			// inputID is the value ClickSpot reports: -1 for the mouse, the finger ID 3 on a
			// phone.
			Host.Platform = platform;
			Rig rig = Build(null, "UU", "");
			CardInstance top = rig.Card(0, 1);

			Click(At(top));
			Assert.Equal(new[] { "type 1", "spot0 card 1" }, log);
			// Waiting 0.5 s, past doubleClickTime, stops the next click from pairing with this
			// one.
			Host.Run(0.5f);
			log.Clear();

			Click(At(top));
			// This press comes right after a full click, inside the 0.3 s window. On the press
			// itself the game's DoubleClick is logged after the two single-click hooks.
			Pointer(At(top), TouchPhase.Began);
			Assert.Equal(new[] { "type 1", "spot0 card 1", "double 1" }, log);
			Pointer(At(top), TouchPhase.Ended);
			log.Clear();

			// spot1 holds no cards, so the press lands on the spot and ClickSpot logs the input
			// ID.
			Click(At(rig.spots[1]));
			Assert.Equal(new[] { "spot1 click " + inputID }, log);
		}

		[Fact]
		public void C5_StackLaysOutFlipsAtZeroWidthGrowsOnHoverFadesWhenHidden()
		{
			// Face-down cards step 0.2 down and face-up cards 0.5 down, and each card is turned 90
			// degrees more than the card below it.
			Rig rig = Build(r =>
			{
				r.spots[0].stackingFaceDownOffset = new Vector3(0, -0.2f, 0);
				r.spots[0].stackingFaceUpOffset = new Vector3(0, -0.5f, 0);
				r.spots[0].stackingRotationalOffset = new Vector3(0, 0, 90);
			}, "DUU");
			CardInstance[] c = rig.spots[0].cardStack.ToArray();
			// Each step uses the card below: c[1] sits 0.2 below the face-down c[0]. For c[2], the
			// face-up step (0, -0.5) is rotated by c[1]'s 90 degrees into (0.5, 0), and c[2] ends
			// at 180 degrees.
			Near(At(rig.spots[0], -0.2f), c[1].transform.position);
			Near(At(rig.spots[0], -0.2f) + new Vector3(0.5f, 0, 0), c[2].transform.position);
			Assert.Equal(180, c[2].transform.eulerAngles.z, 1);
			// Sorting order follows the stack index, with the bottom card lowest.
			Assert.Equal(new[] { 0, 1, 2 }, c.Select(x => x.cardRenderer.sortingOrder));
			Assert.Equal("back", c[0].cardRenderer.sprite.name);

			// The flip narrows the card along x. The loop waits, for at most 60 frames, until the
			// sprite has swapped at zero width, and the card then widens back to 1.
			c[2].Flip(CardFlip.down);
			int frames = 0;
			while (c[2].cardRenderer.sprite.name == "front" && frames++ < 60)
				Host.Step();
			Assert.Equal(0, c[2].transform.localScale.x);
			Host.Run(0.5f);
			Assert.Equal(1, c[2].transform.localScale.x);

			// This point is over c[1] where c[2] does not cover it. The test expects no growth
			// there, but growth to hoverOverScale 1.2 over c[2], the top card.
			Pointer(c[1].transform.position + new Vector3(-0.3f, 0, 0), TouchPhase.Moved);
			Host.Run(0.5f);
			Assert.Equal(1, c[1].transform.localScale.x);
			Pointer(c[2].transform.position, TouchPhase.Moved);
			Host.Run(0.5f);
			Assert.Equal(1.2f, c[2].transform.localScale.x, 3);

			// Hiding fades the renderer's colour; within a second its red channel falls below
			// 0.01.
			c[0].hidden = true;
			Host.Run(1);
			Assert.True(c[0].cardRenderer.color.r < 0.01f);
		}

		[Fact]
		public void C6_MovesTextFollowsTheMoveCount()
		{
			SpriteText text = null;
			// The text and CardMovesUI are made in dress so they exist when the scene wakes. The
			// text shows 0 before any move and 1 after one drop.
			Rig rig = Build(r =>
			{
				text = new GameObject("moves").AddComponent<SpriteText>();
				text.gameObject.AddComponent<CardMovesUI>().movesText = text;
			}, "U", "");
			Assert.Equal("0", text.text);
			Drag(At(rig.Card(0, 0)), At(rig.spots[1]));
			Assert.Equal("1", text.text);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void C7_AutoCompleteUnlocksNotifiesBlinksRunsAndLocksWhenTheGameEnds(bool victory)
		{
			BR_SolitaireAutoComplete auto = null;
			GameObject popup = null;
			Button2D button = null;
			Rig rig = Build(r =>
			{
				popup = new GameObject("popup");
				popup.SetActive(false);
				AutoCompleteNotification note = new GameObject("note").AddComponent<AutoCompleteNotification>();
				// When the notification shows, it enables the popup with index 1.
				note.popupActivation = Enabler(popup, 1);
				button = Button<BR_SolitaireAutoComplete>("auto", 3, b =>
				{
					auto = b;
					b.toggleRenderer = b.gameObject.AddComponent<SpriteRenderer>();
					b.toggleTime = 0.25f;
					b.notification = note;
				});
			}, "U", "");
			// While autoReady is false, a move leaves the button locked and the popup hidden.
			Drag(At(rig.Card(0, 0)), At(rig.spots[1]));
			Assert.True(button.locked);
			Assert.False(popup.activeSelf);

			rig.game.autoReady = true;
			// Once autoReady is true, the next move unlocks the button and shows the popup. With
			// toggleTime 0.25 the renderer is on at 0.3 s and off at 0.55 s.
			Drag(At(rig.Card(1, 0)), At(rig.spots[0]));
			Assert.False(button.locked);
			Assert.True(popup.activeSelf);
			Host.Run(0.3f);
			Assert.True(auto.toggleRenderer.enabled);
			Host.Run(0.25f);
			Assert.False(auto.toggleRenderer.enabled);

			// Clicking the unlocked button calls the game's AutoComplete. Either ending locks the
			// button again, and the renderer is off 0.3 s later.
			Click(button.transform.position);
			Assert.Equal(new[] { "auto" }, log);
			if (victory)
				rig.game.Victory();
			else
				rig.game.Defeat();
			Assert.True(button.locked);
			Host.Run(0.3f);
			Assert.False(auto.toggleRenderer.enabled);
		}

		[Fact]
		public void C8_PauseResumeAndUrlButtonsPauseAndResumeAroundTheirActivations()
		{
			GameObject menu = null;
			Button2D pause = null, resume = null, url = null;
			Rig rig = Build(r =>
			{
				new GameObject("web").AddComponent<WebURL>();
				menu = new GameObject("menu");
				menu.SetActive(false);
				// Pause enables the menu and resume disables it. The url button runs Act_URL, then
				// disables the menu through its after-activation.
				pause = Button<BR_SolitairePauseAct>("pause", 3, b => { b.pause = b.onlyInProgress = true; b.activateOnClick = Enabler(menu, 1); });
				resume = Button<BR_SolitairePauseAct>("resume", 1, b => b.activateOnClick = Enabler(menu, 0));
				url = Button<BR_SolitaireURL>("url", -1, b =>
				{
					b.activateOnClick = new Activation { activator = b.gameObject.AddComponent<Act_URL>() };
					((Act_URL)b.activateOnClick.activator).URL = "http://example.org/more";
					b.activateAfter = Enabler(menu, 0);
				});
			}, "U");

			Click(pause.transform.position);
			Assert.True(rig.game.paused);
			Assert.True(menu.activeSelf);
			// After the pause click, the button manager's input lock must be off again.
			Assert.False(Button2DManager.manager.lockInput);
			Click(resume.transform.position);
			Assert.False(rig.game.paused);
			Assert.False(menu.activeSelf);

			Click(pause.transform.position);
			// The url click leaves the game unpaused, the menu hidden and input unlocked, and the
			// opened address shows up in the captured output.
			Click(url.transform.position);
			Assert.False(rig.game.paused);
			Assert.False(menu.activeSelf);
			Assert.Contains("OpenURL: http://example.org/more", output.ToString());
			Assert.False(Button2DManager.manager.lockInput);
		}

		[Fact]
		public void C9_SubmitTimeOnAPhoneWaitsForTheLinkSubmitsOnceAndShowsTheBoard()
		{
			// DataLink is reset here and internetActive is set in dress; both are static, so an
			// earlier test cannot decide the button's state.
			Host.Platform = RuntimePlatform.Android;
			DataLinks.DataLink.Reset();
			DataLinks.DataLinkLB board = new DataLinks.DataLinkLB { id = "time" };
			Button2D button = null;
			Rig rig = Build(r =>
			{
				DataLinks.DataLink.internetActive = false;
				button = Button<Bt2DR_SubmitTime>("submit", 3, b => b.leaderboard = board);
			}, "");
			// Without a link the button stays locked even after 3 s. Once internetActive is true,
			// it unlocks within the next 3 s.
			Assert.True(button.locked);
			Host.Run(3);
			Assert.True(button.locked);

			DataLinks.DataLink.internetActive = true;
			Host.Run(3);
			Assert.False(button.locked);
			// One click submits the game time once, within 0.02 s, and locks the button with input
			// left unlocked. The score also appears as its own line in the output.
			Click(button.transform.position);
			Assert.Single(board.submittedScores);
			Assert.Equal(rig.game.gameTime, board.submittedScores[0], 0.02f);
			Assert.True(button.locked);
			Assert.False(Button2DManager.manager.lockInput);
			Assert.Contains("Leaderboard time: " + board.submittedScores[0], output.ToString().Split('\n'));

			// A later click on the locked button submits nothing more.
			Host.Run(4);
			Click(button.transform.position);
			Assert.Single(board.submittedScores);
			Assert.True(button.locked);
		}

		[Fact]
		public void AFailedSubmitUnlocksInputAndKeepsTheButton()
		{
			// With no link, a click submits nothing, yet the button stays unlocked and the button
			// manager's input lock ends up off.
			DataLinks.DataLink.internetActive = false;
			DataLinks.DataLinkLB board = new DataLinks.DataLinkLB { id = "time" };
			Button2D button = null;
			Build(r => button = Button<Bt2DR_SubmitTime>("submit", 3, b => b.leaderboard = board), "");
			Click(button.transform.position);
			Assert.Empty(board.submittedScores);
			Assert.False(button.locked);
			Assert.False(Button2DManager.manager.lockInput);
		}

		/// <summary>
		/// Each row gives the faces, the stacking type, stackedPickup, pickupFaceUpOnly, the
		/// pressed index and how many cards are lifted from it upward. topOnly lifts only the top
		/// card and nothing when a lower card is pressed. any lifts the pressed card alone, or with
		/// stackedPickup that card and every card above it. none lifts nothing. Face-up-only pickup
		/// lifts nothing from the face-down bottom card.
		/// </summary>
		[Theory]
		[InlineData("UUU", CardSpot.StackingType.topOnly, false, false, 2, 1)]
		[InlineData("UUU", CardSpot.StackingType.topOnly, false, false, 1, 0)]
		[InlineData("UUU", CardSpot.StackingType.any, false, false, 1, 1)]
		[InlineData("UUU", CardSpot.StackingType.any, true, false, 1, 2)]
		[InlineData("UUU", CardSpot.StackingType.none, true, false, 2, 0)]
		[InlineData("DUU", CardSpot.StackingType.any, true, true, 0, 0)]
		[InlineData("DUU", CardSpot.StackingType.any, true, true, 1, 2)]
		public void PickUpFollowsTheSpotsStackingRules(string faces, CardSpot.StackingType stacking, bool stacked, bool faceUpOnly, int pressed, int lifted)
		{
			Rig rig = Build(r =>
			{
				r.spots[0].stackingType = stacking;
				r.spots[0].stackedPickup = stacked;
				r.spots[0].pickupFaceUpOnly = faceUpOnly;
			}, faces);
			// The card above sits 0.3 lower, so its 0.7 half-height covers this card only up to
			// 0.4 above its centre. Pressing at 0.6 hits this card and still lies inside its own
			// 0.7 half-height.
			Pointer(At(rig.Card(0, pressed), 0.6f), TouchPhase.Began);
			Host.Run(0.3f);
			Assert.Equal(Enumerable.Range(pressed, lifted), rig.spots[0].cardStack.Where(c => c.beingDragged).Select(c => c.stackIndex));
		}

		/// <summary>
		/// Each row gives spot1's stack, dropOnFaceUpOnly, maxStack and whether spot1 takes the
		/// card. Face-up-only refuses a face-down top card and takes a face-up one. With maxStack
		/// 0, a spot already holding a card still takes the drop. maxStack 1 refuses a spot holding
		/// one card but takes an empty one.
		/// </summary>
		[Theory]
		[InlineData("D", true, 0, false)]
		[InlineData("U", true, 0, true)]
		[InlineData("D", false, 0, true)]
		[InlineData("U", false, 1, false)]
		[InlineData("", false, 1, true)]
		public void DropOnFaceUpOnlyAndMaxStackDecideWhetherTheDropIsTakenAndCounted(string target, bool faceUpOnly, int maxStack, bool taken)
		{
			Rig rig = Build(r =>
			{
				r.spots[1].dropOnFaceUpOnly = faceUpOnly;
				r.spots[1].maxStack = maxStack;
			}, "U", target);
			CardInstance card = rig.Card(0, 0);
			Drag(At(card), At(rig.spots[1]));
			Assert.Same(taken ? rig.spots[1] : rig.spots[0], card.currentSpot);
			// A refused drop glides back and does not count as a move.
			Assert.Equal(taken ? 1 : 0, rig.game.moves);
		}

		/// <summary>
		/// spot2 moves to x = 1.2, next to spot1 at 0, and spot1's easy collider becomes a circle
		/// of radius 2. The release at x = 1 is 0.2 from spot2 and 1 from spot1. spot2 takes the
		/// card when it allows placing, otherwise spot1 does, and either way one move counts.
		/// </summary>
		[Theory]
		[InlineData(true, 2)]
		[InlineData(false, 1)]
		public void DropGoesToTheNearestSpotThatAccepts(bool nearestAccepts, int expected)
		{
			Rig rig = Build(r =>
			{
				r.spots[2].transform.position = new Vector3(1.2f, 0, 0);
				r.spots[1].spotEasyCollider = r.spots[1].gameObject.AddComponent<CircleCollider2D>();
				((CircleCollider2D)r.spots[1].spotEasyCollider).radius = 2;
				r.spots[2].defaultAllowPlacing = nearestAccepts;
			}, "U", "", "");
			CardInstance card = rig.Card(0, 0);
			Drag(At(card), new Vector3(1, 0, 0));
			Assert.Same(rig.spots[expected], card.currentSpot);
			Assert.Equal(1, rig.game.moves);
		}

		/// <summary>
		/// Each row gives the face-up step, maxHeight and the expected offset of the fifth card.
		/// Four steps of (0, -1) would reach -4; a max height of 2 squeezes that to -2, and the
		/// middle card lands halfway at -1. Four steps of 1 in x squeeze to 2. A maxHeight of zero
		/// leaves the stack at its full length of -4.
		/// </summary>
		[Theory]
		[InlineData(0, -1, 0, 2, 0, -2)]
		[InlineData(1, 0, 2, 0, 2, 0)]
		[InlineData(0, -1, 0, 0, 0, -4)]
		public void TallStacksSqueezeIntoMaxHeight(float dx, float dy, float maxX, float maxY, float topX, float topY)
		{
			Rig rig = Build(r =>
			{
				r.spots[0].stackingFaceUpOffset = new Vector3(dx, dy, 0);
				r.spots[0].maxHeight = new Vector2(maxX, maxY);
			}, "UUUUU");
			// One more second lets the cards glide to their squeezed positions.
			Host.Run(1);
			Near(At(rig.spots[0]) + new Vector3(topX, topY, 0), rig.Card(0, 4).transform.position);
			Near(At(rig.spots[0]) + new Vector3(topX, topY, 0) * 0.5f, rig.Card(0, 2).transform.position);
		}

		/// <summary>
		/// Input is blocked either by pausing the game or by a 2-second flip still running in the
		/// queue. No hook logs, the top card is never dragged and no move counts.
		/// </summary>
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void InputIsIgnoredWhilePausedOrWhileActionsRun(bool paused)
		{
			Rig rig = Build(null, "UU");
			if (paused)
				rig.game.PauseGame();
			else
				CardManager.AddActionToQueue(new CA_Flip(rig.Card(0, 0), CardFlip.toggle, 2, false));
			CardInstance top = rig.Card(0, 1);
			Click(At(top));
			Drag(At(top), new Vector3(3, 0, 0));
			Assert.Empty(log);
			Assert.False(top.beingDragged);
			Assert.Equal(0, rig.game.moves);
		}

		/// <summary>
		/// A 0.4 s gap is past the 0.3 s doubleClickTime. A 0.05 s gap is inside it, but
		/// CanDoubleClick returns false. Both cases log two single clicks with no "double" entry.
		/// </summary>
		[Theory]
		[InlineData(0.4f, true)]
		[InlineData(0.05f, false)]
		public void ASecondClickIsOnlyADoubleClickInsideTheWindowWhenAllowed(float gap, bool allowed)
		{
			Rig rig = Build(null, "U");
			rig.game.allowDouble = allowed;
			CardInstance card = rig.Card(0, 0);
			Click(At(card));
			Host.Run(gap);
			Click(At(card));
			Assert.Equal(new[] { "type 0", "spot0 card 0", "type 0", "spot0 card 0" }, log);
		}
	}
}
