using UnityEngine;

/// <summary>
/// An object an ObjectPool hands out. It is in use while active and goes back to its pool by
/// deactivating.
/// </summary>
public class ObjectPoolObj : MonoBehaviour
{
	/// <summary>
	/// Called each time the pool hands this object out, right after activating it.
	/// </summary>
	public virtual void Initialize()
	{
	}

	protected void ReturnToPool()
	{
		gameObject.SetActive(false);
	}
}
