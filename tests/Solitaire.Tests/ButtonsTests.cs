/*
 * Builds small Unity scenes in code and drives them frame by frame through a test host, checking
 * buttons and activators by what they show, play or report. SceneTests supplies the builders: Load
 * registers a builder under a fresh scene name and loads it, LoadUI first adds a camera at x 0 and
 * a button manager, and Obj, Add, Button, Sprite and Fade create objects with world positions.
 * Point, Click and Touches set the host's input and then step exactly one frame each, so a test
 * reads as a frame-by-frame script. Probe turns response callbacks into words, so a whole event
 * sequence is compared as one string. The settings screen is built by Settings into instance
 * fields that later asserts read, and it is rebuilt after Restart to check what was saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Activators;
using Buttons2D;
using DataLinks;
using GameSounds;
using UnityEngine;
using Xunit;
using Activator = Activators.Activator;

namespace Solitaire.Tests
{
	/// <summary>
	/// Builds small scenes in code the way a scene file holds them, and drives them with host input.
	/// </summary>
	public abstract class SceneTests : HostFixture
	{
		/// <summary>
		/// Static, so it keeps counting across tests and every Load gets a scene name that was not
		/// registered before.
		/// </summary>
		static int scenesMade;

		/// <summary>Loads the builder as a new scene: Awake waits until it returns.</summary>
		protected static void Load(Action build)
		{
			// Pre-increment: the first scene is named "scene 1".
			string name = "scene " + ++scenesMade;
			Host.RegisterScene(name, build);
			Host.LoadScene(name);
		}

		protected static void LoadUI(Action build)
		{
			Load(() =>
			{
				// The camera and the button manager exist before any object the builder makes.
				Cam(0);
				Add<Button2DManager>("button manager");
				build();
			});
		}

		protected static GameObject Obj(string name, float x = 0, float y = 0, Transform parent = null)
		{
			GameObject go = new GameObject(name);
			// The parent is set while the new object sits at the origin, and the position is set
			// afterwards in world space, so (x, y) is a world point even under a moved parent.
			go.transform.parent = parent;
			go.transform.position = new Vector3(x, y, 0);
			return go;
		}

		protected static T Add<T>(string name, float x = 0, float y = 0, Transform parent = null) where T : Component
		{
			return Obj(name, x, y, parent).AddComponent<T>();
		}

		protected static Camera Cam(float x)
		{
			Camera cam = Add<Camera>("camera");
			// At z -10 the camera sits in front of the z 0 plane where every test object lies;
			// Unity cameras look along +z.
			cam.transform.position = new Vector3(x, 0, -10);
			return cam;
		}

		protected static T Button<T>(string name, float x, float y, float w = 1, float h = 1) where T : Component
		{
			GameObject go = Obj(name, x, y);
			// The collider is centred on the object, so Button<Probe>("back", 0, 0, 4, 2) covers x
			// -2 to 2 and y -1 to 1; the returned component is the response of type T, not the
			// Button2D.
			go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
			go.AddComponent<Button2D>();
			return go.AddComponent<T>();
		}

		protected static SpriteRenderer Sprite(string name, float x = 0, float y = 0, Transform parent = null)
		{
			SpriteRenderer renderer = Add<SpriteRenderer>(name, x, y, parent);
			renderer.sprite = Host.CreateSprite(name);
			return renderer;
		}

		/// <summary>Fades its sprite to opacity 0 (index 0) or 1 (index 1) in half a second.</summary>
		protected static Act_Fade2D Fade(string name)
		{
			Act_Fade2D fade = Sprite(name).gameObject.AddComponent<Act_Fade2D>();
			fade.opacityOptions = new List<float> { 0, 1 };
			fade.fadeSpeed = 2;
			return fade;
		}

		protected static Activation Act(Activator activator, int index = -1)
		{
			return new Activation { activator = activator, activationIndex = index };
		}

		/// <summary>One frame with the pointer over that world point; press changes the button.</summary>
		protected static void Point(float x, float y, bool? press = null, int button = 0)
		{
			// The host mouse takes screen pixels, so the world point is projected through
			// Camera.main; with press left null the button state stays as it was, which makes a
			// Point after a press a drag.
			Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
			Host.SetMouse(p.x, p.y);
			if (press.HasValue)
				Host.SetMouseButton(button, press.Value);
			Host.Step();
		}

		protected static void Click(float x, float y)
		{
			// Press and release land on two separate frames, so a click always costs two steps.
			Point(x, y, true);
			Point(x, y, false);
		}

		protected static Touch Finger(int id, float x, float y, TouchPhase phase, float dy = 0)
		{
			return new Touch(id, Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)), new Vector2(0, dy), phase);
		}

		protected static void Touches(params Touch[] touches)
		{
			// Called with no arguments it sets an empty touch list for the next frame, which the
			// wheel test uses to lift its finger.
			Host.SetTouches(touches);
			Host.Step();
		}
	}

	/// <summary>Notes the events its button hands on, as any response receives them.</summary>
	public class Probe : Button2DResponse
	{
		readonly List<string> log = new List<string>();

		/// <summary>
		/// Words in call order, e.g. "hover down up" is hover, left press, left release.
		/// </summary>
		public string Log { get { return string.Join(" ", log); } }

		public override void OnHover() { log.Add("hover"); }
		public override void OnHoverOff() { log.Add("off"); }
		public override void OnLeftClick() { log.Add("down"); }
		public override void OnLeftClickUp() { log.Add("up"); }
		public override void OnRightClick() { log.Add("rdown"); }
		public override void OnRightClickUp() { log.Add("rup"); }
	}

	/// <summary>
	/// Buttons and activators (jobs B1, B2, A1), then the rules they rest on.
	/// </summary>
	public class ButtonsTests : SceneTests
	{
		[Fact]
		public void B1_PointerAndTouchReachTheFrontButtonsUnderEveryCameraAndTheFingerThatPressed()
		{
			Probe back = null, front = null;
			LoadUI(() =>
			{
				// A second camera 100 units to the right: a button at x 100 shows on screen
				// exactly where a button at x 0 shows through the first camera.
				Cam(100);
				back = Button<Probe>("back", 0, 0, 4, 2);
				front = Button<Probe>("front", 0, 0);
				// Both buttons are centred on the origin and overlap; the asserts expect only
				// front, with depth 1, to get events at (0, 0).
				front.GetComponent<Button2D>().collisionDepth = 1;
			});
			Click(0, 0);
			// Button 1 is the right mouse button, hence "rdown rup".
			Point(0, 0, true, 1);
			Point(0, 0, false, 1);
			Assert.Equal("hover down up rdown rup", front.Log);
			// Made during play, seen only by the second camera, under (0, 0.8) like the back one.
			Probe far = Button<Probe>("far", 100, 1);
			// At y 0.8 the pointer is above front's top edge (0.5), so front logs "off", while
			// back (top edge 1) and far both log "hover".
			Point(0, 0.8f);
			Assert.Equal("hover down up rdown rup off", front.Log);
			Assert.Equal(("hover", "hover"), (back.Log, far.Log));
			UnityEngine.Object.Destroy(far.gameObject);
			// On a phone only the finger that pressed a button moves and releases it.
			Host.Platform = RuntimePlatform.Android;
			// Finger 1 presses back at (0, 0.8); finger 0 then begins and ends at (1, 0), also
			// inside back, yet back's log must gain only "down".
			Touches(Finger(1, 0, 0.8f, TouchPhase.Began));
			Touches(Finger(1, 0, 0.8f, TouchPhase.Stationary), Finger(0, 1, 0, TouchPhase.Began));
			Touches(Finger(1, 1, 0.8f, TouchPhase.Moved), Finger(0, 1, 0, TouchPhase.Ended));
			Assert.Equal("hover down", back.Log);
			// The button's touch must follow the finger that pressed it to its moved position, not
			// finger 0.
			Assert.Equal(Finger(1, 1, 0.8f, TouchPhase.Moved).position, back.responseButton.touch.position);
			Touches(Finger(1, 1, 0.8f, TouchPhase.Ended));
			Assert.Equal("hover down up", back.Log);
			// Far was destroyed above, so by now the manager's button list must no longer hold it.
			Assert.DoesNotContain(far.GetComponent<Button2D>(), Button2DManager.buttons);
		}

		[Theory]
		[InlineData(0.3f, true, "hover down up")]
		[InlineData(1f, true, "hover down")]
		[InlineData(1f, false, "hover down up")]
		public void APressHeldPastTheClickTimeOutDoesNotClick(float hold, bool useTimeOut, string log)
		{
			Probe probe = null;
			LoadUI(() => probe = Button<Probe>("button", 0, 0));
			// With a half-second timeout, a 0.3 s hold still clicks, a 1 s hold gives no "up", and
			// switching the timeout off brings the "up" back.
			Button2DManager.manager.buttonClickTimeOut = 0.5f;
			probe.responseButton.useClickTimeOut = useTimeOut;
			Point(0, 0, true);
			Host.Run(hold);
			Point(0, 0, false);
			Assert.Equal(log, probe.Log);
		}

		/// <summary>The base, hover, clicked and locked sprites, by name.</summary>
		static ButtonSprites Sprites(params string[] names)
		{
			// Four nulls are appended so s[0] to s[3] exist however few names are given;
			// Sprites("off", "off hover") leaves clicked and locked null.
			Sprite[] s = names.Select(n => Host.CreateSprite(n)).Concat(new Sprite[4]).ToArray();
			return new ButtonSprites { baseSprite = s[0], hoverSprite = s[1], clickedSprite = s[2], lockedSprite = s[3] };
		}

		static Button2DR_Sprite SpriteButton(string name, float x, float y, params string[] sprites)
		{
			Button2DR_Sprite button = Button<Button2DR_Sprite>(name, x, y, 2, 1);
			button.baseRenderer = button.gameObject.AddComponent<SpriteRenderer>();
			button.defaultSprites = Sprites(sprites);
			return button;
		}

		[Theory]
		[InlineData(false, false, false, "base")]
		[InlineData(true, false, false, "hover")]
		[InlineData(true, true, false, "clicked")]
		[InlineData(true, true, true, "locked")]
		public void ButtonSpriteShowsLockedOverClickedOverHoverOverBase(bool hover, bool press, bool locked, string shown)
		{
			Button2DR_Sprite sprite = null;
			// Refreshed before its own Awake, as another response's Awake may do.
			LoadUI(() => (sprite = SpriteButton("button", 0, 0, "base", "hover", "clicked", "locked")).RefreshVisuals());
			// x 3 lies outside the 2-wide button (x -1 to 1), so no hover; the rows expect locked
			// over clicked over hover over base.
			Point(hover ? 0 : 3, 0, press);
			sprite.responseButton.locked = locked;
			Assert.Equal(shown, sprite.baseRenderer.sprite.name);
		}

		/// <summary>
		/// Filled by Settings and replaced when Settings runs again after Restart.
		/// </summary>
		VolumeGroup effects;
		AudioSource clickSound;
		Button2DR_Sprite mute, volume;
		Button2DR_Slider slider;
		Transform list;

		/// <summary>The settings screen of B2.</summary>
		void Settings(float handleSpeed = 0)
		{
			// The scene the next button loads; it holds only a camera and becomes the loaded level
			// asserted at the end.
			Host.RegisterScene("next", () => Cam(0));
			LoadUI(() =>
			{
				effects = Add<VolumeGroup>("effects");
				effects.groupName = "effects";
				clickSound = Add<AudioSource>("click");
				clickSound.gameObject.AddComponent<GameSound>().volumeGroup = effects;
				mute = SpriteButton("mute", -3, 2, "on", "on hover");
				Button2DR_MuteVolume muter = mute.gameObject.AddComponent<Button2DR_MuteVolume>();
				muter.volumeGroup = effects;
				muter.offSprites = Sprites("off", "off hover");
				mute.gameObject.AddComponent<Button2DR_Sound>().onClickDownSound = clickSound.GetComponent<GameSound>();
				Button2DR_HoverGrow grow = mute.gameObject.AddComponent<Button2DR_HoverGrow>();
				grow.hoverScale = new Vector3(1.2f, 1.2f, 1);
				grow.scaleSpeed = 10;
				Button2DR_ClickFlash flash = mute.gameObject.AddComponent<Button2DR_ClickFlash>();
				flash.flashSprite = Sprite("flash", -3, 2, mute.transform);
				flash.flashTime = 0.5f;
				volume = SpriteButton("volume", 0, 2);
				SoundStateButton states = volume.gameObject.AddComponent<SoundStateButton>();
				states.volumeGroup = effects;
				// Two volume states, 0.5 and 1, each with one base sprite named after it, e.g.
				// "volume 0.5".
				states.soundStates = new[] { 0.5f, 1f }.Select(v => new SoundStateButton.SoundState { volume = v, stateSprites = Sprites("volume " + v) }).ToList();
				volume.gameObject.AddComponent<Button2DKey>().key = KeyCode.V;
				Act_LockButton locker = Add<Act_LockButton>("locker");
				locker.lockButtons = new List<Button2D> { volume.GetComponent<Button2D>() };
				// The lock button at (3, 2) runs the locker with index 0 on the volume button;
				// after it is clicked the test expects V to leave the volume at 0.5.
				Button<Button2DR_Activator>("lock", 3, 2).activateOnClick = Act(locker, 0);
				// The slider's collider spans x -2.5 to 2.5 and y -0.25 to 0.25, while its line
				// runs only from x -2 to 2, with the handle starting at -2.
				slider = Button<Button2DR_Slider>("slider", 0, 0, 5, 0.5f);
				slider.pointA = Obj("slider start", -2).transform;
				slider.pointB = Obj("slider end", 2).transform;
				slider.sliderHandle = Obj("handle", -2).transform;
				slider.moveHandleSpeed = handleSpeed;
				ScrollField field = Add<ScrollField>("field");
				field.slider = slider;
				field.pointA = Obj("field top").transform;
				// The asserts tie the list to the slider: list y equals 3 times the slider's
				// fraction, e.g. handle at x 1 is 0.75 of the way from -2 to 2, giving list y
				// 2.25.
				field.pointB = Obj("field bottom", 0, -3).transform;
				field.scrollArea = list = Obj("list").transform;
				Button2DR_ScrollField wheel = Button<Button2DR_ScrollField>("scroll area", 0, -2, 4, 2);
				wheel.adjustSlider = slider;
				wheel.wheelStrength = 6;
				wheel.touchStrength = 60;
				Act_InputLock inputLock = Add<Act_InputLock>("input lock");
				// The shade fades to full opacity in half a second while input is locked; the test
				// expects the lock to lift and the scene to switch once 0.6 s have passed.
				inputLock.activate = Act(Fade("shade"), 1);
				Button2DR_Scene next = Button<Button2DR_Scene>("next", 3, -2);
				next.loadScene = "next";
				next.activateOnClick = Act(inputLock);
			});
		}

		[Fact]
		public void B2_SettingsButtonsMuteStepTheVolumeLockSlideSwitchTheSceneAndAreSaved()
		{
			Settings();
			Point(-3, 2);
			Assert.Equal("on hover", mute.baseRenderer.sprite.name);
			// One second at scaleSpeed 10 is enough for the hover growth to reach 1.2.
			Host.Run(1);
			Assert.Equal(1.2f, mute.transform.localScale.x, 2);
			Click(-3, 2);
			// One click must play the click sound once, mute the group and switch to the off
			// sprites while still hovered.
			Assert.Equal((1, true, "off hover"), (clickSound.playCount, effects.muted, mute.baseRenderer.sprite.name));
			Assert.True(mute.GetComponent<Button2DR_ClickFlash>().flashSprite.color.a > 0.9f);
			Host.PressKey(KeyCode.V);
			Host.Step();
			Assert.Equal((0.5f, "volume 0.5"), (effects.volume, volume.baseRenderer.sprite.name));
			// Lock the volume button, then click it and press V: the volume must stay at 0.5.
			Click(3, 2);
			Click(0, 2);
			Host.PressKey(KeyCode.V);
			Host.Step();
			Assert.Equal(0.5f, effects.volume);
			// Pressed off the line, the handle goes to the nearest point of it; past its end, to the end.
			Click(1, 0.2f);
			Assert.Equal((1f, 2.25f), (slider.sliderHandle.position.x, list.position.y));
			Click(2.4f, -0.2f);
			Assert.Equal((2f, 3f), (slider.sliderHandle.position.x, list.position.y));
			// A drag that leaves the line ends there; without stopOnHoverOff it goes on, and far past
			// the end the handle stops at the end.
			Point(1, 0, true);
			// y 1 is above the slider's collider, which ends this drag; releasing and moving to x
			// -1 must leave the handle at 1.
			Point(1, 1);
			Point(1, 1, false);
			Point(-1, 0);
			Assert.Equal(1f, slider.sliderHandle.position.x);
			slider.responseButton.stopOnHoverOff = false;
			Point(1, 0, true);
			// With stopOnHoverOff off, the drag continues out to x 7, and the handle is held at
			// the line's end, x 2.
			Point(7, 0);
			Assert.Equal(2f, slider.sliderHandle.position.x);
			Point(7, 0, false);
			Click(3, -2);
			// Input is locked by now, so pointing at mute must show the plain "off" sprite, not
			// "off hover".
			Point(-3, 2);
			Assert.Equal((true, "off"), (Button2DManager.manager.lockInput, mute.baseRenderer.sprite.name));
			Host.Run(0.6f);
			Assert.Equal((false, "next"), (Button2DManager.manager.lockInput, Application.loadedLevelName));
			// The saved mute and volume come back after a restart.
			Restart();
			Settings();
			clickSound.GetComponent<GameSound>().Play();
			Assert.Equal(("off", "volume 0.5", 0), (mute.baseRenderer.sprite.name, volume.baseRenderer.sprite.name, clickSound.playCount));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void WheelOrFingerDragOverTheFieldEasesTheSliderAndTheListFollows(bool phone)
		{
			if (phone)
				Host.Platform = RuntimePlatform.Android;
			// A handle speed of 5 makes the handle ease towards its target instead of jumping.
			Settings(5);
			Point(0, -2);
			// Each frame scrolls the wheel down by one and, on the phone, moves a finger over the
			// scroll area by a tenth of the screen height.
			for (int i = 0; i < 5; i++)
			{
				Host.SetScroll(-1);
				Touches(phone ? new[] { Finger(0, 0, -2, TouchPhase.Moved, Screen.height / 10f) } : new Touch[0]);
			}
			// Five frames must set the target to half way while the eased value has only begun to
			// move.
			Assert.Equal(0.5f, slider.desiredHandlePerc, 3);
			Assert.InRange(slider.sliderPercentage, 0.01f, 0.3f);
			// Lifting the finger and waiting three seconds lets the handle settle at 0.5 and the
			// list at 3 × 0.5 = 1.5.
			Touches();
			Host.Run(3);
			Assert.Equal(0.5f, slider.sliderPercentage, 2);
			Assert.Equal(1.5f, list.position.y, 2);
		}

		[Fact]
		public void A1_AnOpeningRunsItsGroupedActivatorsAfterTheirDelaysThenReleasesInput()
		{
			Transform title = null;
			AudioSource thud = null, track = null;
			Act_SpriteStep logo = null;
			LoadUI(() =>
			{
				Add<WebURL>("web");
				Add<MusicManager>("music");
				title = Sprite("title").transform;
				Act_Move move = title.gameObject.AddComponent<Act_Move>();
				move.moveSpeed = 10;
				move.movePoints = new List<Transform> { Obj("above", 0, 5).transform, Obj("middle").transform };
				thud = Add<AudioSource>("thud");
				Act_SingleSound sound = thud.gameObject.AddComponent<Act_SingleSound>();
				sound.sound = thud.gameObject.AddComponent<GameSound>();
				move.activateOnMovingDone = Act(sound);
				Act_Juicy wobble = title.gameObject.AddComponent<Act_Juicy>();
				wobble.frequency = 10;
				wobble.strength = 0.1f;
				wobble.activateOnStart = true;
				logo = Sprite("logo").gameObject.AddComponent<Act_SpriteStep>();
				logo.targetRenderer = logo.GetComponent<SpriteRenderer>();
				logo.sprites = new List<Sprite> { Host.CreateSprite("logo 0"), Host.CreateSprite("logo 1") };
				logo.enableOnIndexMobileOnly = new GameObject[0];
				track = Add<AudioSource>("track");
				Act_Music play = track.gameObject.AddComponent<Act_Music>();
				play.music = track.gameObject.AddComponent<GameSound>();
				play.volume = 0.6f;
				Act_URL url = Add<Act_URL>("link");
				url.URL = "https://example.org/more";
				ActivatorGroup group = Add<ActivatorGroup>("opening");
				// Each tuple is (activator, delay in seconds, index): the move to point 1 starts
				// at once, the URL opens after 0.2 s, the logo steps to 1 and the music starts
				// after 0.5 s, and the logo gets index -1 after 0.7 s.
				group.activations = new (Activator, float, int)[] { (move, 0, 1), (logo, 0.5f, 1), (play, 0.5f, 0), (url, 0.2f, 0), (logo, 0.7f, -1) }
					.Select(a => new ActivatorGroup.DelayedActivation { activeThis = a.Item1, delay = a.Item2, activationIndex = a.Item3 }).ToList();
				Act_InputLock opening = Add<Act_InputLock>("input lock");
				opening.activate = Act(group);
				opening.activateOnStart = true;
			});
			// At 0.3 s only the move, the wobble and the URL have run: the title is still
			// travelling, its scale is off 1, and the logo shows its first sprite.
			Host.Run(0.3f);
			Assert.InRange(title.position.y, 1f, 4f);
			Assert.NotEqual(1f, title.localScale.x);
			Assert.Contains("OpenURL: https://example.org/more", output.ToString());
			Assert.Equal("logo 0", logo.targetRenderer.sprite.name);
			Host.Run(0.3f);
			// At 0.6 s the move has ended and played the thud once, the 0.5 s entries have run,
			// and input is still locked.
			Assert.Equal((0f, 1, "logo 1", 1, 0.6f, true), (title.position.y, thud.playCount, logo.targetRenderer.sprite.name, track.playCount, MusicManager.music.desiredVolume, Button2DManager.manager.lockInput));
			Host.Run(0.2f);
			// At 0.8 s the 0.7 s entry has put the logo back to its first sprite and input is
			// released.
			Assert.Equal(("logo 0", false), (logo.targetRenderer.sprite.name, Button2DManager.manager.lockInput));
		}

		[Fact]
		public void ReactivatingABusyActivatorReleasesTheOldCallbackOnceByCancelOrDirectly()
		{
			Act_Animation anim = null;
			Load(() => anim = Add<Animator>("animation").gameObject.AddComponent<Act_Animation>());
			string calls = "";
			// Each new Activate while the animation is busy releases the previous callback, with
			// or without cancelOnInterrupt, so "first" and "second" are logged before any
			// animation ends.
			anim.Activate(0, a => calls += "first ");
			anim.Activate(1, a => calls += "second ");
			anim.cancelOnInterrupt = true;
			anim.Activate(2, a => calls += "third");
			Assert.Equal("first second ", calls);
			anim.AnimationDone();
			// A second AnimationDone must not release the third callback again.
			anim.AnimationDone();
			Assert.Equal("first second third", calls);
		}

		/// <summary>Two hidden panels, shown (1) and hidden (0) by their Act_Enable.</summary>
		static Act_Enable[] Panels()
		{
			Act_Enable[] panels = { Add<Act_Enable>("panel 0"), Add<Act_Enable>("panel 1") };
			foreach (Act_Enable panel in panels)
				panel.gameObject.SetActive(false);
			return panels;
		}

		static string Shown(Act_Enable[] panels)
		{
			return string.Concat(panels.Select(p => p.gameObject.activeSelf ? "1" : "0"));
		}

		[Fact]
		public void AStoredChoiceRunsOnMinusOneAndTogglesExitTheOpenPanelAndCloseTheSameOne()
		{
			Act_ActChoice menu = null;
			Act_Enable[] panels = null;
			Load(() =>
			{
				panels = Panels();
				Act_Toggle tabs = Add<Act_Toggle>("tabs");
				tabs.sameIndexCloses = true;
				tabs.toggleIndexes = panels.Select(p => new Act_Toggle.ToggleIndex { onEnterIndex = Act(p, 1), onExitIndex = Act(p, 0) }).ToList();
				menu = Add<Act_ActChoice>("menu");
				menu.choices = new List<Activation> { Act(tabs, 0), Act(tabs, 1) };
			});
			int done = 0;
			string shown = "";
			foreach (int choice in new[] { 0, 1, 1, 5 })
			{
				// The test expects a choice to be only stored (the panels do not change) and the
				// call with -1 to run it: choice 0 shows panel 0 ("10"), choice 1 exits it and
				// shows panel 1 ("01"), and choice 1 again closes the same panel ("00").
				menu.Activate(choice, a => done++);
				shown += Shown(panels);
				menu.Activate(-1, a => done++);
				shown += Shown(panels) + " ";
			}
			// Choice 5 is out of range: it runs nothing and never completes.
			Assert.Equal("0010 1001 0100 0000 ", shown);
			// Eight calls in all; the other seven each complete once.
			Assert.Equal(7, done);
		}

		[Theory]
		[InlineData(1, 0.04f, 0.1f, false)]
		[InlineData(3, 1f, 10f, true)]
		[InlineData(4, 0f, 0f, true)]
		public void FadeAndMoveGoToIndexIJumpAtIPlusCountAndSkipPastTwiceCount(int index, float alpha, float x, bool doneAtOnce)
		{
			Act_Fade2D fade = null;
			Act_Move move = null;
			Load(() =>
			{
				fade = Fade("shade");
				move = Add<Act_Move>("mover");
				move.moveSpeed = 5;
				move.movePoints = new List<Transform> { Obj("left").transform, Obj("right", 10).transform };
				move.activateOnMovingDone = new Activation();
			});
			// The first step lets the scene start before any activation.
			Host.Step(0.02f);
			// Faded out first, which switches the renderer off.
			fade.Activate(0);
			Host.Step(0.02f);
			int done = 0;
			// With two opacity options, index 1 fades over time (0.04 after 0.02 s at speed 2),
			// index 3 = 1 + 2 jumps straight to option 1, and index 4 = 2 × 2 changes nothing; the
			// mover follows the same pattern with x 0.1, 10 and 0.
			fade.Activate(index, a => done++);
			move.Activate(index, a => done++);
			// Jumps and skips must complete during the call itself; a plain move or fade completes
			// only later.
			Assert.Equal(doneAtOnce ? 2 : 0, done);
			Host.Step(0.02f);
			Assert.Equal(alpha, fade.GetComponent<SpriteRenderer>().color.a, 3);
			Assert.Equal(alpha > 0, fade.GetComponent<SpriteRenderer>().enabled);
			Assert.Equal(x, move.transform.position.x, 3);
		}
	}
}
