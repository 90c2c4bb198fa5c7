/*
 * Sets the ball on fire when a Ball-tagged collider enters while the torch is below y = 0.25.
 */
using UnityEngine;

public class Torch : MonoBehaviour {

	private Ball ball;

	void Start () {
	    ball = GameObject.Find("Ball").GetComponent<Ball>();
	}

	void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "Ball") {
			if (transform.position.y < 0.25f) {
				ball.SetOnFire();
			}
		}
	}
}
