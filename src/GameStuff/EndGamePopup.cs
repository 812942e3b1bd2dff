/*
 * Fills the end-of-game popup labels, fires highscore activations and plays a sound when the
 * current game reports victory or defeat. Awake subscribes to BaseGame's setup, victory and defeat
 * delegates, so BaseGame.baseGame must already exist when this Awake runs. Every value is read
 * through BaseMetaGame's static getters, which ask the active game mode or fall back to BaseGame.
 */
using UnityEngine;

namespace GameStuff {
	public class EndGamePopup : MonoBehaviour {
		public enum UpdateOn {
			both,
			victory,
			defeat,
		}
		/// <summary>
		/// Victory refreshes the popup unless this is defeat; defeat refreshes it unless this is
		/// victory.
		/// </summary>
		public UpdateOn updateOn = UpdateOn.both;
		
		// Popup screen contents
		public SpriteText timeText;
		public SpriteText scoreText;
		public SpriteText highscoreText;
		public SpriteText progressionIndexText;
		public SpriteText progressionIndexHighText;


		public Activators.Activation onResetHighscoreRecord;
		public Activators.Activation onHighscoreRecord;
		
		public GameSounds.GameSound playOnEnd;
		public float soundDelay = 0f;
		protected float soundDelayLeft = 0;

		void Awake() {
			BaseGame.baseGame.onSetupDelegate += SetupCallback;
			BaseGame.baseGame.onVictoryDelegate += VictoryCallback;
			BaseGame.baseGame.onDefeatDelegate += DefeatCallback;
		}

		protected void SetupCallback() {
			// Stored index is zero based, so index 0 shows as "1".
			if (progressionIndexText != null) {
				// Reset the progression index label
				progressionIndexText.text = string.Empty + (BaseMetaGame.GetMetaProgressIndex() + 1);
			}
			if (progressionIndexHighText != null) {
				// Reset the progression index label
				progressionIndexHighText.text = string.Empty + (BaseMetaGame.GetMetaProgressHighIndex() + 1);
			}
		}
		
		protected void VictoryCallback() {
			if (updateOn != UpdateOn.defeat) {
				EndGame();
				EndGameVictory();
			}
		}
		protected void DefeatCallback() {
			if (updateOn != UpdateOn.victory) {
				EndGame();
				EndGameDefeat();
			}
		}
		protected virtual void EndGame() {
			if (timeText != null) {
				timeText.text = GameUtility.TimeString(BaseMetaGame.GetGameTime(), true);
			}
			if (scoreText != null) {
				scoreText.text = string.Empty + BaseMetaGame.GetGameScore();
			}
			if (highscoreText != null) {
				highscoreText.text = string.Empty + BaseMetaGame.GetHighScore();
			}
			
			// The reset activation fires on every end, before the record check; the record fires
			// only when score is strictly higher, so 120 over 100 fires but 100 over 100 does not.
			onResetHighscoreRecord.Activate(null);
			if (BaseMetaGame.GetGameScore() > BaseMetaGame.GetHighScore()) {
				onHighscoreRecord.Activate(null);
			}

			// With a delay, Update plays the sound later; 0.5 with 0.2-second frames plays on the
			// third frame.
			if (soundDelay > 0) {
				soundDelayLeft = soundDelay;
			} else {
				PlaySound();
			}
		}
		protected virtual void EndGameVictory() {
		}
		protected virtual void EndGameDefeat() {
		}

		void Update() {
			if (soundDelayLeft > 0) {
				soundDelayLeft -= Time.deltaTime;
				if (soundDelayLeft <= 0) {
					PlaySound();
				}
			}
		}

		protected virtual void PlaySound() {
			if (playOnEnd != null) {
				playOnEnd.Play();
			}
		}
	}
}
