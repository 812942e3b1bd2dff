/*
 * Hands each spawned rocket the explosions pool. When the pool can't spawn, it stops spawning for
 * noSpawnTime seconds and then resumes.
 */
using UnityEngine;

public class FireworksSpawner : PoolSpawner {
	public ObjectPool explosionsPool;
	
	public float noSpawnTime;
	protected float noSpawnTimer;
	
	protected override void OnSpawn(ObjectPoolObj obj) {
		// Every object this spawner produces must be a FireworksRocket for this cast to succeed.
		FireworksRocket firework = (FireworksRocket)obj;
		firework.explosionFXpool = explosionsPool;
	}
	
	protected override void CouldntSpawn() {
		spawning = false;
		noSpawnTimer = noSpawnTime;
	}
	
	protected override void SpawnerUpdate() {
		base.SpawnerUpdate();
		
		if(noSpawnTimer > 0f) {
			noSpawnTimer -= Time.deltaTime;
			if(noSpawnTimer <= 0f) {
				spawning = true;
			}
		}
	}
}
