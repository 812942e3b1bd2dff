using UnityEngine;
using System.Collections.Generic;
using Activators;
using Buttons2D;
using DataLinks;
using GameSounds;

namespace Patience
{
	/// <summary>
	/// The two scenes a player uses, "game" (the classic table) and "stats", made as a Unity scene
	/// would be: objects, components and their fields, and nothing else.
	/// </summary>
	public static class Scenes
	{
		/// <summary>Card size in world units; the columns leave a strip of each covered card.</summary>
		public const float CardWidth = 1f, CardHeight = 1.4f;

		/// <summary>
		/// Registers "game" (build index 0) and "stats" (1) with the host.
		/// </summary>
		public static void Register()
		{
			Host.RegisterScene("game", BuildGame);
			Host.RegisterScene("stats", BuildStats);
		}

		/// <summary>
		/// The table: draw pile and waste top left, four foundations top right, seven columns below,
		/// counters above and the buttons along the bottom.
		/// </summary>
		public static void BuildGame()
		{
			MakeCamera();
			Obj("button manager", 0, 0).AddComponent<Button2DManager>();
			MakeKeptObjects();
			Obj("mouse cursor", 0, 0).AddComponent<MouseCursorBehavior>();
			VolumeGroup effects = Obj("effects volume", 0, 0).AddComponent<VolumeGroup>();
			effects.groupName = "effects";

			GameObject cardPrefab = Host.CreatePrefab("card");
			cardPrefab.AddComponent<SpriteRenderer>();
			Box(cardPrefab, CardWidth, CardHeight);
			CardBehavior cardBehavior = cardPrefab.AddComponent<CardBehavior>();
			cardBehavior.pickCardSound = Sound(cardPrefab, effects);

			GameObject table = Obj("table", 0, 0);
			GameBehavior game = table.AddComponent<GameBehavior>();
			game.CardPrefab = cardPrefab;
			string[] suits = { "spades", "hearts", "diamonds", "clubs" };
			game.CardSprites = new Sprite[53];
			for (int i = 0; i < 52; i++)
				game.CardSprites[i] = Host.CreateSprite(suits[i / 13] + " " + (i % 13 + 1));
			game.CardSprites[52] = Host.CreateSprite("back");

			PatienceBehaviour patience = table.AddComponent<PatienceBehaviour>();
			patience.hiddenCard = game.CardSprites[52];
			patience.freeCells = new[] { Pile("draw pile", -4.5f, 3.2f, 0), Pile("waste", -3f, 3.2f, 0) };
			patience.goalCells = new DeckBehavior[4];
			string[] particleSuits = { "clubs", "diamonds", "hearts", "spades" };
			for (int i = 0; i < 4; i++)
			{
				DeckBehavior goal = Pile("foundation " + (i + 1), 0f + 1.5f * i, 3.2f, 0);
				goal.ParticlesOnCard = new ParticleSystem[4];
				for (int p = 0; p < 4; p++)
					goal.ParticlesOnCard[p] = Obj(particleSuits[p] + " particles", 0, 0, goal.transform).AddComponent<ParticleSystem>();
				patience.goalCells[i] = goal;
			}
			patience.playCells = new DeckBehavior[7];
			for (int i = 0; i < 7; i++)
			{
				patience.playCells[i] = Pile("column " + (i + 1), -4.5f + 1.5f * i, 1.2f, -0.3f);
				patience.playCells[i].maxCardsSpace = 14;
			}
			patience.Dealer = Obj("dealer", -4.5f, 3.2f).AddComponent<DeckBehavior>();
			patience.Dealer.transform.position = new Vector3(-4.5f, 3.2f, 1);
			patience.Dealer.StaticDeck = true;

			patience.shuffleSound = Sound(Obj("shuffle sound", 0, 0), effects);
			patience.placeAceSound = Sound(Obj("place ace sound", 0, 0), effects);
			patience.swapCardSound = Sound(Obj("swap card sound", 0, 0), effects);
			patience.placeCardSound = Sound(Obj("place card sound", 0, 0), effects);
			patience.stepsText = new[] { Text("steps text", -2f, 4.5f, "0") };
			patience.timeText = new[] { Text("time text", 2f, 4.5f, "0:00") };
			patience.pauseColorFadeTime = 0.5f;
			patience.activateOnWin = Act(Hidden("won text", "You won!"), 1);

			Activator leaving = Hidden("leaving text", "Leaving...");
			MobileESCGame back = Obj("back key", 0, 0).AddComponent<MobileESCGame>();
			back.act = Act(leaving, 1);
			back.sceneLoad = "stats";

			Button("auto fill button", -4.5f, -4.3f).gameObject.AddComponent<AutoFillButton>();
			PauseButton pause = Button("pause button", -1.5f, -4.3f).gameObject.AddComponent<PauseButton>();
			// A shade over the table fades in and out; PauseButton waits for the fade to finish.
			GameObject shadeObject = Obj("pause shade", 0, 0);
			shadeObject.transform.position = new Vector3(0, 0, -50);
			shadeObject.AddComponent<SpriteRenderer>().sprite = Host.CreateSprite("shade");
			Act_Fade2D shade = shadeObject.AddComponent<Act_Fade2D>();
			shade.opacityOptions = new List<float> { 0f, 0.7f };
			shade.fadeSpeed = 2f;
			pause.onPause = Act(shade, 1);
			pause.onUnpause = Act(shade, 0);
			Button("restart button", 1.5f, -4.3f).gameObject.AddComponent<RestartButton>();
			GameObject quit = Button("quit button", 4.5f, -4.3f).gameObject;
			quit.AddComponent<QuitButton>();
			SceneButton(quit, "stats", leaving);
		}

