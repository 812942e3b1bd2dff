/*
 * Tests the meta-game layer in two scenes built in code: Scenes registers a menu holding the meta
 * game, stats, levels and buttons, and a game scene holding the card round, its HUD and end popup,
 * then loads the menu. The mode helpers (Mode, ScoreRun, Siege) add mode components to the meta
 * object before Scenes registers them, so registration order sets each mode's index. Tests then
 * drive rounds through the static Round and Meta accessors, with Settle and Play stepping the
 * frames a scene change needs. Calling Restart and then Scenes again gives a new session on the
 * same PlayerPrefs file, which is how saved runs and high scores are checked.
 */
using System;
using System.Linq;
using Activators;
using Buttons2D;
using CardGame;
using DataLinks;
using GameLevels;
using GameStuff;
using UnityEngine;
using Xunit;

namespace Solitaire.Tests
{
	/// <summary>
	/// Game flow and game modes (jobs M1..M9) in a menu and a game scene built in code, then the
	/// rules of the meta game, the score run, the levels and the siege mode.
	/// </summary>
	public class GameFlowTests : HostFixture
	{
		/// <summary>
		/// Read on every use, so after a scene reload it returns the new round; M6 relies on this
		/// when it asserts that a restart gives a different instance.
		/// </summary>
		static CardBaseGame Round { get { return CardBaseGame.baseCardGame; } }
		/// <summary>
		/// M2 asserts that this one instance survives moving between scenes, so holding it across a
		/// scene change stays valid.
		/// </summary>
		static BaseMetaGame Meta { get { return BaseMetaGame.metaGame; } }

