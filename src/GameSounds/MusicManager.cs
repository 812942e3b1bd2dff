using UnityEngine;

namespace GameSounds
{
	/// <summary>
	/// Plays one music track at a time. The track's volume moves toward desiredVolume at
	/// fadeSpeed per second (times the track's own volume and its group's), so a new track
	/// fades in from silence. The scene's manager is reached through music.
	/// </summary>
	public class MusicManager : MonoBehaviour
	{
		public static MusicManager music;

		/// <summary>
		/// The volume the playing track moves toward, 0 to 1.
		/// </summary>
		public float desiredVolume = 1f;
		/// <summary>
		/// Volume change per second while moving toward desiredVolume.
		/// </summary>
		public float fadeSpeed = 1f;

		protected GameSound currentMusic;
		protected float currentVolume;

		void Awake()
		{
			music = this;
		}

		void Update()
		{
			if (currentMusic == null)
				return;

			currentVolume = Mathf.MoveTowards(currentVolume, desiredVolume, fadeSpeed * Time.deltaTime);
			ApplyVolume(currentMusic, currentVolume);
		}

		/// <summary>
		/// Switches to newMusic; the old track goes silent. The same track again changes nothing,
		/// and null leaves no music playing.
		/// </summary>
		public static void PlayMusic(GameSound newMusic)
		{
			music.SwitchMusic(newMusic);
		}

		protected void SwitchMusic(GameSound newMusic)
		{
			if (newMusic == currentMusic)
				return;

			if (currentMusic != null)
				ApplyVolume(currentMusic, 0f);

			currentMusic = newMusic;
			currentVolume = 0f;

			if (currentMusic != null)
			{
				ApplyVolume(currentMusic, 0f);
				// Started even while muted, so unmuting brings the music back.
				SourceOf(currentMusic).Play();
			}
		}

		protected void ApplyVolume(GameSound track, float managerVolume)
		{
			float groupVolume = track.volumeGroup != null ? track.volumeGroup.outputVolume : 1f;
			SourceOf(track).volume = managerVolume * track.volume * groupVolume;
		}

		protected AudioSource SourceOf(GameSound track)
		{
			if (track.source == null)
				track.source = track.GetComponent<AudioSource>();
			return track.source;
		}
	}
}
