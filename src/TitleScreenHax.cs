/*
 * On mobile, this hides a button and, after stayTime seconds, initializes the data link. Once the
 * link reports ready, it runs the onTimer activation and then loads the next scene by build index.
 * On other platforms nothing happens after Start.
 */
using UnityEngine;

public class TitleScreenHax : MonoBehaviour
{
	public GameObject disableButton;
	public float stayTime;
	public Activators.Activation onTimer;

	protected bool isMobile;

	void Start ()
	{
		isMobile = (GameUtility.GetPlatform () == PlatformType.Mobile);
		if (isMobile)
		{
			disableButton.SetActive (false);
		}
	}

	void Update ()
	{
		// stayTime crosses zero only once, so Initialize is called a single time.
		if (isMobile && stayTime > 0)
		{
			stayTime -= Time.deltaTime;
			if (stayTime <= 0f)
			{
				Debug.Log ("Starting authenticate, because mobile.");
				Debug.Log ("Internet active: " + DataLinks.DataLink.internetActive);
				DataLinks.DataLink.Initialize (AuthenticateDone);
			}
		}
	}

	protected void AuthenticateDone ()
	{
		onTimer.Activate (DoneActivation);
	}

	protected void DoneActivation (Activators.Activator act)
	{
		Application.LoadLevel (Application.loadedLevel+1);
	}
}
