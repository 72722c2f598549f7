/*
 * Blinks the text by setting its alpha each frame to 0.3 + 0.7·|sin(time·speed)|, so it stays
 * between 0.3 and 1.
 */
using UnityEngine;

public class TexteClignote : MonoBehaviour {
	
	public SpriteText sprTxt;
	
	public float speed;
	
	void Start () {
	
	}
	
	void Update () {
		Color newColor = new Color(sprTxt.color.r, sprTxt.color.g, sprTxt.color.b, 0.3f + 0.7f*Mathf.Abs(Mathf.Sin(Time.time*speed)));
		sprTxt.SetColor(newColor);
	}
}
