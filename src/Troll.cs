/*
 * After each frame's Updates, keeps the troll model 2 units behind the paddle at a fixed height,
 * turning toward the input direction and walking faster as Paddle.paddleSpeed grows. Once the game
 * is over it crossfades to idle a single time.
 */
using UnityEngine;

public class Troll : MonoBehaviour {

	private GameController gameController;
	private GameObject paddle;
	private Paddle paddleScript;
	private bool gameOver;

	void Start () {
		gameController = GameObject.Find("Game").GetComponent<GameController>();
		paddle = GameObject.Find("TreeTrunkPaddle");
		paddleScript = paddle.GetComponent<Paddle>();
	}

	void LateUpdate () {
		if (!gameController.GetGameOver()) {
			transform.position = new Vector3 (paddle.transform.position.x, -0.75f, paddle.transform.position.z - 2);
			float rot;

			if (Input.GetAxis("Horizontal") > 0) {
				rot = 50;
				animation.CrossFade("Walk");
			} else if (Input.GetAxis("Horizontal") < 0) {
				rot = -50;
				animation.CrossFade("Walk");
			} else {
				rot = 0;
				animation.CrossFade("Idle_01");
			}

			// A step of 0.1 gives 0.75 + 0.5 = 1.25.
			animation["Walk"].speed = 0.75f + Mathf.Abs (paddleScript.paddleSpeed * 5);
			transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler (new Vector3 (0, rot , 0)), 4 * Time.deltaTime);
		} else {
			if (!gameOver) {
				ResetTroll();
				gameOver = true;
			}
		}

	}

	void ResetTroll () {
		animation.CrossFade("Idle_01");
	}
}
