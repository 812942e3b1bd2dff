/*
 * Animates a title-screen card: it spins continuously and exposes calls to show a random card
 * sprite, play an explosion sound at a random pitch and start smoke particles.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TitleScreenRandomizeCard : MonoBehaviour
{
	public SpriteRenderer cardRenderer;
	public List<Sprite> cards;

	public float constantRotate;

	// this changes after every randomize
	public bool rotateDir;

	public ParticleSystem smokeParticles;

	public AudioSource explodeAudio;
	public float minPitch;
	public float maxPitch;

	public void RandomizeCard ()
	{
		// The integer Range excludes its upper bound, so any list index can be picked; each call
		// also reverses the spin direction.
		cardRenderer.sprite = cards[UnityEngine.Random.Range (0, cards.Count)];
		rotateDir = !rotateDir;
	}

	public void SoundExplosion ()
	{
		if (explodeAudio != null)
		{
			explodeAudio.pitch = UnityEngine.Random.Range (minPitch, maxPitch);
			explodeAudio.Play ();
		}
	}

	public void SmokeEm ()
	{
		smokeParticles.Play ();
	}

	void Update ()
	{
		// Spins about Z at constantRotate degrees per second, in the positive direction when
		// rotateDir is true and the negative direction when it is false.
		cardRenderer.transform.Rotate (0, 0, constantRotate * Time.deltaTime * ((rotateDir) ? 1 : -1));
	}
}
