/*
 * When a ball that has not bounced enters the trigger outside the AI's turn, its velocity turns
 * toward the parent's position at half its former speed.
 */
using UnityEngine;

public class SuckBall : MonoBehaviour {

	bool isHite = false;

	private void OnTriggerEnter(Collider other)
    {
		if (other.name.Contains("Ball") && !AI.isAITurn && !other.GetComponent<Ball>().isBounce)
        {
			Vector3 vel = other.GetComponent<Rigidbody>().velocity;
			other.GetComponent<Rigidbody>().velocity = (-other.transform.position + transform.parent.position).normalized * vel.magnitude / 2f;

			isHite = true;
        }
    }
}
