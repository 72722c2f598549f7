/*
 * Multiplies this object's y scale, not x, by screen aspect over refScreenRatio, once in Start.
 */
using UnityEngine;

public class XRescaleDealerBckgToScreenSize : MonoBehaviour {
	public float refScreenRatio;
	
	void Start () {
		float coefReScale = (float)Screen.width/(float)Screen.height/refScreenRatio;
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y*coefReScale, transform.localScale.z);
	}
}
