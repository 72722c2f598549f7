using UnityEngine;

public class DestroyGOWhenLevelLoaded : MonoBehaviour
{
	public int loadedLevel;

	// Update is called once per frame
	void Update ()
	{
		// Checked every frame; the object lives until the loaded level index matches.
		if (Application.loadedLevel == loadedLevel) {
			Destroy (gameObject);
		}
	}
}
