// Stand-in for iTween, the third-party tween library: Hash and MoveTo only (keys "position", "islocal", "time"), moving linearly.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A MoveTo adds (or reuses) one iTween component on the target, whose Update moves the object
/// to the given position over the given time, frame by frame. A new MoveTo on the same object
/// replaces the running one, starting from wherever the object is now.
/// </summary>
public class iTween : MonoBehaviour
{
	protected Vector3 startPosition;
	protected Vector3 endPosition;
	protected bool isLocal;
	protected float moveTime;
	protected float elapsed;

	/// <summary>
	/// Pairs the arguments up as key, value, key, value...
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>
	/// Moves target to args["position"] (local when args["islocal"] is true) over args["time"]
	/// seconds.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.GetComponent<iTween>();
		if (tween == null)
			tween = target.AddComponent<iTween>();

		tween.isLocal = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
		tween.moveTime = Convert.ToSingle(args["time"]);
		tween.endPosition = (Vector3)args["position"];
		tween.startPosition = tween.isLocal ? target.transform.localPosition : target.transform.position;
		tween.elapsed = 0f;
		tween.enabled = true;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed >= moveTime)
		{
			Finish();
			return;
		}
		SetPosition(Vector3.Lerp(startPosition, endPosition, elapsed / moveTime));
	}

	/// <summary>
	/// Puts the object exactly on the end position and stops updating until the next MoveTo.
	/// </summary>
	protected void Finish()
	{
		SetPosition(endPosition);
		enabled = false;
	}

	protected void SetPosition(Vector3 position)
	{
		if (isLocal)
			transform.localPosition = position;
		else
			transform.position = position;
	}
}
