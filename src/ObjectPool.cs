using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A fixed number of clones of prefab, made at Awake, kept inactive under this object until
/// used. An active clone is in use; an inactive one is free.
/// </summary>
public class ObjectPool : MonoBehaviour
{
	public ObjectPoolObj prefab;
	public int poolSize;

	protected List<ObjectPoolObj> poolObjects;

	void Awake()
	{
		poolObjects = new List<ObjectPoolObj>();
		for (int i = 0; i < poolSize; i++)
		{
			ObjectPoolObj clone = (ObjectPoolObj)Instantiate(prefab, Vector3.zero, Quaternion.identity);
			clone.gameObject.SetActive(false);
			clone.transform.parent = transform;
			poolObjects.Add(clone);
		}
	}

	/// <summary>
	/// Activates the first free object and initializes it. Returns null when all are in use; the
	/// pool never grows.
	/// </summary>
	public ObjectPoolObj CreatePoolObject()
	{
		for (int i = 0; i < poolObjects.Count; i++)
		{
			if (!poolObjects[i].gameObject.activeSelf)
			{
				poolObjects[i].gameObject.SetActive(true);
				poolObjects[i].Initialize();
				return poolObjects[i];
			}
		}
		return null;
	}
}
