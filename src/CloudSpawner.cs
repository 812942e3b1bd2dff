using UnityEngine;
using System.Collections.Generic;

public class CloudSpawner : MonoBehaviour {
	public List<Cloud> cloudPrefabs;
	public Transform spawnPoint;
	public Transform destroyPoint;
	public float spawnHeight;
	
	public float minSpawnDelay, maxSpawnDelay;
	protected float spawnDelay;
	
	void Start() {
		NewSpawnDelay();
	}
	
	void Update() {
		spawnDelay -= Time.deltaTime;
		if(spawnDelay <= 0f) {
			NewSpawnDelay();
			SpawnCloud();
		}
	}
	
	protected void NewSpawnDelay() {
		spawnDelay = Random.Range(minSpawnDelay, maxSpawnDelay);
	}
	
	/// <summary>
	/// Places a random prefab up to spawnHeight above the spawn point and scales its speed by
	/// height, e.g. height 0.4 gives distMult 0.7.
	/// </summary>
	protected void SpawnCloud() {
		Vector3 spawnPos = spawnPoint.position;
		
		float height = GetRandomHeight();
		spawnPos.y += height * spawnHeight;
		
		int num = Random.Range(0, cloudPrefabs.Count);
		Cloud newCloud = (Cloud)Instantiate(cloudPrefabs[num], spawnPos, Quaternion.identity);
		
		newCloud.destroyPoint = destroyPoint;
		newCloud.distMult = 0.5f + 0.5f * height;
		
		newCloud.transform.parent = transform;
	}
	
	/// <summary>
	/// Returns 0..1 biased upward: a roll below 0.5 is kept with chance rnd*2 and otherwise
	/// rerolled, so 0.1 survives only 20% of the time.
	/// </summary>
	protected float GetRandomHeight() {
		float rnd = Random.Range(0f,1f);
		//if we are at the bottom, we have a chance to try again
		//this just weights random number towards the upper attempt
		//attempts not weighted the same as rnd, so formula is different
		if(rnd < 0.5f) {
			float mult = rnd*2f;
			if(Random.Range(0f,1f) > mult) {
				// Recursion ends with probability at least one half per call, so depth stays small
				// in practice.
				return GetRandomHeight();
			}
		}
		
		return rnd;
	}
}
