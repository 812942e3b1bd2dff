using UnityEngine;

/// <summary>
/// A pooled particle: starts with a random velocity, falls under gravity for a random lifetime,
/// then OnLifeTimeOut runs and it returns to its pool.
/// </summary>
public class PoolParticle2D : ObjectPoolObj
{
	/// <summary>
	/// Each start velocity component is picked between the min and max ones.
	/// </summary>
	public Vector2 minStartVelocity;
	public Vector2 maxStartVelocity;
	/// <summary>
	/// Downward acceleration in units per second squared.
	/// </summary>
	public float gravity;
	public float minLifeTime;
	public float maxLifeTime;

	protected Vector2 velocity;
	protected float lifeTimer;

	public override void Initialize()
	{
		base.Initialize();

		velocity = new Vector2(Random.Range(minStartVelocity.x, maxStartVelocity.x),
			Random.Range(minStartVelocity.y, maxStartVelocity.y));
		lifeTimer = Random.Range(minLifeTime, maxLifeTime);
	}

	void Update()
	{
		velocity.y -= gravity * Time.deltaTime;
		transform.position += new Vector3(velocity.x, velocity.y, 0f) * Time.deltaTime;

		lifeTimer -= Time.deltaTime;
		if (lifeTimer <= 0f)
		{
			OnLifeTimeOut();
			ReturnToPool();
		}
	}

	/// <summary>
	/// Runs where the particle ends, just before it returns to its pool.
	/// </summary>
	protected virtual void OnLifeTimeOut()
	{
	}
}
