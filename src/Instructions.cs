/*
 * Destroys its whole game object when the menu button message arrives.
 */
using UnityEngine;

public class Instructions : MonoBehaviour 
{
	private void MenuButtonHasBeenHit()
	{
		Destroy(gameObject);
	}
}
