/*
 * Moves the paddle sideways from horizontal input while the game has started and is not over,
 * keeping it between two walls. It also sets the sideways speed of any rigidbody that hits it by
 * where the hit landed. Update steps a target x and lerps the transform toward it. paddleSpeed,
 * the step for the current frame, is public and read by Troll.
 */
using UnityEngine;

public class Paddle : MonoBehaviour {

	[HideInInspector]
	public float paddleSpeed;
	private float maxAxisSpeed = 2;
	private float paddleScale = 12;
	private float speed = 15;
	private float margin = 1.0f;
	/// <summary>
	/// Target x that the transform chases; it starts at 0 and is held within the wall limits.
	/// </summary>
	private float x;
    private GlobalSettings globalSettings;
	private GameController gameController;
	private GameObject wallLeft, wallRight;
	
    void Awake () {
        globalSettings = GameObject.Find("System").GetComponent<GlobalSettings>();
    }

	void Start () {
		gameController = GameObject.Find("Game").GetComponent<GameController>();
		wallLeft = GameObject.Find("WallLeft");
		wallRight = GameObject.Find("WallRight");
	}

    public float GetMaxAxisSpeed () {
        return maxAxisSpeed;
    }
    public void SetMaxAxisSpeed (float speed){
        maxAxisSpeed = speed;
    }

    public float GetSpeed () {
        return speed;
    }
    public void SetSpeed (float newValue) {
        speed = newValue;
    }

    public float GetPaddleScale () {
        return paddleScale;
    }
    /// <summary>
    /// A new width also moves the wall limits in Update, since those use localScale.x.
    /// </summary>
    public void SetPaddleScale (float newScale) {
        paddleScale = newScale;
        transform.localScale = new Vector3(paddleScale, transform.localScale.y, transform.localScale.z);
    }

	void Update () {
		if (!gameController.GetGameOver () && gameController.GetGameStarted ()) {
			float input = Input.GetAxis ("Horizontal");
			// Input.GetAxis returns values in [-1, 1], so with the default of 2 this clamp only
			// bites when a lower limit is set.
			if (input > maxAxisSpeed) input = maxAxisSpeed;
			if (input < -maxAxisSpeed) input = -maxAxisSpeed;

			paddleSpeed = input * Time.deltaTime * speed; 
			
			// The limits are the wall x, minus or plus half the paddle width and the margin; a
			// right wall at 20 with scale 12 gives 20 − 6 − 1 = 13. x only steps while inside both
			// limits, and the lines below clamp it back so it can step again on the next frame.
			if (x <= wallRight.transform.position.x - transform.localScale.x / 2 - margin) {
				if (x >= wallLeft.transform.position.x + transform.localScale.x / 2 + margin) {
					x += paddleSpeed;
                    transform.position = Vector3.Lerp(transform.position, new Vector3 (x, transform.position.y, transform.position.z), 5 * Time.deltaTime);
				}
			}

			if (x > wallRight.transform.position.x - transform.localScale.x / 2 - margin) {
				x = wallRight.transform.position.x - transform.localScale.x / 2 - margin;
			}
			if (x < wallLeft.transform.position.x + transform.localScale.x / 2 + margin) {
				x = wallLeft.transform.position.x + transform.localScale.x / 2 + margin;
			}

		}
	}

    void OnCollisionEnter(Collision collision) {
        ContactPoint contact = collision.contacts[0];
        // offset is how far right (+) or left (−) of the paddle centre the first contact lies. The
        // x velocity becomes 5 × offset, so a hit 2 units right gives 10, while y and z are kept.
        float offset = contact.point.x - transform.position.x;

        if (collision.collider.attachedRigidbody != null) {
            collision.collider.attachedRigidbody.velocity = new Vector3(offset * 5, collision.collider.attachedRigidbody.velocity.y, collision.collider.attachedRigidbody.velocity.z);
        }
    }
}
