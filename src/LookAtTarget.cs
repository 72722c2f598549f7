/*
 * Turns the object to face the target after every Update of the frame.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour 
{
	public Transform target;
	
	void LateUpdate ()
	{
		transform.LookAt(target);
	}
}
