/*
 * Drifts the object upward while fading its SpriteText from opaque to clear, then destroys the
 * object after duration seconds.
 */
using UnityEngine;
using System.Collections;

public class SlideAndFadeOut : MonoBehaviour
{
	
	
	public float moveSpeed;
	
	
	
	public float duration;
	
	
	
	public SpriteText sprTxt;

	private IEnumerator Animate()
	{
		float elapsedTime = 0;
		while (elapsedTime < duration)
		{
			// k grows from 0 toward 1, so halfway through, alpha is 0.5.
			float k = (elapsedTime/duration);
			sprTxt.SetColor(new Color(1.0f,1.0f,1.0f,1.0f-k));
			transform.position += Vector3.up * moveSpeed * Time.deltaTime;
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		
		Destroy(this.gameObject);
	}

	void Start ()
	{
		StartCoroutine(Animate());
	}
}
