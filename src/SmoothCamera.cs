using UnityEngine;

/// <summary>
/// The game camera. While ballLook is set and the game is not over it turns smoothly to look at the
/// ball; otherwise it eases back to the view it started with. Ball sets both flags.
/// </summary>
public class SmoothCamera : MonoBehaviour {

	// Starts true, since nothing sets it before the first launch.
	[HideInInspector]
	public bool ballLook = true;
	[HideInInspector]
	public bool gameOver;

	private float damping = 2f;
	private Transform ball;
	private Quaternion startRotation;

	void Start () {
		ball = GameObject.Find("Ball").transform;
		startRotation = transform.rotation;
	}

	void LateUpdate () {
		Quaternion wantedRotation = startRotation;

		if (ballLook && !gameOver) {
			wantedRotation = Quaternion.LookRotation(ball.position - transform.position);
		}

		transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * damping);
	}
}
