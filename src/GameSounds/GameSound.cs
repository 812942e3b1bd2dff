using UnityEngine;

namespace GameSounds
{
	/// <summary>
	/// A sound effect: an AudioSource played at volume times its group's volume. Nothing plays
	/// while the group is muted (or the result is 0).
	/// </summary>
	public class GameSound : MonoBehaviour
	{
		/// <summary>
		/// Found on this object when left unset.
		/// </summary>
		public AudioSource source;
		public float volume = 1f;
		/// <summary>
		/// Without a group the sound plays at volume alone.
		/// </summary>
		public VolumeGroup volumeGroup;

		public void Play()
		{
			float groupVolume = volumeGroup != null ? volumeGroup.outputVolume : 1f;
			float playVolume = volume * groupVolume;
			if (playVolume <= 0f)
				return;

			// Looked up on first use, so it also works before Awake and on inactive objects.
			if (source == null)
				source = GetComponent<AudioSource>();
			source.volume = playVolume;
			source.Play();
		}

		/// <summary>
		/// Moves the sound to position first, for sounds that come from a place in the scene.
		/// </summary>
		public void Play(Vector3 position)
		{
			transform.position = position;
			Play();
		}
	}
}
