using UnityEngine;

/// <summary>
/// Takes objects from pool at random intervals while spawning and puts them at this object's
/// position. Subclasses hook in through OnSpawn, CouldntSpawn and SpawnerUpdate.
/// </summary>
public class PoolSpawner : MonoBehaviour
{
	public ObjectPool pool;
	/// <summary>
	/// Each wait before the next spawn is picked between these, in seconds. The first spawn comes
	/// on the first update.
	/// </summary>
	public float minSpawnTime;
	public float maxSpawnTime;

	protected bool spawning = true;
	protected float spawnTimer;

	void Update()
	{
		SpawnerUpdate();
	}

	protected virtual void SpawnerUpdate()
	{
		if (!spawning)
			return;

		spawnTimer -= Time.deltaTime;
		if (spawnTimer > 0f)
			return;

		spawnTimer = Random.Range(minSpawnTime, maxSpawnTime);
		ObjectPoolObj obj = pool.CreatePoolObject();
		if (obj == null)
		{
			CouldntSpawn();
			return;
		}

		obj.transform.position = transform.position;
		OnSpawn(obj);
	}

	/// <summary>
	/// obj has just been taken from the pool and placed.
	/// </summary>
	protected virtual void OnSpawn(ObjectPoolObj obj)
	{
	}

	/// <summary>
	/// The pool had no free object this time.
	/// </summary>
	protected virtual void CouldntSpawn()
	{
	}
}
