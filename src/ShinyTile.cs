/*
 * Pulses the material's alpha between 0 and 0.5 as 0.5·|sin(time·speed)|, keeping its colour.
 */
using UnityEngine;

public class ShinyTile : MonoBehaviour {
	public float speed;
	
	void Start () {}
	
	void Update() {
		float alpha = 0.5f*Mathf.Abs(Mathf.Sin(Time.time*speed));
		renderer.material.color = new Color(
			renderer.material.color.r,
			renderer.material.color.g,
			renderer.material.color.b,
			alpha
		);
	}
}
