/*
 * Sets picture as main texture of pixRenderer through a new material copied from its current one;
 * does nothing if either is unset.
 */
using UnityEngine;

public class GamePicture : MonoBehaviour {
	public Texture picture;
	public MeshRenderer pixRenderer;
	
	public void SetRendererMaterialPicture() {
		if (pixRenderer && picture) {
			Material material = new Material(pixRenderer.material);
			material.mainTexture = picture;
			pixRenderer.material = material;
		}
	}
	
	void Start () {
	}
}
