using UnityEngine;

public class MobileESCGame : MonoBehaviour {
	public Activators.Activation act;
	public string sceneLoad;
	
	protected bool exiting;
	
	/// <summary>
	/// Back key saves the playthrough as unfinished, runs the exit activation and loads sceneLoad;
	/// exiting ensures this happens once.
	/// </summary>
	void Update() {
		if(GameUtility.GetPlatform() == PlatformType.Mobile && exiting == false &&
		Input.GetKeyDown(KeyCode.Escape)) {
			PatienceBehaviour.Instance.SavePlaythrough(false);
			act.Activate(OnActDone);
			exiting = true;
		}
	}
	
	protected void OnActDone(Activators.Activator activator) {
		Application.LoadLevel(sceneLoad);
	}
}
