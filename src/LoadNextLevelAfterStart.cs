/*
 * Waits until the end of the first frame, then loads the next scene in build order. The flag is
 * checked at start and again after the wait, so clearing it in between cancels the load.
 */
using UnityEngine;
using System.Collections;

public class LoadNextLevelAfterStart : MonoBehaviour
{
	public bool loadNextLevelAfterStart = true;

	protected void Start()
	{
		if(loadNextLevelAfterStart)
			StartCoroutine(LoadNextLevel_Coroutine());
	}

	protected IEnumerator LoadNextLevel_Coroutine()
	{
		yield return new WaitForEndOfFrame();
		if(loadNextLevelAfterStart)
		{
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
}