		/// <summary>
		/// The stats screen: three tabs (all time, month, day), the counts and best lists, and the
		/// delete, sync and back buttons. The button manager comes along from "game".
		/// </summary>
		public static void BuildStats()
		{
			MakeCamera();
			MakeKeptObjects();
			SolitaireStatScreen screen = Obj("stat screen", 0, 0).AddComponent<SolitaireStatScreen>();
			screen.titleRenderer = Obj("title", 0, 4.3f).AddComponent<SpriteRenderer>();
			screen.titleSprites = new List<Sprite> { Host.CreateSprite("title all time"), Host.CreateSprite("title this month"), Host.CreateSprite("title today") };
			screen.tabRenderer = Obj("tab marker", 0, 0).transform;
			screen.tabRenderer.gameObject.AddComponent<SpriteRenderer>();
			screen.tabTargets = new List<Transform>();
			screen.menuModeButtons = new List<Button2D>();
			string[] tabs = { "all time tab", "month tab", "day tab" };
			for (int i = 0; i < 3; i++)
			{
				Button2D tab = Button(tabs[i], -3f + 3f * i, 3.3f);
				SolitaireStatButton statButton = tab.gameObject.AddComponent<SolitaireStatButton>();
				statButton.screen = screen;
				statButton.mode = i;
				screen.menuModeButtons.Add(tab);
				screen.tabTargets.Add(tab.transform);
			}
			screen.winsText = Text("wins text", -3f, 2f, "");
			screen.lossesText = Text("losses text", 0f, 2f, "");
			screen.ratioText = Text("ratio text", 3f, 2f, "");
			screen.timeTexts = new List<SpriteText>();
			screen.movesTexts = new List<SpriteText>();
			for (int i = 0; i < 5; i++)
			{
				screen.timeTexts.Add(Text("best time " + (i + 1), -2f, 1f - 0.8f * i, ""));
				screen.movesTexts.Add(Text("best steps " + (i + 1), 2f, 1f - 0.8f * i, ""));
			}

			Button("delete save button", -4.5f, -4.3f).gameObject.AddComponent<BR_SolitaireDeleteSave>()
				.activateOnClick = Act(Hidden("deleting text", "Deleting..."), 1);
			SubmitResponseMessage message = Obj("submit message", 0, -3.3f).AddComponent<SubmitResponseMessage>();
			message.popupAnimation = message.gameObject.AddComponent<Animator>();
			message.messageRenderer = message.gameObject.AddComponent<SpriteRenderer>();
			message.successSprite = Host.CreateSprite("scores sent");
			message.failSprite = Host.CreateSprite("scores not sent");
			Button("sync scores button", 0f, -4.3f).gameObject.AddComponent<SyncSolitaireScores>().responseMessage = message;
			SceneButton(Button("back button", 4.5f, -4.3f).gameObject, "game", Hidden("loading text", "Loading..."));
		}

