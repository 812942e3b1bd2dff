using System;
using System.Linq;
using System.Reflection;
using Buttons2D;
using DataLinks;
using UnityEngine;
using Xunit;

namespace Solitaire.Tests
{
	/// <summary>
	/// The stats jobs (S1..S5) on the start's "game" and "stats" scenes, driven by host input, and
	/// the rules of SolitaireStats and SolitaireStatScreen they rest on.
	/// </summary>
	public class StatsTests : HostFixture
	{
		public StatsTests()
		{
			Patience.Scenes.Register();
		}

		static GameObject Find(string name)
		{
			return Host.SceneObjects.First(go => go.name == name);
		}

		static T Find<T>(string name) where T : Component
		{
			return Find(name).GetComponent<T>();
		}

		/// <summary>
		/// Clicks (or on a phone taps) the named button at its screen point, then runs one more
		/// frame so a scene load it asks for takes place.
		/// </summary>
		static void Click(string name)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(Find(name).transform.position);
			if (GameUtility.GetPlatform() == PlatformType.Mobile)
			{
				Host.SetTouches(new Touch(0, p, Vector2.zero, TouchPhase.Began));
				Host.Step();
				Host.SetTouches(new Touch(0, p, Vector2.zero, TouchPhase.Ended));
				Host.Step();
				Host.SetTouches();
			}
			else
			{
				Host.SetMouse(p.x, p.y);
				Host.SetMouseButton(0, true);
				Host.Step();
				Host.SetMouseButton(0, false);
				Host.Step();
			}
			Host.Step();
		}

		/// <summary>The table, as at launch, then the quit button to the stats screen.</summary>
		static void PlayThenQuit(Action play)
		{
			Host.LoadScene("game");
			Host.Step();
			play();
			Click("quit button");
			Assert.Equal("stats", Application.loadedLevelName);
		}

		/// <summary>A previous run today left these counts and first bests.</summary>
		static void SavedToday(string span, int wins, int losses, float bestTime, int bestMoves)
		{
			DateTime now = DateTime.Now;
			PlayerPrefs.SetInt("stat_prev_year", now.Year);
			PlayerPrefs.SetInt("stat_prev_month", now.Month);
			PlayerPrefs.SetInt("stat_prev_day", now.Day);
			PlayerPrefs.SetInt(span + "_wins", wins);
			PlayerPrefs.SetInt(span + "_losses", losses);
			PlayerPrefs.SetFloat(span + "_bestTime0", bestTime);
			PlayerPrefs.SetInt(span + "_bestMoves0", bestMoves);
		}

		static string[] Shown(SolitaireStatScreen s)
		{
			return new[] { s.winsText.text, s.lossesText.text, s.ratioText.text, s.timeTexts[0].text, s.timeTexts[1].text, s.timeTexts[2].text, s.movesTexts[0].text, s.movesTexts[1].text, s.movesTexts[2].text };
		}

		[Fact]
		public void S1_StatsScreenShowsEachSpanAndLocksTheOpenTab()
		{
			SavedToday("all", 4, 2, 61f, 90);
			SavedToday("month", 1, 1, 200f, 150);
			PlayThenQuit(() => SolitaireStats.stats.SavePlaythrough(true, 125.5f, 80));
			SolitaireStatScreen screen = UnityEngine.Object.FindObjectOfType<SolitaireStatScreen>();

			Assert.Equal(new[] { "5", "2", "71%", "01:01", "02:05", "00:00", "80", "90", "0" }, Shown(screen));
			string[] tabs = { "all time tab", "month tab", "day tab" };
			string[][] expected =
			{
				new[] { "2", "1", "66%", "02:05", "03:20", "00:00", "80", "150", "0" },
				new[] { "1", "0", "100%", "02:05", "00:00", "00:00", "80", "0", "0" },
				new[] { "5", "2", "71%", "01:01", "02:05", "00:00", "80", "90", "0" },
			};
			for (int t = 0; t < 3; t++)
			{
				int mode = (t + 1) % 3;
				Click(tabs[mode]);
				Assert.Equal(expected[t], Shown(screen));
				Assert.Equal(new[] { mode == 0, mode == 1, mode == 2 }, screen.menuModeButtons.Select(b => b.locked));
				Assert.Same(screen.titleSprites[mode], screen.titleRenderer.sprite);
				Assert.Equal(screen.tabTargets[mode].position, screen.tabRenderer.position);
			}
		}

