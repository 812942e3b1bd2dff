/*
 * Cycles a volume group through a list of preset volumes on each click, showing each preset's
 * sprites on the Button2DR_Sprite on the same object. On wake it selects the preset matching the
 * group's current volume and applies it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Buttons2D;

public class SoundStateButton : Button2DResponse
{
	[Serializable]
	public class SoundState
	{
		public float volume;
		public ButtonSprites stateSprites;
	}

	public GameSounds.VolumeGroup volumeGroup;

	public List<SoundState> soundStates;

	protected int currentSoundState;

	protected override void ButtonResponseAwake ()
	{
		base.ButtonResponseAwake ();

		// Matches by exact float equality; if nothing matches, currentSoundState stays 0 and the
		// first preset is applied.
		for (int i = 0; i < soundStates.Count; i++)
		{
			if (soundStates[i].volume == volumeGroup.volume)
			{
				currentSoundState = i;
				break;
			}
		}

		StartSoundState ();
	}

	protected void StartSoundState ()
	{
		SoundState state = soundStates[currentSoundState];

		volumeGroup.volume = state.volume;

		Button2DR_Sprite btn = gameObject.GetComponent<Button2DR_Sprite> ();
		btn.sprites = state.stateSprites;
		btn.RefreshVisuals ();
	}

	public override void OnLeftClickUp ()
	{
		currentSoundState ++;
		// Wraps back to the first preset after the last one.
		if (currentSoundState >= soundStates.Count) currentSoundState = 0;

		StartSoundState ();
	}
}