		/// <summary>
		/// The stats keeper (with its two leaderboards) and the meta game: kept through loads, and
		/// a later copy in another scene destroys itself, so each scene can hold one. They must be
		/// there again after BR_SolitaireDeleteSave destroys the kept ones and reloads the scene.
		/// </summary>
		static void MakeKeptObjects()
		{
			SolitaireStats stats = Obj("stats", 0, 0).AddComponent<SolitaireStats>();
			stats.maxBestTrackingCount = 5;
			stats.timeLeaderboard = new DataLinkLB { id = "best time" };
			stats.movesLeaderboard = new DataLinkLB { id = "best steps" };
			GameStuff.BaseMetaGame meta = Obj("meta game", 0, 0).AddComponent<GameStuff.BaseMetaGame>();
			meta.mainMenuScene = "game";
			// Its serialized mode list is empty in these scenes.
			typeof(GameStuff.BaseMetaGame).GetField("gameModes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.SetValue(meta, new List<GameStuff.BaseMetaGameMode>());
		}

		static void MakeCamera()
		{
			Camera camera = Obj("camera", 0, 0).AddComponent<Camera>();
			camera.transform.position = new Vector3(0, 0, -100);
			camera.orthographicSize = 5;
		}

		static GameObject Obj(string name, float x, float y, Transform parent = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent;
			go.transform.position = new Vector3(x, y, 0);
			return go;
		}

		static BoxCollider2D Box(GameObject go, float width, float height)
		{
			BoxCollider2D box = go.AddComponent<BoxCollider2D>();
			box.size = new Vector2(width, height);
			return box;
		}

		static DeckBehavior Pile(string name, float x, float y, float spacerY)
		{
			GameObject go = Obj(name, x, y);
			Box(go, CardWidth, CardHeight);
			DeckBehavior deck = go.AddComponent<DeckBehavior>();
			deck.cardSpacerY = spacerY;
			return deck;
		}

		static GameSound Sound(GameObject go, VolumeGroup group)
		{
			go.AddComponent<AudioSource>();
			GameSound sound = go.AddComponent<GameSound>();
			sound.volumeGroup = group;
			return sound;
		}

		static SpriteText Text(string name, float x, float y, string text)
		{
			SpriteText spriteText = Obj(name, x, y).AddComponent<SpriteText>();
			spriteText.text = text;
			return spriteText;
		}

		/// <summary>A text that starts hidden, with an Act_Enable that shows (1) or hides (0) it.</summary>
		static Activator Hidden(string name, string text)
		{
			SpriteText spriteText = Text(name, 0, 0, text);
			spriteText.gameObject.SetActive(false);
			return spriteText.gameObject.AddComponent<Act_Enable>();
		}

		static Activation Act(Activator activator, int index)
		{
			return new Activation { activator = activator, activationIndex = index };
		}

		static Button2D Button(string name, float x, float y)
		{
			GameObject go = Obj(name, x, y);
			Box(go, 2f, 0.6f);
			return go.AddComponent<Button2D>();
		}

		/// <summary>A Button2DR_Scene that shows the activator's text, then loads the scene.</summary>
		static void SceneButton(GameObject go, string scene, Activator activator)
		{
			Button2DR_Scene response = go.AddComponent<Button2DR_Scene>();
			response.loadScene = scene;
			response.activateOnClick = Act(activator, 1);
		}
	}
}
