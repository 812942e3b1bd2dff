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

	void Awake()
	{
		transition = this;
	}

	/// <summary>
	/// Starts the transition to scene.
	/// </summary>
	public void StartTransition(string scene)
	{
		targetScene = scene;
		if (transitionActivation != null && transitionActivation.activator != null)
		{
			transitionActivation.Activate(OnTransitionDone);
		}
		else
		{
			Application.LoadLevel(targetScene);
		}
	}

	protected void OnTransitionDone(Activators.Activator activator)
	{
		Application.LoadLevel(targetScene);
	}
}
