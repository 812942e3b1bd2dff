using UnityEngine;

namespace GameSounds
{
	/// <summary>
	/// A named volume channel (music, effects...). Its volume and mute state live in PlayerPrefs
	/// under groupName, so every group object with that name shares them and they survive a
	/// restart. Changing either re-applies the volume of the adjustors in the group.
	/// </summary>
	public class VolumeGroup : MonoBehaviour
	{
		/// <summary>
		/// Prefix of the PlayerPrefs keys, "name_volume" and "name_muted".
		/// </summary>
		public string groupName;

		/// <summary>
		/// 1 until a volume has been saved.
		/// </summary>
		public float volume
		{
			get { return PlayerPrefs.GetFloat(groupName + "_volume", 1f); }
			set
			{
				PlayerPrefs.SetFloat(groupName + "_volume", value);
				PlayerPrefs.Save();
				RefreshAdjustors();
			}
		}

		/// <summary>
		/// The saved mute state; false until one has been saved.
		/// </summary>
		public bool muted
		{
			get { return PlayerPrefs.GetInt(groupName + "_muted", 0) == 1; }
			set
			{
				PlayerPrefs.SetInt(groupName + "_muted", value ? 1 : 0);
				PlayerPrefs.Save();
				RefreshAdjustors();
			}
		}

		/// <summary>
		/// The factor sounds of this group are played at: 0 while muted, else volume.
		/// </summary>
		public float outputVolume
		{
			get { return muted ? 0f : volume; }
		}

		protected void RefreshAdjustors()
		{
			GameSoundAdjustor[] adjustors = FindObjectsOfType<GameSoundAdjustor>();
			for (int i = 0; i < adjustors.Length; i++)
			{
				if (adjustors[i].volumeGroup != null && adjustors[i].volumeGroup.groupName == groupName)
					adjustors[i].VolumeChanged();
			}
		}
	}
}
