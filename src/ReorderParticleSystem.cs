/*
 * Copies a sprite renderer's sorting layer and order onto this particle system's renderer so both
 * sort together.
 */
using UnityEngine;

public class ReorderParticleSystem : MonoBehaviour {
	public SpriteRenderer copyRenderer;
	
	void Start() {
		ParticleSystem sys = gameObject.GetComponent<ParticleSystem>();
		sys.GetComponent<Renderer>().sortingLayerID = copyRenderer.sortingLayerID;
		sys.GetComponent<Renderer>().sortingOrder = copyRenderer.sortingOrder;
	}
}
