/*
 * Draws a full-screen texture on each GUI pass, textureIpad when the screen is 4:3 and
 * textureIphone otherwise.
 */
using UnityEngine;


public class GUIDisplayPictureOnScreen : MonoBehaviour
{
	public Texture2D textureIphone;
	public Texture2D textureIpad;

	void OnGUI ()
	{
	
		if (Mathf.Approximately ((float)Screen.width / (float)Screen.height, (float)4 / (float)3)) {
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), textureIpad);
		} else {
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), textureIphone);
		}
	}
}
