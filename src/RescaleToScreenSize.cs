/*
 * Scales this object's x by screen aspect over refScreenRatio once in Start; it stays attached
 * afterwards.
 */
using UnityEngine;

public class RescaleToScreenSize : MonoBehaviour {
	public float refScreenRatio;
	
	void Start () {
		float coefReScale = (float)Screen.width/(float)Screen.height/refScreenRatio;
		Debug.Log("COEF: " + coefReScale);
		transform.localScale = new Vector3(transform.localScale.x*coefReScale, transform.localScale.y, transform.localScale.z);
	}
}
