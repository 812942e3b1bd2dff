/*
 * Opens the URL field through the shared WebURL instance and completes at once, whatever the
 * activation index.
 */
using UnityEngine;

using Activators;

public class Act_URL : Activator {
	public string URL;

	#region implemented abstract members of Activator

	protected override void OnActivate (int activationIndex)
	{
		WebURL.instance.OpenURL (URL);
		Complete ();
	}

	protected override void OnComplete ()
	{
		
	}

	protected override void OnCancel ()
	{
		
	}

	#endregion
}
