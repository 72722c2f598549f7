/*
 * Spreads the two arrows apart to suit the screen's aspect ratio, then removes this component so
 * it runs once.
 */
using UnityEngine;

public class PositionArrows : MonoBehaviour {
	
	public Transform leftArrow;
	public Transform rightArrow;
	public float refScreenRatio;
	
	void Start () {
		float deltaX = rightArrow.localPosition.x - leftArrow.localPosition.x;
		float coefRealtime = (float)Screen.width/(float)Screen.height/refScreenRatio;
		
		// Each arrow moves half the extra width: deltaX 10 on a screen 20% wider than
		// refScreenRatio gives offset 10*0.2/2 = 1.
		float offset = deltaX*(coefRealtime-1)/2;
		
		leftArrow.localPosition += new Vector3(-offset, 0, 0);
		rightArrow.localPosition += new Vector3(offset, 0, 0);
	
		Destroy(this);
	}
}
