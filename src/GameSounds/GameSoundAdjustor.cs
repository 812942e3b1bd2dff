using UnityEngine;

namespace GameSounds
{
	/// <summary>
	/// Keeps a continuously playing AudioSource (ambience, a fading loop) at originalVol scaled by
	/// its volume group; the group calls VolumeChanged when its volume or mute state changes.
	/// </summary>
	public class GameSoundAdjustor : MonoBehaviour
	{
		/// <summary>
		/// Found on this object when left unset.
		/// </summary>
		public AudioSource source;
		public VolumeGroup volumeGroup;
		/// <summary>
		/// The volume before the group's scaling; call VolumeChanged after setting it.
		/// </summary>
		public float originalVol = 1f;

		void Awake()
		{
			VolumeChanged();
		}

		public void VolumeChanged()
		{
			if (source == null)
				source = GetComponent<AudioSource>();

			float groupVolume = volumeGroup != null ? volumeGroup.outputVolume : 1f;
			source.volume = originalVol * groupVolume;
		}
	}
}
