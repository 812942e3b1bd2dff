/*
 * Checks scene dressing, screen fitting and platform components by building small scenes with the
 * shared scene helpers, stepping host time and reading transforms, renderers, audio and scene
 * state. Pool, Active, Fit and Title are local builders. Pool makes an ObjectPool of fixed-life
 * particles, Active counts live clones by name, Fit ties a DPIModeToggle to an AutoResolution
 * aimed at a table corner, and Title adds a TitleScreenHax with a play button. Tests that depend
 * on the platform or screen set Host.Platform and Host.SetScreen before loading, so the components
 * see those values when they start.
 */
using System.Collections.Generic;
using System.Linq;
using Activators;
using CardGame;
using DataLinks;
using UnityEngine;
using Xunit;

namespace Solitaire.Tests
{
	/// <summary>
	/// Scene dressing, screen fitting and platform scripts (jobs D1, D2, D3), then the rules they rest on.
	/// </summary>
	public class DressingTests : SceneTests
	{
		[Fact]
		public void D1_TheTitleDressingHopsSwingsPansSpinsAndFades()
		{
			Transform card = null, bubble = null, spinner = null;
			Material rain = new Material { mainTextureOffset = new Vector2(5, 5) };
			TitleScreenRandomizeCard title = null;
			Renderer smoke = null;
			FadeSoundAnim fader = null;
			GameObject play = null;
			LoadUI(() =>
			{
				HoppingCard hop = Add<HoppingCard>("hopping card");
				hop.hopHeight = 1;
				hop.minHopFrequency = hop.maxHopFrequency = 3;
				card = hop.transform;
				MonkeyIntroBubble talk = Add<MonkeyIntroBubble>("bubble");
				talk.scaleFrequency = talk.swingFrequency = talk.swingStrength = 3;
				talk.scaleStrength = 0.1f;
				bubble = talk.transform;
				PanningRain pan = Add<PanningRain>("rain");
				pan.rainMaterial = rain;
				pan.panSpeed = new Vector2(0, -1);
				BR_Rotate rotate = Button<BR_Rotate>("spinner", 5, 3);
				spinner = rotate.targetRotate = rotate.transform;
				rotate.targetSpeed = 90;
				rotate.acceleration = 180;
				rotate.delayTime = 0.5f;
				title = Add<TitleScreenRandomizeCard>("title card");
				title.cardRenderer = Sprite("card face");
				title.cardRenderer.sortingLayerID = 3;
				title.cardRenderer.sortingOrder = 7;
				title.cards = new List<Sprite> { Host.CreateSprite("ace") };
				title.smokeParticles = title.gameObject.AddComponent<ParticleSystem>();
				title.explodeAudio = title.gameObject.AddComponent<AudioSource>();
				title.minPitch = title.maxPitch = 0.8f;
				smoke = Add<ParticleSystem>("smoke").GetComponent<Renderer>();
				smoke.gameObject.AddComponent<ReorderParticleSystem>().copyRenderer = title.cardRenderer;
				SpriteChanger changer = title.gameObject.AddComponent<SpriteChanger>();
				changer.target = title.cardRenderer;
				changer.sprite = Host.CreateSprite("joker");
				fader = Add<FadeSoundAnim>("ambience");
				fader.gameObject.AddComponent<AudioSource>();
				fader.adjustor = fader.gameObject.AddComponent<GameSounds.GameSoundAdjustor>();
				fader.fadeVolume = 0.8f;
				fader.fadeTime = 1;
				play = Title(1);
			});
			// The fade is started by hand, and the pointer is parked on the spinner button at (5,
			// 3) for the first 1.1 s.
			fader.StartFadingUp();
			Point(5, 3);
			Host.Run(1.1f);
			// The card is between rest and its hop height of 1, and the bubble's scale is near 1
			// and it has swung. The rain's y offset equals -Time.time rather than 5 minus it, so
			// the pan sets the offset from the clock. The smoke renderer copied the card face's
			// sorting layer 3 and order 7.
			Assert.InRange(card.localPosition.y, 0f, 1f);
			Assert.InRange(bubble.localScale.x, 0.95f, 1.15f);
			Assert.NotEqual(0f, bubble.localEulerAngles.z);
			Assert.Equal(-Time.time, rain.mainTextureOffset.y, 3);
			Assert.Equal((0.8f, 3, 7), (fader.GetComponent<AudioSource>().volume, smoke.sortingLayerID, smoke.sortingOrder));
			Assert.NotEqual(0f, spinner.eulerAngles.z);
			// With the pointer moved away, the spinner has stopped after 1.5 s: its angle does not
			// change over the next 0.5 s.
			Point(0, 0);
			Host.Run(1.5f);
			float spun = spinner.eulerAngles.z;
			Host.Run(0.5f);
			Assert.Equal(spun, spinner.eulerAngles.z);
			// The title animation's events.
			title.RandomizeCard();
			title.SoundExplosion();
			title.SmokeEm();
			// With one sprite in the list, the randomized face can only be "ace". Equal minimum
			// and maximum pitch give 0.8, and each event plays its audio or particles once.
			Assert.Equal((true, "ace", 0.8f, 1, 1), (title.rotateDir, title.cardRenderer.sprite.name, title.explodeAudio.pitch, title.explodeAudio.playCount, title.smokeParticles.playCount));
			title.GetComponent<SpriteChanger>().ChangeSprite();
			// TitleScreenHax waits only on a phone.
			Assert.Equal(("joker", true, false), (title.cardRenderer.sprite.name, play.activeSelf, DataLink.IsInitialized()));
		}

