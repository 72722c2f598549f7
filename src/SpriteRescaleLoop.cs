/*
 * Pulses the object's scale toward targetScaleCoef times its start scale, restores that scale,
 * waits durationPause, then restarts itself so the cycle repeats indefinitely.
 */
using UnityEngine;
using System.Collections;

public class SpriteRescaleLoop : MonoBehaviour
{
	public float durationAnimLoop;
	public float durationPause;
	public float targetScaleCoef;

	private IEnumerator Animate()
	{
		Vector3 initScale = transform.localScale;
		
		float elapsedTime = 0;
		while (elapsedTime < durationAnimLoop)
		{
			float k = Mathf.Repeat(elapsedTime/durationAnimLoop,1.0f);

			// Abs(sin) over a full period peaks twice per loop: at k 0.25 and 0.75 the scale
			// reaches the target.
			transform.localScale = Vector3.Lerp(initScale, targetScaleCoef*initScale, Mathf.Abs(Mathf.Sin(k*2.0f*Mathf.PI)));
			
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		transform.localScale = initScale;
		
		yield return new WaitForSeconds(durationPause);

		StartCoroutine(Animate());
	}

	void Start()
	{
		StartCoroutine(Animate());
	}
}
