/*
 * Sets spriteText to LANG's text for textID once and removes itself; without LANG.manager the text
 * is kept.
 */
using UnityEngine;

public class SetButtonText : MonoBehaviour {
	public SpriteText spriteText;
	public string textID;
	
	void Start () {
		ApplyText();
		Destroy(this);
	}
	
	public void ApplyText() {
		if (LANG.manager) {
			spriteText.Text = LANG.TEXT(textID);
		}
	}
}