		/// <summary>
		/// Min and max are set equal, so every particle lives exactly life seconds and starts
		/// moving straight up at speed.
		/// </summary>
		static ObjectPool Pool<T>(string name, int size, float life, float speed) where T : PoolParticle2D
		{
			T particle = Host.CreatePrefab(name).AddComponent<T>();
			particle.minLifeTime = particle.maxLifeTime = life;
			particle.minStartVelocity = particle.maxStartVelocity = new Vector2(0, speed);
			ObjectPool pool = Add<ObjectPool>(name + " pool");
			pool.prefab = particle;
			pool.poolSize = size;
			return pool;
		}

		static int Active(string name)
		{
			// Instances of a prefab named "x" are named "x(Clone)" by Unity, so tests pass the
			// clone name.
			return Host.SceneObjects.Count(go => go.name == name && go.activeInHierarchy);
		}

		[Fact]
		public void RocketsBurstAndAFullPoolPausesTheFireworksForTheirNoSpawnTime()
		{
			Load(() =>
			{
				FireworksSpawner spawner = Add<FireworksSpawner>("fireworks", 0, -5);
				spawner.pool = Pool<FireworksRocket>("rocket", 1, 0.5f, 5);
				spawner.pool.prefab.GetComponent<FireworksRocket>().explosionCount = 2;
				spawner.explosionsPool = Pool<PoolParticle2D>("spark", 2, 0.3f, 0);
				spawner.minSpawnTime = spawner.maxSpawnTime = 0.1f;
				spawner.noSpawnTime = 1;
			});
			// The one-rocket pool is full at the next spawn, so spawning pauses for noSpawnTime, 1
			// s. The rocket bursts into 2 sparks by 0.6 s, none is out at 0.9 s and one is back by
			// 1.3 s.
			Host.Run(0.3f);
			Assert.Equal(1, Active("rocket(Clone)"));
			Host.Run(0.3f);
			Assert.Equal((0, 2), (Active("rocket(Clone)"), Active("spark(Clone)")));
			Host.Run(0.3f);
			Assert.Equal(0, Active("rocket(Clone)"));
			Host.Run(0.4f);
			Assert.Equal(1, Active("rocket(Clone)"));
		}

		[Fact]
		public void CloudsSpawnHigherMoreOftenDriftFasterTheHigherAndLeaveAtTheExit()
		{
			Load(() =>
			{
				Cloud cloud = Host.CreatePrefab("cloud").AddComponent<Cloud>();
				cloud.endPoint = Obj("cloud end", 1, 0, cloud.transform).transform;
				cloud.minScale = cloud.maxScale = 1;
				cloud.minSpeed = cloud.maxSpeed = 4;
				CloudSpawner spawner = Add<CloudSpawner>("clouds", -8, 2);
				spawner.cloudPrefabs = new List<Cloud> { cloud };
				spawner.spawnPoint = spawner.transform;
				spawner.destroyPoint = Obj("cloud exit", 3).transform;
				spawner.spawnHeight = 2;
			});
			// The test expects 144 clouds after 2.4 s.
			Host.Run(2.4f);
			Cloud[] clouds = Host.SceneObjects.Select(go => go.GetComponent<Cloud>()).Where(c => c != null).ToArray();
			Assert.Equal(144, clouds.Length);
			float low = 0;
			foreach (Cloud cloud in clouds)
			{
				// Maps the cloud's y from the spawner's 2 up to 4 onto 0..1. distMult then runs
				// from 0.5 to 1; for example, y = 3 gives 0.75.
				float height = (cloud.transform.position.y - 2) / 2;
				Assert.Equal(0.5f + 0.5f * height, cloud.distMult, 3);
				low += height < 0.5f ? 1 : 0;
			}
			// Weighted, a third land in the lower half; unweighted it would be half.
			Assert.InRange(low / clouds.Length, 0.25f, 0.42f);
			Host.Run(3);
			// The earliest cloud has reached the exit and been destroyed, which Unity's == reports
			// as null.
			Assert.True(clouds[0] == null);
		}