		/// <summary>
		/// A second run (Host.Reset with the same prefs file) finds the stats of the first; an
		/// older stored date, as a run on an earlier day, month or year left it, clears that span
		/// and the smaller ones, never all time.
		/// </summary>
		[Theory]
		[InlineData(null, false, false, false)]
		[InlineData("stat_prev_day", true, false, false)]
		[InlineData("stat_prev_month", true, true, false)]
		[InlineData("stat_prev_year", true, true, true)]
		public void S2_StatsAreKeptAcrossRunsAndANewSpanClearsIt(string olderKey, bool day, bool month, bool year)
		{
			Host.LoadScene("game");
			Host.Step();
			SolitaireStats.stats.SavePlaythrough(true, 90f, 120);
			SolitaireStats.stats.SavePlaythrough(false, 30f, 10);
			if (olderKey != null)
			{
				PlayerPrefs.SetInt(olderKey, PlayerPrefs.GetInt(olderKey, 0) - 1);
				PlayerPrefs.Save();
			}

			Restart();
			Patience.Scenes.Register();
			Host.LoadScene("game");
			Host.Step();

			SolitaireStats s = SolitaireStats.stats;
			var kept = (1, 1, 90f, 120);
			var cleared = (0, 0, 0f, 0);
			Func<SolitaireStats.TimeSpanStats, (int, int, float, int)> span = t => (t.wins, t.losses, t.bestTime.FirstOrDefault(), t.bestMoves.FirstOrDefault());
			Assert.Equal(kept, span(s.time_All));
			Assert.Equal(year ? cleared : kept, span(s.time_Year));
			Assert.Equal(month ? cleared : kept, span(s.time_Month));
			Assert.Equal(day ? cleared : kept, span(s.time_Day));

			// A game saved after midnight, in a run started the day before, counts on a cleared day.
			typeof(SolitaireStats).GetField("previousDay", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(s, DateTime.Now.Day - 1);
			s.SavePlaythrough(false, 30f, 10);
			Assert.Equal((0, 1, 0f, 0), span(s.time_Day));
		}

		[Fact]
		public void S3_DeleteSaveWipesPrefsAndTheScreenRebuildsFromEmpty()
		{
			PlayThenQuit(() => SolitaireStats.stats.SavePlaythrough(true, 70f, 95));
			PlayerPrefs.SetInt("other setting", 1);
			SolitaireStats before = SolitaireStats.stats;

			Click("delete save button");

			Assert.Equal("stats", Application.loadedLevelName);
			Assert.False(PlayerPrefs.HasKey("other setting"));
			Assert.True(before == null);
			Assert.Equal(0, SolitaireStats.stats.time_All.wins);
			Assert.Equal(new[] { "0", "0", "0%", "00:00", "00:00", "00:00", "0", "0", "0" }, Shown(UnityEngine.Object.FindObjectOfType<SolitaireStatScreen>()));
			Assert.False(Button2DManager.manager.lockInput);
		}

		/// <summary>
		/// On a phone: without bests the sync button is locked; after a win it signs in, submits
		/// best time and steps, shows the leaderboards, locks itself and gives input back.
		/// </summary>
		[Fact]
		public void S4_SyncSignsInSubmitsBestsShowsThemAndUnlocksInput()
		{
			Host.Platform = RuntimePlatform.Android;
			PlayThenQuit(() => { });
			Assert.True(Find<Button2D>("sync scores button").locked);
			Click("back button");

			SolitaireStats.stats.SavePlaythrough(true, 80f, 100);
			Click("quit button");
			Button2D sync = Find<Button2D>("sync scores button");
			Assert.False(sync.locked);
			Click("sync scores button");

			Assert.True(DataLink.IsInitialized());
			Assert.Equal(new[] { 80f }, SolitaireStats.stats.timeLeaderboard.submittedScores);
			Assert.Equal(new[] { 100f }, SolitaireStats.stats.movesLeaderboard.submittedScores);
			Assert.Contains("Leaderboard best time: 80", output.ToString());
			Assert.Contains("Leaderboard best steps: 100", output.ToString());
			Assert.True(sync.locked);
			Assert.False(Button2DManager.manager.lockInput);
			Click("back button");
			Assert.Equal("game", Application.loadedLevelName);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void S5_SyncRestartsTheSubmitMessageWithSuccessOrFailure(bool online)
		{
			DataLink.internetActive = online;
			PlayThenQuit(() => SolitaireStats.stats.SavePlaythrough(true, 80f, 100));
			SubmitResponseMessage message = Find<SubmitResponseMessage>("submit message");
			message.gameObject.SetActive(false);

			Click("sync scores button");
			Click("sync scores button");

			Assert.True(message.gameObject.activeSelf);
			Assert.Equal(("ScoresPopup", 2), (message.popupAnimation.playedState, message.popupAnimation.playCount));
			Assert.Same(online ? message.successSprite : message.failSprite, message.messageRenderer.sprite);
		}

		/// <summary>
		/// On a desktop nothing is submitted, the bests stay new, and input comes back; on a phone
		/// without internet the button starts locked and unlocks at the next check once online.
		/// </summary>
		[Fact]
		public void SyncSubmitsNothingOnDesktopAndWaitsForInternetOnPhone()
		{
			PlayThenQuit(() => SolitaireStats.stats.SavePlaythrough(true, 80f, 100));
			Click("sync scores button");
			Assert.True(DataLink.IsInitialized());
			Assert.Empty(SolitaireStats.stats.timeLeaderboard.submittedScores);
			Assert.True(SolitaireStats.stats.HasImprovedScores());
			Assert.False(Button2DManager.manager.lockInput);

			Host.Platform = RuntimePlatform.Android;
			DataLink.internetActive = false;
			Click("back button");
			Click("quit button");
			Button2D sync = Find<Button2D>("sync scores button");
			Assert.True(sync.locked);
			DataLink.internetActive = true;
			Host.Run(2.5f);
			Assert.True(sync.locked);
			Host.Run(1f);
			Assert.False(sync.locked);
		}

		/// <summary>
		/// Wins keep each span's best times and step counts sorted, capped at maxBestTrackingCount,
		/// both in a span loaded with empty (-1) slots (all time) and in a freshly cleared one (day),
		/// and again after a restart loads them back.
		/// </summary>
		[Fact]
		public void BestListsStaySortedAndCapped()
		{
			Host.LoadScene("game");
			Host.Step();
			foreach (int n in new[] { 5, 3, 7, 4, 6, 2, 8 })
				SolitaireStats.stats.SavePlaythrough(true, n * 10f, n);
			foreach (SolitaireStats.TimeSpanStats t in new[] { SolitaireStats.stats.time_All, SolitaireStats.stats.time_Day })
			{
				Assert.Equal(new[] { 20f, 30f, 40f, 50f, 60f }, t.bestTime);
				Assert.Equal(new[] { 2, 3, 4, 5, 6 }, t.bestMoves);
			}

			Restart();
			Patience.Scenes.Register();
			Host.LoadScene("game");
			Host.Step();
			SolitaireStats.stats.SavePlaythrough(true, 35f, 1);
			Assert.Equal(new[] { 20f, 30f, 35f, 40f, 50f }, SolitaireStats.stats.time_All.bestTime);
			Assert.Equal(new[] { 1, 2, 3, 4, 5 }, SolitaireStats.stats.time_All.bestMoves);
		}

		/// <summary>
		/// The win ratio (no games 0%, no losses 100%, an exact percent kept whole; S1 checks the
		/// truncation); rows without a best show zero.
		/// </summary>
		[Theory]
		[InlineData(0, 0, "0%")]
		[InlineData(4, 0, "100%")]
		[InlineData(53, 47, "53%")]
		public void ScreenRatioAndZeroRows(int wins, int losses, string ratio)
		{
			PlayerPrefs.SetInt("all_wins", wins);
			PlayerPrefs.SetInt("all_losses", losses);
			PlayThenQuit(() => { });

			Assert.Equal(new[] { wins + "", losses + "", ratio, "00:00", "00:00", "00:00", "0", "0", "0" }, Shown(UnityEngine.Object.FindObjectOfType<SolitaireStatScreen>()));
		}
	}
}
