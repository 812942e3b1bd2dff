using UnityEngine;

/// <summary>
/// Loads scenes behind a transition (a fade or a slide). The scene's instance is set in Awake.
/// </summary>
public class SceneTransitioner : MonoBehaviour
{
	public static SceneTransitioner transition;

	/// <summary>
	/// Run before the load; the scene loads when it completes (or is canceled). Left unset, the
	/// scene loads at once.
	/// </summary>
	public Activators.Activation transitionActivation;

	protected string targetScene;
	protected bool transitioning;

	void Awake()
	{
		transition = this;
	}

	/// <summary>
	/// Starts the transition to scene; a call while one is running is ignored.
	/// </summary>
	public void StartTransition(string scene)
	{
		if (transitioning)
			return;

		targetScene = scene;
		if (transitionActivation != null && transitionActivation.activator != null)
		{
			transitioning = true;
			transitionActivation.Activate(OnTransitionDone);
		}
		else
		{
			Application.LoadLevel(targetScene);
		}
	}

	protected void OnTransitionDone(Activators.Activator activator)
	{
		transitioning = false;
		Application.LoadLevel(targetScene);
	}
}