		/// <summary>Fits the camera to (x, y); a DPIModeToggle for phones under 3 inches wide switches it on.</summary>
		static DPIModeToggle Fit(Camera cam, float x, float y)
		{
			DPIModeToggle toggle = Add<DPIModeToggle>("dpi mode");
			toggle.enableResolution = Add<AutoResolution>("fit");
			toggle.enableResolution.useCamera = cam;
			toggle.enableResolution.minimumPoint = Obj("table corner", x, y).transform;
			// Screen width in inches is pixels over DPI: 800 px at 320 DPI is 2.5 in, under 3,
			// while 1280 px at 96 DPI is about 13 in.
			toggle.minScreenInchWidth = 3;
			toggle.transfers = new List<DPIModeToggle.TransferTransform>();
			toggle.stackSizeSpots = new List<CardSpot>();
			toggle.disableThese = new List<GameObject>();
			return toggle;
		}

		[Theory]
		[InlineData(true, false, 3f, 3f)]
		[InlineData(false, true, 5f, 5f)]
		public void AutoResolutionWithInvertFixFitsOneAxisAndMobileOnlyLeavesADesktopAlone(bool invertFix, bool mobileOnly, float size, float resized)
		{
			Host.SetScreen(1000, 500);
			Camera cam = null;
			Load(() =>
			{
				AutoResolution fit = Fit(cam = Cam(0), 12, 3).enableResolution;
				fit.invertFix = invertFix;
				fit.mobileOnly = mobileOnly;
			});
			Host.Step();
			// On the 2:1 screen, invertFix gives size 3 from the corner's y, and it stays 3 on the
			// square screen. The mobileOnly row leaves the desktop camera at 5 through the resize.
			Assert.Equal(size, cam.orthographicSize, 3);
			Host.SetScreen(500, 500);
			Host.Step();
			Assert.Equal(resized, cam.orthographicSize, 3);
		}

		[Fact]
		public void D2_ASmallPhoneGetsTheCompactLayoutFittedToItsScreen()
		{
			Host.Platform = RuntimePlatform.Android;
			Host.SetScreen(800, 600, 320);
			Camera cam = null;
			Transform buttons = null, bar = null, anchor = null, logo = null;
			CardSpot column = null;
			GameObject banner = null;
			Load(() =>
			{
				DPIModeToggle toggle = Fit(cam = Cam(0), 9, 4);
				// Starts disabled; on this narrow phone the toggle must turn it on.
				toggle.enableResolution.enabled = false;
				buttons = Obj("buttons", 0, -4).transform;
				Transform compact = Obj("compact buttons", 0, -3).transform;
				compact.localScale = new Vector3(0.8f, 0.8f, 1);
				toggle.transfers.Add(new DPIModeToggle.TransferTransform { moveThis = buttons, toHere = compact, changeScale = true, changeParent = true });
				toggle.stackSizeSpots.Add(column = Add<CardSpot>("column"));
				toggle.faceUpOffset = new Vector3(0, -0.2f, 0);
				toggle.disableThese.Add(banner = Obj("banner"));
				HeightAnchor height = Add<HeightAnchor>("bottom bar", 0, -3);
				bar = height.transform;
				height.anchor = anchor = Obj("screen bottom", 0, -4.5f).transform;
				SmallScreenHop hop = Add<SmallScreenHop>("logo");
				hop.hop = new Vector3(0, 0.5f, 0);
				logo = hop.transform;
				Add<ScreenOrientationFix>("orientation");
			});
			Host.Step();
			// 800 by 600 at 320 DPI is 2.5 in wide, so compact mode turns on and the fit uses the
			// corner's x: 9 / (800 / 600) = 6.75. The buttons take the compact slot's position and
			// 0.8 scale, and the column takes the -0.2 face-up offset. The banner is off, the bar
			// sits on its anchor and the logo has hopped up 0.5.
			Assert.Equal(6.75f, cam.orthographicSize, 3);
			Assert.Equal((new Vector3(0, -3, 0), 0.8f), (buttons.position, buttons.lossyScale.x));
			Assert.Equal((-0.2f, false, -4.5f, 0.5f), (column.stackingFaceUpOffset.y, banner.activeSelf, bar.position.y, logo.position.y));
			Assert.True(Screen.orientation == ScreenOrientation.AutoRotation && Screen.autorotateToLandscapeRight && !Screen.autorotateToPortrait);
			// After the anchor moves and the screen widens to 1000, one step refits the camera so
			// x = 9 lands at the right edge, and the bar follows the anchor to -4.8.
			anchor.position = new Vector3(0, -4.8f, 0);
			Host.SetScreen(1000, 600, 320);
			Host.Step();
			Assert.Equal(Screen.width, cam.WorldToScreenPoint(new Vector3(9, 4, 0)).x, 1);
			Assert.Equal(-4.8f, bar.position.y);
		}

