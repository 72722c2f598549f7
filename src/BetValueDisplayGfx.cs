/*
 * Spawns the French bet graphic when LANG is French, else English, under this object at its
 * origin, then removes this component.
 */
using UnityEngine;

public class BetValueDisplayGfx : MonoBehaviour
{
	public GameObject betValueButtonGfxFRGOPrefab;
	public GameObject betValueButtonGfxENGOPrefab;

	// Use this for initialization
	void Start () 
	{	

		GameObject go = Instantiate((LANG.manager && LANG.manager.lang == LANG.LANGUAGE.FR) ? betValueButtonGfxFRGOPrefab : betValueButtonGfxENGOPrefab) as GameObject;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		Destroy(this);
	}
}
