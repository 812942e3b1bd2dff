/*
 * Pooled rocket that plays startSound on initialize. When its lifetime ends, it places
 * explosionCount pooled explosions at its position and plays endSound.
 */
using UnityEngine;

public class FireworksRocket : PoolParticle2D {
	public ObjectPool explosionFXpool;
	public int explosionCount;
	public GameSounds.GameSound startSound, endSound;
	
	public override void Initialize() {
		base.Initialize();
		
		if(startSound != null) {
			startSound.Play();
		}
	}

	protected override void OnLifeTimeOut() {
		for(int i = 0; i < explosionCount; i++) {
			ObjectPoolObj newP = explosionFXpool.CreatePoolObject();
			newP.transform.position = transform.position;
		}
		
		if(endSound != null) {
			endSound.Play();
		}
	}
}
