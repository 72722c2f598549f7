/*
 * Places the object once at startup between two positions according to the screen aspect ratio,
 * then removes this component.
 */
using UnityEngine;

public class HostessSetPosition : MonoBehaviour 
{
	public float minScreenRatio;
	public float maxScreenRatio;

	public Vector3 minPos;
	public Vector3 maxPos;
	
	// Use this for initialization
	void Start () 
	{
		// The clamped ratio maps to 0..1; for example, with min 1.33 and max 1.78, a 1.6 screen
		// gives 0.6.
		transform.localPosition = Vector3.Lerp(minPos, maxPos,
			(Mathf.Clamp((float)Screen.width/(float)Screen.height,minScreenRatio, maxScreenRatio)-minScreenRatio)/(maxScreenRatio-minScreenRatio));
		Destroy(this);
	}
}
