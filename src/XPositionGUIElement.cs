/*
 * Scales this object's world x by screen aspect over refScreenRatio once, then removes itself.
 */
using UnityEngine;

public class XPositionGUIElement : MonoBehaviour {
	
	public float refScreenRatio;
	
	void Start () {
		transform.position = new Vector3(transform.position.x*Screen.width/Screen.height/refScreenRatio, transform.position.y, transform.position.z);
		Destroy(this);
	}
}
