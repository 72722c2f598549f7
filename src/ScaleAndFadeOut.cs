/*
 * Grows the object to targetScaleCoef times its scale over duration seconds, fades text and
 * background in the second half, then destroys it.
 */
using System.Collections;
using UnityEngine;

public class ScaleAndFadeOut : MonoBehaviour
{
	public SpriteText sprite;
	public PackedSprite spriteBckg;
	public float targetScaleCoef;
	
	public float duration;
	
	IEnumerator AnimateViseur()
	{
		Vector3 startScale = transform.localScale;
		
		Vector3 targetScale = startScale * targetScaleCoef;
		
		float elapsedTime = 0;
		
		while(elapsedTime < duration)
		{
			float k = (elapsedTime/duration);
			
			// The square root front-loads growth: at k = 0.25 the scale is already halfway.
			transform.localScale = Vector3.Lerp(startScale, targetScale, Mathf.Sqrt(k));
			
			float timeStartFadeOut = duration*0.5f;
			if (elapsedTime > timeStartFadeOut) {
				float kk = (elapsedTime - timeStartFadeOut)/(duration - timeStartFadeOut);
				// Alpha falls as (1-kk)² but never below 0.1; at kk = 0.5 it is 0.25.
				Color newColor = new Color(sprite.color.r, sprite.color.g, sprite.color.b, Mathf.Max((1-kk)*(1-kk), 0.1f));
				sprite.SetColor(newColor);
				
				newColor = new Color(spriteBckg.color.r, spriteBckg.color.g, spriteBckg.color.b, Mathf.Max((1-kk)*(1-kk), 0.1f));
				spriteBckg.SetColor(newColor);
			}
			
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		
		Destroy(gameObject);
	}
	
	void Start () {
		StartCoroutine(AnimateViseur());
	}
}
