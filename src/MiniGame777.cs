/*
 * Runs a four-digit stopping game. The active digit counts 0 to 9 until the button fixes it, and
 * then the next digit starts. After the fourth press, four sevens add the 7777 gain to the credits
 * and play a pulse animation; any other result waits two seconds. Both outcomes reset the counters
 * afterwards, and Update keeps showing the digits meanwhile.
 */
using UnityEngine;
using System.Collections;

public class MiniGame777 : MonoBehaviour 
{
	public SpriteText[] numbers;	
	public float turnSpeed;
	public float turnSpeedCoef;

	/// <summary>
	/// Index of the counting digit; at 4 all digits are fixed and presses are ignored until a
	/// reset.
	/// </summary>
	private int currentCounter=0;
	private float[] deltatimes = new float[4];
	private int[] counters = new int[4];
	private float[] timers = new float[4];

	void InitCounters()
	{
		for(var i=0; i<counters.Length; i++)
		{
			counters[i]=0;
		}
		
		for(var i=0; i<timers.Length; i++)
		{
			timers[i]=0;
		}
		
		currentCounter=0;
	}

	void InitDeltaTimes()
	{
		for(var i=0; i<deltatimes.Length; i++)
		{
			// Seconds per step for digit i; with turnSpeed 1 and coef 0.8 the steps are 0.1, 0.08,
			// 0.064 and 0.0512 s, so later digits spin faster when coef is below 1.
			deltatimes[i]=turnSpeed*Mathf.Pow(turnSpeedCoef,i)/10;
		}
	}

	void Start () 
	{
		InitDeltaTimes();

		InitCounters();
	}

	void SetNumbers()
	{
		for(var i=0; i<numbers.Length;i++)
		{
			numbers[i].Text = counters[i].ToString();
		}
	}

	void ButtonHasBeenHit()
	{
		if(currentCounter>=4)
			return;

		currentCounter++;

		if(currentCounter==4)
		{
			bool win = true;
			foreach(int counter in counters)
			{
				// Any digit other than 7 loses; all four must match.
				if(counter!=7)
				{
					win = false;
				}
			}

			if(win)
			{
				CreditsManager.manager.credits+=(int)GameParameters.manager.gain7777;
				RaiseYourInitialStack.manager.SendMessage("SetStackText");
				InAppPurchaseTracking.manager.TrackInAppWin("7777game", (int)GameParameters.manager.gain7777);
				StartCoroutine(WinAnimCoroutine());
			}
			else
			{
				StartCoroutine(LoseAnimCoroutine());
			}

		}
	}

	IEnumerator WinAnimCoroutine()
	{	
		float elapsedTime = 0;
		float duration = 1f;
		Vector3 initScale = transform.localScale;
		float targetScaleCoef = 1.1f;

		while(elapsedTime < duration)
		{
			float k = elapsedTime/duration;
			// |sin(6πk)| gives six swells to 1.1 times the scale within the second.
			transform.localScale = Vector3.Lerp(initScale,initScale*targetScaleCoef, Mathf.Abs(Mathf.Sin(2*Mathf.PI*k*3)));
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		
		// The scale is restored exactly, since the loop may stop mid-pulse.
		transform.localScale = initScale;
		InitCounters();
	}

	IEnumerator LoseAnimCoroutine()
	{
		yield return new WaitForSeconds(2);

		InitCounters();
	}

	void Update () 
	{		
		SetNumbers();

		if(currentCounter>=4)
			return;
		
		// Only the active digit's timer advances; fixed digits keep their value.
		timers[currentCounter]+=Time.deltaTime;
		
		if(timers[currentCounter]>deltatimes[currentCounter])
		{
			// Wraps 9 back to 0.
			counters[currentCounter]=(counters[currentCounter]+1)%10;
			timers[currentCounter]=0;
		}
	}
}