		[Theory]
		[InlineData(true, 1280, 96, false, false)]
		[InlineData(false, 800, 320, false, false)]
		[InlineData(false, 1280, 96, true, true)]
		public void DPIModeSwitchesOnlyOnANarrowPhoneOrWhenForced(bool phone, int width, float dpi, bool force, bool compact)
		{
			// Neither desktop row switches on screen width, even at 800 px and 320 DPI; debugForce
			// switches it on a desktop.
			if (phone)
				Host.Platform = RuntimePlatform.Android;
			Host.SetScreen(width, 600, dpi);
			DPIModeToggle toggle = null;
			Load(() =>
			{
				toggle = Fit(Cam(0), 9, 4);
				toggle.enableResolution.enabled = false;
				toggle.debugForce = force;
			});
			Host.Step();
			Assert.Equal(compact, toggle.enableResolution.enabled);
		}

		/// <summary>A play button; after stayTime a loading text, then the next scene.</summary>
		static GameObject Title(float stayTime)
		{
			TitleScreenHax hax = Add<TitleScreenHax>("title");
			hax.disableButton = Obj("play button");
			hax.stayTime = stayTime;
			hax.onTimer = Act(Add<Act_Enable>("loading"), 1);
			return hax.disableButton;
		}

		[Fact]
		public void D3_APhoneGoesFromThePreScreenThroughSignInAndATransitionToTheGame()
		{
			Host.Platform = RuntimePlatform.Android;
			GameObject play = null, webLogo = null, hint = null;
			CircleCollider2D touchArea = null;
			// Scenes are registered up front, and each one builds only when loaded; the pre scene
			// moves on to the title within about half a second.
			Host.RegisterScene("pre", () => Add<PreScreenFix>("fix"));
			Host.RegisterScene("title", () =>
			{
				play = Title(1);
				MobileExclude exclude = Add<MobileExclude>("platform");
				exclude.excludeFromMobile = new List<GameObject> { (webLogo = Obj("web logo")) };
				exclude.includeFromMobile = new List<GameObject> { (hint = Obj("touch hint")) };
				hint.SetActive(false);
				exclude.onWeb = exclude.onMobile = new Activation();
				MobileColliderExtender extender = Add<MobileColliderExtender>("card");
				extender.adjustCollider = touchArea = extender.gameObject.AddComponent<CircleCollider2D>();
				extender.radius = 1.2f;
			});
			Host.RegisterScene("menu", () =>
			{
				Add<SceneTransitioner>("transition").transitionActivation = Act(Fade("curtain"), 1);
				DelayedSceneSwitch delayed = Add<DelayedSceneSwitch>("switch");
				delayed.loadScene = "game";
				delayed.delay = 0.5f;
			});
			Host.RegisterScene("game", () => Add<MobileESC>("back key"));
			Host.LoadScene("pre");
			Host.Step();
			Host.Run(0.5f);
			Assert.Equal("title", Application.loadedLevelName);
			// On a phone at the title, the play button is hidden while waiting, the web logo is
			// excluded, the touch hint is shown, DataLink is not initialized yet, and the card's
			// touch circle has the radius 1.2.
			Assert.False(play.activeSelf || webLogo.activeSelf || !hint.activeSelf || DataLink.IsInitialized());
			Assert.Equal(1.2f, touchArea.radius);
			// After the title's 1 s stay, DataLink is initialized and the menu is loaded. The
			// switch to the game appears only after more than 0.6 s, and Escape in the game then
			// asks the host to quit.
			Host.Run(0.6f);
			Assert.Equal((true, "menu"), (DataLink.IsInitialized(), Application.loadedLevelName));
			Host.Run(0.6f);
			Assert.Equal("menu", Application.loadedLevelName);
			Host.Run(0.6f);
			Assert.Equal("game", Application.loadedLevelName);
			Host.PressKey(KeyCode.Escape);
			Host.Step();
			Assert.True(Host.QuitRequested);
		}
	}
}
