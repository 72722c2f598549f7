/*
 * Pulses a button's scale and colour in an endless loop until StopAnimation; isAnimating keeps
 * StartAnimation from launching a second loop.
 */
using UnityEngine;
using System.Collections;

public class BetValueButtonAnimation : MonoBehaviour 
{
	private Vector3 initScale;
	private float scaleCoef = 1.1f;
	public Color targetColor;
	private bool isAnimating;
	public UIButton button;

	private IEnumerator AnimationCoroutine()
	{
		float elapsedTime = 0;
		float duration = 1.5f;
		while(true)
		{
			// k goes 0 to 1 and back every 1.5 s, blending scale up to scaleCoef times and colour
			// toward targetColor.
			float k = (Mathf.Sin(elapsedTime*2f*Mathf.PI / duration) + 1f) * 0.5f;
			button.transform.localScale = Vector3.Lerp(initScale,initScale * scaleCoef,k);
			button.SetColor(Color.Lerp(Color.white,targetColor,k));
			elapsedTime += Time.deltaTime;
			yield return null;
		}
	}

	public void StopAnimation()
	{
		isAnimating = false;
		button.SetColor(Color.white);
		button.transform.localScale = initScale;
		StopAllCoroutines();
	}

	public void StartAnimation(float scaleCoef)
	{
		if(isAnimating)
		{
			return;
		}
		isAnimating = true;
		this.scaleCoef = scaleCoef;
		StartCoroutine(AnimationCoroutine());
	}

	private void Start () 
	{
		// Base scale is fixed at one, not read from the button.
		initScale = Vector3.one;
	}

	private void Update () 
	{
	
	}
}