		/// <summary>
		/// Registers "menu" and "game" and loads "menu". The menu holds the meta game with the modes
		/// addModes puts on it, the stats, three levels played in "game" (the first unlocked), a
		/// button starting mode 0 and the completion panel; the game holds the card round, the HUD,
		/// the end popup, an exit button and what addToGame adds.
		/// </summary>
		static void Scenes(Action<GameObject> addModes, Action<GameObject> addToGame = null)
		{
			Host.RegisterScene("menu", () =>
			{
				// Click projects world positions through Camera.main, so every scene needs a
				// camera that sees the buttons at z 0.
				new GameObject("camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
				new GameObject("buttons").AddComponent<Button2DManager>();
				new GameObject("stats").AddComponent<SolitaireStats>();
				GameObject meta = new GameObject("meta");
				// addModes runs before the loop, so each mode it added is registered in component
				// order: the first one added is index 0, which Play(), the start button and
				// GetHighScore(0) use.
				BaseMetaGame game = meta.AddComponent<BaseMetaGame>();
				game.mainMenuScene = "menu";
				addModes(meta);
				foreach (BaseMetaGameMode mode in meta.GetComponents<BaseMetaGameMode>())
					game.AddGameMode(mode);
				LevelManager levels = new GameObject("levels").AddComponent<LevelManager>();
				// Exactly three levels: M4 expects a completed count of 3, and Segments reads
				// three segments per bar.
				for (int i = 0; i < 3; i++)
					levels.levelProxies.Add(new Level { sceneName = "game", unlocked = i == 0 });
				// The buttons sit at distinct x positions (start 0, exit 3, submit -3), so a click
				// at one centre hits only that collider.
				Button<GameModeButton>("start", 0);
				GameCompletionUI done = new GameObject("completion").AddComponent<GameCompletionUI>();
				// The target object starts inactive, so a test learns whether completion was
				// announced by reading its activeSelf.
				done.onAnnounceCompletion = Enabler("announced", 1);
				// Only a score run has a run total; M5 reads it from "run score".
				if (meta.GetComponent<GameMode_ScoreRun>() != null)
					done.completionScoreText = Text("run score");
			});
			Host.RegisterScene("game", () =>
			{
				new GameObject("camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
				new GameObject("input").AddComponent<CardPlayerInput>();
				new GameObject("cards").AddComponent<CardManager>();
				// One card spot with its own collider at (-6, 3), away from the buttons on the x
				// axis.
				CardSpot pile = new GameObject("pile").AddComponent<CardSpot>();
				pile.transform.position = new Vector3(-6, 3, 0);
				pile.spotCollider = pile.gameObject.AddComponent<BoxCollider2D>();
				GameObject round = new GameObject("round");
				// The round object also carries the end popup and is what addToGame receives, so
				// extras such as SRL_Cheats land beside CardBaseGame.
				round.AddComponent<CardBaseGame>();
				SpriteText t = Text("time");
				t.gameObject.AddComponent<GameTimeUI>().showText = t;
				t = Text("high");
				t.gameObject.AddComponent<HighscoreUI>().highscoreText = t;
				t = Text("score");
				t.gameObject.AddComponent<IncrScoreUI>().showText = t;
				t = Text("level");
				MetaProgressUI level = t.gameObject.AddComponent<MetaProgressUI>();
				level.progressText = t;
				// With minLength 2, level index 1 shows as "01" and index 2 as "02", while
				// MetaProgressHighUI below has no minimum and shows "2".
				level.minLength = 2;
				t = Text("best level");
				t.gameObject.AddComponent<MetaProgressHighUI>().progressText = t;
				EndGamePopup popup = round.AddComponent<EndGamePopup>();
				popup.timeText = Text("end time");
				popup.scoreText = Text("end score");
				popup.highscoreText = Text("end high");
				popup.progressionIndexText = Text("end level");
				popup.onHighscoreRecord = Enabler("record", 1);
				// The reset shares the "record" object's Act_Enable but keeps the default
				// activation index, so both the record and its reset act on the one object that M1
				// and M5 check.
				popup.onResetHighscoreRecord = new Activation { activator = popup.onHighscoreRecord.activator };
				// Index -1 makes this button leave the current mode; M2 clicks it to return to the
				// menu.
				Button<GameModeButton>("exit", 3).gameModeIndex = -1;
				if (addToGame != null)
					addToGame(round);
			});
			Host.LoadScene("menu");
			// One step builds the menu; by then a mode whose starting scene is "menu" is already
			// current, which M4 and M5 rely on.
			Host.Step();
		}

		static T Mode<T>(GameObject meta, string scene = "game") where T : BaseMetaGameMode
		{
			T mode = meta.AddComponent<T>();
			mode.startingModeScene = scene;
			return mode;
		}

		/// <summary>
		/// A run played in "game" and kept under the key "run"; with a lobby it starts there,
		/// without one it is the whole mode.
		/// </summary>
		static T ScoreRun<T>(GameObject meta, string lobby = null) where T : GameMode_ScoreRun
		{
			// Without a lobby the run starts straight in "game" and is itself the mode; with one
			// it starts in the lobby and must be begun with BeginStartNewGame, as in M5.
			T run = Mode<T>(meta, lobby ?? "game");
			run.gameplayScene = "game";
			run.playthroughIsGameMode = lobby == null;
			run.keepPlaythroughActive = run.savePlaythrough = true;
			// The save key that a later session reads back after Restart, as in M3 and
			// EndedRunIsSavedInactiveAndEndingItTwiceKeepsItsResult.
			run.persistanceKey = "run";
			return run;
		}

		static SpriteText Text(string name)
		{
			return new GameObject(name).AddComponent<SpriteText>();
		}

		/// <summary>An inactive object whose Act_Enable the activation runs with that index.</summary>
		static Activation Enabler(string name, int index)
		{
			GameObject o = new GameObject(name);
			// Starting inactive means activeSelf only turns true once the activation has run.
			o.SetActive(false);
			return new Activation { activator = o.AddComponent<Act_Enable>(), activationIndex = index };
		}

		static T Button<T>(string name, float x) where T : Button2DResponse
		{
			GameObject o = new GameObject(name);
			o.transform.position = new Vector3(x, 0, 0);
			// Click needs a collider at the object's position to hit.
			o.AddComponent<BoxCollider2D>();
			o.AddComponent<Button2D>();
			T response = o.AddComponent<T>();
			if (response is Button2DR_Activator act)
				act.activateOnClick = Enabler(name + " click", -1);
			return response;
		}

		static GameObject Find(string name)
		{
			// First throws when no object has the name and returns the earliest match when several
			// share it, as with the two "here" indicators in M5.
			return Host.SceneObjects.First(o => o.name == name);
		}

		static string Shown(string name)
		{
			return Find(name).GetComponent<SpriteText>().text;
		}

		static void Click(string name)
		{
			// Hover, press and release each get their own frame, so the button input sees a move,
			// a down and an up as separate events.
			Vector3 p = Camera.main.WorldToScreenPoint(Find(name).transform.position);
			Host.SetMouse(p.x, p.y);
			Host.Step();
			Host.SetMouseButton(0, true);
			Host.Step();
			Host.SetMouseButton(0, false);
			Host.Step();
		}

		/// <summary>Two frames: a requested scene loads, then its round sets up.</summary>
		static void Settle()
		{
			Host.Step();
			Host.Step();
		}

		static void Play(int mode = 0)
		{
			// Settle covers the scene load and the round set-up that follow starting a mode.
			Meta.StartGameMode(mode);
			Settle();
		}

		[Fact]
		public void M1_RoundFlowReachesTheModeAndTheHud()
		{
			Scenes(meta => Mode<BaseMetaGameMode>(meta));
			Play();
			Assert.Equal(GameStatus.inProgress, Round.status);
			Round.score = 40;
			// Pausing after 2.5 s and then running 1 s more freezes the clock at 0:02 rather than
			// 0:03.
			Host.Run(2.5f);
			Round.PauseGame();
			Host.Run(1f);
			Assert.Equal(new[] { "40", "0:02" }, new[] { Shown("score"), Shown("time") });
			Round.UnpauseGame();
			Round.Victory();
			Assert.Equal(GameStatus.victory, Round.status);
			// The end popup uses a two-digit minute, and shows the old high score of 0, which 40
			// beats, so "record" turns on.
			Assert.Equal(new[] { "00:02", "40", "0" }, new[] { Shown("end time"), Shown("end score"), Shown("end high") });
			Assert.True(Find("record").activeSelf);
			Round.QuitGame();
			Host.Step();
			Assert.Equal("menu", Application.loadedLevelName);
			Assert.Null(Meta.currentGameMode);
		}

		[Fact]
		public void M2_ModeButtonsStartAndExitAModeWithOneKeptMetaGame()
		{
			Scenes(meta => Mode<BaseMetaGameMode>(meta));
			BaseMetaGame kept = Meta;
			Click("start");
			// The click requests the scene change, and this extra step lets "game" load.
			Host.Step();
			Assert.Equal("game", Application.loadedLevelName);
			Assert.Same(kept.GetGameMode(0), kept.currentGameMode);
			Click("exit");
			Host.Step();
			Assert.Equal("menu", Application.loadedLevelName);
			Assert.Null(kept.currentGameMode);
			// After the menu loads a second time there is still only one BaseMetaGame, and it is
			// the one kept from before.
			Assert.Same(kept, UnityEngine.Object.FindObjectsOfType<BaseMetaGame>().Single());
		}

		[Fact]
		public void M3_ScoreRunIsSavedOnQuitAndContinuedInTheNextSession()
		{
			Scenes(meta => ScoreRun<GameMode_ScoreRun>(meta));
			Play();
			Round.score = 100;
			Round.Victory();
			Round.NextGame();
			Settle();
			Assert.Equal("02", Shown("level"));
			Round.score = 30;
			// With keepPlaythroughActive set, quitting keeps the run saved instead of ending it.
			Round.QuitGame();
			Host.Step();
			Assert.Equal("menu", Application.loadedLevelName);

			Restart();
			Scenes(meta => ScoreRun<GameMode_ScoreRun>(meta));
			Play();
			// The next session continues on level 02 with the 100 from the won level; the 30 from
			// the quit level is not added.
			Assert.Equal(new[] { "02", "100", "2" }, new[] { Shown("level"), Shown("score"), Shown("best level") });
		}

		[Fact]
		public void M4_LevelsArePlayedUnlockedAndTheirCompletionAnnounced()
		{
			Scenes(meta => Mode<GameMode_Levels>(meta, "menu"));
			Assert.NotNull(Meta.currentGameMode);
			LevelManager levels = LevelManager.manager;
			levels.StartLevel(levels.GetLevel(0));
			Settle();
			Round.score = 10;
			Round.Victory();
			Assert.True(levels.GetLevel(1).unlocked);
			Round.NextGame();
			Settle();
			Assert.Equal("02", Shown("level"));
			// A lost level restarted and then won counts as two plays, which gives the second
			// level played 2 and playthroughs 2 below.
			Round.Defeat();
			Round.RestartGame();
			Settle();
			Round.Victory();
			Round.NextGame();
			Settle();
			Round.Victory();
			Round.NextGame();
			Settle();
			// Winning the third and last level leads back to the menu and announces completion.
			Assert.Equal("menu", Application.loadedLevelName);
			Assert.True(Find("announced").activeSelf);
			Level second = levels.GetLevel(1);
			Assert.Equal(new[] { 2, 2, 3 }, new[] { second.played, second.playthroughs.Count, levels.GetCompletedCount() });
		}

		[Fact]
		public void M5_HudFollowsTheRunItsLevelsAndTheBar()
		{
			Scenes(meta => ScoreRun<GameMode_SRLevels>(meta, "menu"), round =>
			{
				GameObject segment = Host.CreatePrefab("segment");
				segment.AddComponent<SpriteRenderer>().sprite = Host.CreateSprite("never");
				SRL_ProgressBar_Color colors = new GameObject("colors").AddComponent<SRL_ProgressBar_Color>();
				colors.neverColor = new Color(1, 0, 0);
				colors.playedColor = Color.white;
				colors.completedColor = Color.black;
				SRL_ProgressBar_Sprite sprites = new GameObject("sprites").AddComponent<SRL_ProgressBar_Sprite>();
				sprites.neverSprite = segment.GetComponent<SpriteRenderer>().sprite;
				sprites.playedSprite = Host.CreateSprite("played");
				sprites.completedSprite = Host.CreateSprite("completed");
				foreach (SRL_ProgressBar bar in new SRL_ProgressBar[] { colors, sprites })
				{
					bar.segmentPrefab = segment;
					bar.seperatorPrefab = Host.CreatePrefab("separator");
					bar.pointA = bar.transform;
					bar.pointB = new GameObject("bar end").transform;
					bar.pointB.position = new Vector3(6, 0, 0);
					bar.segmentHeight = 1;
					bar.currentLevelIndicator = new GameObject("here").transform;
				}
			});
			((GameMode_ScoreRun)Meta.currentGameMode).BeginStartNewGame();
			Settle();
			Assert.Equal(new[] { "01", "1", "0", "0:00" }, new[] { Shown("level"), Shown("best level"), Shown("high"), Shown("time") });
			Assert.Equal(new[] { "played,never,never", "played,never,never" }, new[] { Segments("colors"), Segments("sprites") });
			// The bar runs from x 0 (its own position) to pointB at 6, so three segments are 2
			// wide and the first segment's centre is at x 1; on level 2 the indicator moves to 3.
			Assert.Equal(1f, Find("here").transform.position.x, 3);
			Round.score = 70;
			Host.Run(1f);
			Assert.Equal("70", Shown("score"));
			Round.Victory();
			Assert.Equal(new[] { "70", "0", "1" }, new[] { Shown("end score"), Shown("end high"), Shown("end level") });
			Assert.True(Find("record").activeSelf);
			Round.NextGame();
			Settle();
			// After level 1, both the HUD score and the high score carry the run total of 70.
			Assert.Equal(new[] { "02", "2", "70", "70" }, new[] { Shown("level"), Shown("best level"), Shown("high"), Shown("score") });
			Assert.Equal("completed,played,never", Segments("colors"));
			Assert.Equal(3f, Find("here").transform.position.x, 3);
			Round.score = 5;
			// The score is set once to 5 before two more wins, so the run total is 70 from level 1
			// plus these 5, giving 75.
			for (int i = 0; i < 2; i++)
			{
				Round.Victory();
				Round.NextGame();
				Settle();
			}
			Assert.Equal("menu", Application.loadedLevelName);
			Assert.True(Find("announced").activeSelf);
			Assert.Equal("75", Shown("run score"));
		}

		/// <summary>What each of a bar's three segments shows: never, played or completed.</summary>
		static string Segments(string bar)
		{
			Transform t = Find(bar).transform;
			// Takes the bar's last three children, so the segments have to be the last children it
			// creates, after any separators.
			return string.Join(",", Enumerable.Range(t.childCount - 3, 3).Select(i =>
			{
				SpriteRenderer r = t.GetChild(i).GetComponent<SpriteRenderer>();
				if (bar == "sprites")
					return r.sprite.name;
				// Colours map black to completed and white to played; any other colour, red here,
				// reads as never.
				return r.color == Color.black ? "completed" : r.color == Color.white ? "played" : "never";
			}));
		}

		static SolitaireSiegeGameMode Siege(GameObject meta)
		{
			SolitaireSiegeGameMode siege = Mode<SolitaireSiegeGameMode>(meta);
			siege.firstWinAchv = new DataLinkAchv { id = "first" };
			siege.hatTrickAchv = new DataLinkAchv { id = "three" };
			siege.speedRunAchv = new DataLinkAchv { id = "fast" };
			siege.lowStepsAchv = new DataLinkAchv { id = "few" };
			// M6 and the siege theories depend on these limits: a win under 60 s unlocks "fast",
			// under 50 moves unlocks "few", and a loss counts only after more than 10 s of play.
			siege.speedRunTime = 60;
			siege.lowStepsCount = 50;
			siege.minimumPlayTime = 10;
			return siege;
		}

		/// <summary>The achievements the DataLinks stand-in reported unlocked, in order.</summary>
		string Unlocked()
		{
			// Keeps the lines in the captured output that start with "Achievement " and takes each
			// one's second word without its trailing colon.
			return string.Join(",", output.ToString().Split('\n').Where(l => l.StartsWith("Achievement ")).Select(l => l.Split(' ')[1].TrimEnd(':')));
		}

		[Fact]
		public void M6_SiegeWinUnlocksAndCountsThenRestartReloadsAndALateLossCounts()
		{
			Scenes(meta => Siege(meta));
			Play();
			// 5 s and 20 moves are under both limits, so the win unlocks all three achievements.
			Host.Run(5f);
			Round.moves = 20;
			Round.Victory();
			Assert.Equal("first,fast,few", Unlocked());
			Assert.Equal(1, SolitaireStats.stats.time_All.wins);
			CardBaseGame won = Round;
			Round.RestartGame();
			Settle();
			Assert.NotSame(won, Round);
			Assert.Equal(GameStatus.inProgress, Round.status);
			// 12 s is past minimumPlayTime, so this loss counts, and it resets the hat-trick count
			// to 0.
			Host.Run(12f);
			Round.Defeat();
			Assert.Equal(1, SolitaireStats.stats.time_All.losses);
			Assert.Equal(0, PlayerPrefs.GetInt("hattrickcount", -1));
		}

		[Fact]
		public void M7_ExampleModeCountsItsLevelsAndKeepsItsHighScore()
		{
			Scenes(meta => Mode<ExampleGameMode>(meta));
			Play();
			Assert.Equal("01", Shown("level"));
			Round.score = 30;
			Round.Victory();
			Round.NextGame();
			Settle();
			Assert.Equal(new[] { "02", "30" }, new[] { Shown("level"), Shown("high") });
			Round.QuitGame();
			Host.Step();
			Assert.Equal("menu", Application.loadedLevelName);
			Assert.Null(Meta.currentGameMode);
		}

		[Fact]
		public void M8_CheatKeyCompletesAllButTheLastLevelAndWins()
		{
			Scenes(meta => ScoreRun<GameMode_SRLevels>(meta), round => round.AddComponent<SRL_Cheats>());
			Play();
			Host.PressKey(KeyCode.U);
			Host.Step();
			LevelManager levels = LevelManager.manager;
			Assert.Equal(GameStatus.victory, Round.status);
			// The cheat plays the current first level a second time and completes the first two
			// levels, leaving the third unplayed but unlocked.
			Assert.Equal("2,1,1", string.Join(",", levels.levelProxies.Select(l => l.played)));
			Assert.Equal(new[] { true, true, false }, levels.levelProxies.Select(l => l.completed && l.unlocked));
			Round.NextGame();
			Settle();
			Assert.Equal("03", Shown("level"));
		}

		[Fact]
		public void M9_SubmitButtonSendsTheEndedRunsScoreOnce()
		{
			Scenes(meta => ScoreRun<GameMode_ScoreRun>(meta), round => Button<ScoreRunSubmitButton>("submit", -3));
			Play();
			Round.score = 20;
			Round.Victory();
			Round.NextGame();
			Settle();
			Round.score = 15;
			Round.Defeat();
			// Only submissions made after this count matter, so two clicks must add exactly one
			// score: 20 + 15 = 35.
			int before = TelroNorGame.instance.submittedScores.Count;
			Click("submit");
			Click("submit");
			Assert.Equal(new[] { 35 }, TelroNorGame.instance.submittedScores.Skip(before));
		}

		[Fact]
		public void ForwardersReachOnlyTheActiveModeAndNoneWithoutOne()
		{
			Scenes(meta =>
			{
				Mode<ExampleGameMode>(meta);
				Mode<ExampleGameMode>(meta);
			});
			// Mode 1 is active, so its high score gets 25 and mode 0 keeps 0.
			Play(1);
			Round.score = 25;
			Round.Victory();
			Round.QuitGame();
			Host.Step();
			// Loading "game" directly starts no mode, so the 90 win reaches no mode's high score
			// and quitting stays in "game".
			Host.LoadScene("game");
			Host.Step();
			Round.score = 90;
			Round.Victory();
			Round.QuitGame();
			Host.Step();
			Assert.Equal(new[] { 0, 25 }, new[] { BaseMetaGame.GetHighScore(0), BaseMetaGame.GetHighScore(1) });
			Assert.Equal(new[] { "game", "90" }, new[] { Application.loadedLevelName, Shown("end score") });
		}

		[Theory]
		[InlineData("", true, "game")]
		[InlineData("", false, "menu")]
		[InlineData("menu", true, "menu")]
		public void ExitReturnsToTheSceneTheModeStartedFromOrTheMainMenu(string modeScene, bool useLast, string expected)
		{
			Scenes(meta =>
			{
				meta.GetComponent<BaseMetaGame>().useLastMenuScene = useLast;
				Mode<BaseMetaGameMode>(meta, modeScene);
			});
			Host.LoadScene("game");
			Host.Step();
			// Loading "game" starts a mode only in some cases; otherwise mode 0 is started here so
			// that there is always a mode to exit.
			if (Meta.currentGameMode == null)
				Meta.StartGameMode(0);
			Meta.ExitGameMode();
			Host.Step();
			// Empty mode scene with useLastMenuScene returns to the last scene, "game"; without
			// it, to the main menu; a mode scene of "menu" returns there.
			Assert.Equal(expected, Application.loadedLevelName);
		}

		[Fact]
		public void ScoreRunAddsLevelsToItsTotalsAndKeepsTheHighestScoreAndIndex()
		{
			Scenes(meta => ScoreRun<GameMode_ScoreRun>(meta));
			Play();
			GameMode_ScoreRun run = (GameMode_ScoreRun)Meta.currentGameMode;
			foreach (int points in new[] { 300, 150 })
			{
				Round.score = points;
				Round.Victory();
				Round.NextGame();
				Settle();
			}
			Round.score = 40;
			// While level 3 is in progress, the game score is 300 + 150 + 40 = 490, but the high
			// score counts only the finished 450.
			Assert.Equal(new[] { 490, 450, 2, 2 }, new[] { run.GetGameScore(), run.GetHighScore(), run.GetMetaProgressIndex(), run.GetMetaProgressHighIndex() });
			Round.Defeat();
			// Defeat ends the run: its 490 becomes the last play score and the high score, the
			// index drops to 0, and the best index stays 2.
			Assert.Equal(new[] { 490, 490, 0, 2 }, new[] { run.GetLastPlayScore(), run.GetHighScore(), run.GetMetaProgressIndex(), run.GetMetaProgressHighIndex() });
			Round.RestartGame();
			Settle();
			Round.score = 100;
			Round.Victory();
			// A new run's first win, worth 100, moves the index to 1 and leaves the high score at
			// 490.
			Assert.Equal(new[] { 490, 1, 2 }, new[] { run.GetHighScore(), run.GetMetaProgressIndex(), run.GetMetaProgressHighIndex() });
		}

		[Fact]
		public void EndedRunIsSavedInactiveAndEndingItTwiceKeepsItsResult()
		{
			Scenes(meta => ScoreRun<GameMode_ScoreRun>(meta));
			Play();
			GameMode_ScoreRun run = (GameMode_ScoreRun)Meta.currentGameMode;
			Round.score = 60;
			Round.Victory();
			Round.NextGame();
			Settle();
			Round.score = 5;
			Round.Defeat();
			// Ending a second time after the defeat keeps 60 + 5 = 65.
			run.EndPlaythrough();
			Assert.Equal(65, run.GetLastPlayScore());

			Restart();
			Scenes(meta => ScoreRun<GameMode_ScoreRun>(meta));
			Play();
			// The ended run is saved inactive, so the next session starts fresh on level 01 but
			// keeps best level 2 and high 65.
			Assert.Equal(new[] { "01", "0", "2", "65" }, new[] { Shown("level"), Shown("score"), Shown("best level"), Shown("high") });
		}

		[Theory]
		[InlineData(true, true)]
		[InlineData(false, false)]
		public void ClearingTheLastLevelAnnouncesOnceWhenAllOthersAreComplete(bool othersDone, bool announced)
		{
			Scenes(meta => Mode<GameMode_Levels>(meta, "menu"));
			LevelManager levels = LevelManager.manager;
			// Marks levels 0 and 1 complete or not, so that clearing level 2 alone decides the
			// announcement.
			levels.GetLevel(0).completed = levels.GetLevel(1).completed = othersDone;
			levels.StartLevel(levels.GetLevel(2));
			Settle();
			Round.Victory();
			Round.QuitGame();
			Settle();
			Assert.Equal(announced, Find("announced").activeSelf);
			Host.LoadScene("menu");
			Host.Step();
			// Loading the menu again shows the announcement cleared.
			Assert.False(Find("announced").activeSelf);
		}

		[Theory]
		[InlineData(5f, 20, "first,fast,few")]
		[InlineData(70f, 80, "first")]
		public void SiegeWinUnlocksSpeedRunAndLowStepsWithinTheirLimits(float seconds, int moves, string unlocked)
		{
			Scenes(meta => Siege(meta));
			Play();
			// The second case, 70 s and 80 moves, is over both limits, so only "first" unlocks.
			Host.Run(seconds);
			Round.moves = moves;
			Round.Victory();
			Assert.Equal(unlocked, Unlocked());
		}

		[Fact]
		public void SiegeStreakOfThreeSurvivesLaterLossesAndOnlyLongLossesCount()
		{
			Scenes(meta => Siege(meta));
			Play();
			void Finish(float seconds, bool won)
			{
				Host.Run(seconds);
				if (won)
					Round.Victory();
				else
					Round.Defeat();
				Round.RestartGame();
				Settle();
			}
			Finish(1f, true);
			Finish(2f, false);
			Finish(1f, true);
			Finish(1f, true);
			// After win, 2 s loss, win, win, no hat trick has unlocked yet; it comes with the next
			// win.
			Assert.DoesNotContain("three", Unlocked());
			Finish(1f, true);
			Finish(12f, false);
			// The 2 s loss is under minimumPlayTime and does not count, while the 12 s loss does;
			// the hat-trick count stays 3 after it.
			Assert.Equal(new[] { 4, 1, 3 }, new[] { SolitaireStats.stats.time_All.wins, SolitaireStats.stats.time_All.losses, PlayerPrefs.GetInt("hattrickcount", 0) });
			Assert.EndsWith("three", Unlocked());
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void QuittingIsADefeatUnlessTheRunIsKept(bool keep)
		{
			Scenes(meta => ScoreRun<GameMode_ScoreRun>(meta).keepPlaythroughActive = keep);
			Play();
			GameMode_ScoreRun run = (GameMode_ScoreRun)Meta.currentGameMode;
			Round.score = 50;
			Round.QuitGame();
			// Without keep, quitting ends the run as a defeat and records 50; with keep, the run
			// stays active and records nothing.
			Assert.Equal(keep, run.playthroughActive);
			Assert.Equal(keep ? 0 : 50, run.GetLastPlayScore());

			// The ended run's high score comes back in the next session.
			Restart();
			Scenes(meta => ScoreRun<GameMode_ScoreRun>(meta).keepPlaythroughActive = keep);
			Play();
			// Only an ended run's score comes back as the next session's high score.
			Assert.Equal(keep ? 0 : 50, ((GameMode_ScoreRun)Meta.currentGameMode).GetHighScore());
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void RestartSetsTheRoundUpInPlaceOnlyWithInternalRestart(bool inPlace)
		{
			Scenes(meta => ScoreRun<GameMode_ScoreRun>(meta));
			Play();
			CardBaseGame first = Round;
			first.internalRestart = inPlace;
			first.score = 80;
			Host.Run(1f);
			first.RestartGame();
			Settle();
			// internalRestart decides whether the same CardBaseGame is reset or a new one replaces
			// it; either way the round starts in progress with zero score and time.
			Assert.Equal(inPlace, ReferenceEquals(first, Round));
			Assert.Equal(GameStatus.inProgress, Round.status);
			Assert.Equal(0, Round.score);
			Assert.True(Round.gameTime < 0.1f);
		}
	}
}
