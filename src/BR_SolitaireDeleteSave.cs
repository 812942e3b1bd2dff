/*
 * After the activation finishes, erases all PlayerPrefs, destroys the meta game and stats objects,
 * and reloads the current scene.
 */
using UnityEngine;

public class BR_SolitaireDeleteSave : Buttons2D.Button2DR_Activator {
	protected override void OnActivationComplete(Activators.Activator activator) {
		base.OnActivationComplete(activator);

		PlayerPrefs.DeleteAll();
		Destroy(GameStuff.BaseMetaGame.metaGame.gameObject);
		Destroy(SolitaireStats.stats.gameObject);
		
		Application.LoadLevel(Application.loadedLevelName);
	}
}
