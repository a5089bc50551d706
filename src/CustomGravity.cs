/*
 * Replaces Unity's built-in gravity with a scaled constant acceleration along the up axis, applied
 * only once the Ball on the same object is thrown.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class CustomGravity : MonoBehaviour {

	public static float globalGravity = -9.81f;
	

	private Rigidbody rb;
	private Ball ball;
	public float gravityScale = 1.0f;

	void OnEnable()
	{
		rb = GetComponent<Rigidbody>();
		// Built-in gravity is off from enable, so an unthrown ball gets no gravity at all.
		rb.useGravity = false;

		ball = GetComponent<Ball>();
	}

	void FixedUpdate()
	{

		if(ball.isThrown)
		{
		Vector3 gravity = globalGravity * gravityScale * Vector3.up;
		rb.AddForce(gravity, ForceMode.Acceleration);
		}
	}
}
