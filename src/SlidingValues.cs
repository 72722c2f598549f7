/*
 * Builds a table of menuSlideNValues values easing from menuSlideStart toward menuSlideEnd, each
 * step closing 1% of the remaining gap; getSlideValue reads it by a fraction k.
 */
using UnityEngine;

public class SlidingValues : MonoBehaviour
{
	public static SlidingValues manager;
	
	private float[] menuSlideValues;
	public int menuSlideNValues;
	public float menuSlideStart;
	public float menuSlideEnd;

	public float getSlideValue(float k)
	{
		// k = 0.5 with 100 values gives entry 50; k outside 0 to 1 clamps to the first or last.
		return menuSlideValues[Mathf.Clamp((int)(k * menuSlideNValues), 0, menuSlideNValues - 1)];
	}
	
	private void InitGUISlideValues()
	{
		menuSlideValues = new float[menuSlideNValues];
		
		menuSlideValues[0] = menuSlideStart;
		for (int i=1; i<menuSlideNValues; ++i) {
			menuSlideValues[i] = Mathf.Lerp(menuSlideValues[i-1], menuSlideEnd, 0.01f);
		}
	}
	
	/*************** Awake *************/
	void Awake () {
		if(!manager) {
			manager = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
		
		InitGUISlideValues();
	}
}
