/*
 * Sets the renderer's material at startup from a list, clamping the index into range; an empty
 * list leaves it unchanged.
 */
using UnityEngine;

public class Jeton : MonoBehaviour 
{
	public Material[] materials;
	public int index = 0;
	
	// Use this for initialization
	void Start () 
	{
		if(materials.Length > 0)
		{
			renderer.material = materials[Mathf.Clamp(index, 0, materials.Length-1)];
		}
	}
}
