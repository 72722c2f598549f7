/*
 * Moves a scroll list by deltaRelMove per arrow click, clamped to 0–1; an empty list or one
 * already at that end is left alone.
 */
using UnityEngine;

public class ManageArrowClick : MonoBehaviour {
	
	public UIScrollList scrollList;
	public float deltaRelMove;
	
	void LeftArrowHasBeenClicked() {
		if (scrollList.Count>0 && scrollList.ScrollPosition>0) {
			scrollList.ScrollListTo(Mathf.Clamp01(scrollList.ScrollPosition - deltaRelMove));
		}
	}
	
	void RightArrowHasBeenClicked() {
		if (scrollList.Count>0 && scrollList.ScrollPosition<1) {
			scrollList.ScrollListTo(Mathf.Clamp01(scrollList.ScrollPosition + deltaRelMove));
		}
	}
}
