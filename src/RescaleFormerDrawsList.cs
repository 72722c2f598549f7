/*
 * Stretches a scroll list sideways by screen aspect over refScreenRatio. The list's x position,
 * viewable width, end piece position and background width all scale by the same factor, then the
 * component removes itself so this happens once.
 */
using UnityEngine;

public class RescaleFormerDrawsList : MonoBehaviour {
	public float refScreenRatio;
	
	public UIScrollList scrollList;
	public Transform scrollListBckg;
	public Transform endCartouche;
	
	void Start () {
		// For example a 16:9 screen against a reference of 1.5 gives 1.778/1.5 ≈ 1.185.
		float coefReScale = (float)Screen.width/(float)Screen.height/refScreenRatio;
		scrollList.transform.localPosition = new Vector3(scrollList.transform.localPosition.x*coefReScale, scrollList.transform.localPosition.y, scrollList.transform.localPosition.z);
		
		scrollList.viewableArea = new Vector2(scrollList.viewableArea.x*coefReScale, scrollList.viewableArea.y);
		
		endCartouche.localPosition = new Vector3(endCartouche.localPosition.x*coefReScale, endCartouche.localPosition.y, endCartouche.localPosition.z);
		
		scrollListBckg.localScale = new Vector3(scrollListBckg.localScale.x*coefReScale, scrollListBckg.localScale.y, scrollListBckg.localScale.z);
		
		Destroy(this);
	}
}
