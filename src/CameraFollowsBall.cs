/*
 * Each LateUpdate, puts the camera 2.2 units down -Z from a point behind the ball, aimed at it.
 */
using UnityEngine;

public class CameraFollowsBall : MonoBehaviour 
{
	public Transform ball;

	private void LateUpdate()
	{
		Vector3 ballPos = new Vector3(ball.position.x,ball.position.y,ball.position.z) - ball.forward * 0.8f;
		transform.position = ballPos - Vector3.forward * 2.2f;
		transform.LookAt(ballPos,-ball.forward);
	}
}
