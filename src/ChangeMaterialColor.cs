using UnityEngine;

public class ChangeMaterialColor : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// renderer.material gives this object its own material instance, so only this object turns
		// black.
		renderer.material.color = Color.black;
	}
	
}
