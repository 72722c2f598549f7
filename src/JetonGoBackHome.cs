using UnityEngine;

public class JetonGoBackHome : MonoBehaviour 
{
	public float speed;
	public Vector3 target;

	// Use this for initialization
	void Start ()
	{
		// Safety timeout: the chip is removed after three seconds even if it never gets close
		// enough.
		Destroy(gameObject,3);
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime*speed);

		// Lerp never quite reaches the target, so arrival means within one unit.
		if((transform.position - target).magnitude<1)
		{
			Destroy(gameObject);	
		}
	}
}
