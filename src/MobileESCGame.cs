using UnityEngine;

public class MobileESCGame : MonoBehaviour {
	public Activators.Activation act;
	public string sceneLoad;
	
	protected bool NOPE;
	
	/// <summary>
	/// Back key saves the playthrough as unfinished, runs the exit activation and loads sceneLoad;
	/// NOPE ensures this happens once.
	/// </summary>
	void Update() {
		if(GameUtility.GetPlatform() == PlatformType.Mobile && NOPE == false &&
		Input.GetKeyDown(KeyCode.Escape)) {
			PatienceBehaviour.Instance.SavePlaythrough(false);
			act.Activate(OnActDone);
			NOPE = true;
		}
	}
	
	protected void OnActDone(Activators.Activator actParam) {
		Application.LoadLevel(sceneLoad);
	}
}
