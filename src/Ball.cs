/*
 * Drives the player's ball. Before launch the ball follows the paddle's x position. A Fire1 click
 * launches it, and after that each physics step holds its speed at ballSpeed. Its damage comes
 * from the upgrade level stored in GlobalSettings. Fire mode raises damage to 10 for a set time
 * and asks EnemyController to turn enemy colliders into triggers. When the ball passes z -22.5,
 * FixedUpdate locks it, the game loses a heart, and ResetBall shrinks it, plays the explosion and
 * puts it back at the paddle. The flags started, ballLocked, ballIsInGame and pushBall are shared
 * between Update, FixedUpdate and these coroutines, so they decide what each one may do.
 */
using UnityEngine;
using System.Collections;

public class Ball : MonoBehaviour
{
	public AudioClip[] soundlist;	

	private GlobalSettings globalSettings;
	private GameController gameController;
	private SmoothCamera smoothCamera;
	/// <summary>
	/// Upgrade level: 0 gives damage 1, 1 gives damage 2 with the BuckyBall model, and 2 or more
	/// gives damage 3 with the SpikeBall model as well.
	/// </summary>
	private int ballLevel;	
	/// <summary>
	/// Damage to restore when fire mode ends or the ball is reset; it stays equal to ballDamage
	/// except while Fire is running.
	/// </summary>
	private int oldBallDamage;
	private bool onFire;
	private bool pushBall;
	private bool startBall;
	/// <summary>
	/// While true, FixedUpdate neither rescales speed nor checks for loss, and Update ignores
	/// clicks; it is set on loss and on magic reset, and cleared at the end of both reset
	/// coroutines.
	/// </summary>
	private bool ballLocked;
	
	private float ballSpeed = 30f;
	private int ballDamage = 1;
	private float fireDuration = 10f;

	private GameObject paddle;
	private GameObject ballWood;
	private GameObject ballLevel2;
	private GameObject ballLevel3;
	private GameObject ballFire;
	private ParticleSystem ballFireSystem;
	private GameObject ballExplode;
	private ParticleSystem ballExplodeSystem;
	private GameObject ballExplodeMagic;
	private ParticleSystem ballExplodeMagicSystem;
	
	[HideInInspector]
	public bool started;
	/// <summary>
	/// True from launch until the ball is lost or magic-reset; Update only lets a click use a
	/// potion while this is set.
	/// </summary>
	private bool ballIsInGame;
	private EnemyController enemyController;

	void Awake()
	{
		globalSettings = GameObject.Find("System").GetComponent<GlobalSettings>();
		
		ballExplode = GameObject.Find("Explosion");
		ballExplodeSystem = ballExplode.GetComponent<ParticleSystem>();
		// Stopped here so the explosion only plays when ResetBall moves it to the ball and starts
		// it.
		ballExplodeSystem.playOnAwake = false;
		ballExplodeSystem.Stop();
		
		// Both level models are children of this ball; Start hides them, then turns them back on
		// by level.
		ballLevel2 = transform.Find("BuckyBall").gameObject;
		ballLevel3 = transform.Find("SpikeBall").gameObject;
	}

	void Start () 
	{
		gameController = GameObject.Find("Game").GetComponent<GameController>();
		smoothCamera = Camera.main.GetComponent<SmoothCamera>();
		paddle = GameObject.Find("TreeTrunkPaddle");
		ballWood = GameObject.Find("WoodenBallReal");
		ballFire = transform.Find("Fire").gameObject;
		ballFireSystem = ballFire.GetComponent<ParticleSystem>();
		ballExplodeMagic = GameObject.Find("ExplosionMagic");
		ballExplodeMagicSystem = ballExplodeMagic.GetComponent<ParticleSystem>();
		ballExplodeMagicSystem.playOnAwake = false;
		ballExplodeMagicSystem.Stop();

		// Init balls
		
		ballLevel2.SetActive(false);
		ballLevel3.SetActive(false);
		
		// The level checks add up: level 2 passes both ifs, so both models end up active and
		// damage ends at 3.
		ballLevel = globalSettings.GetBallUpgrade();
		ballDamage = 1;
		oldBallDamage = 1;
		
		if (ballLevel > 0)
		{
			ballLevel2.SetActive(true);
			ballDamage = 2;
			oldBallDamage = 2;
		}
		
		if (ballLevel > 1)
		{
			ballLevel3.SetActive(true);
			ballDamage = 3;
			oldBallDamage = 3;
		}
		
		ballFireSystem.Stop();

		enemyController = GameObject.Find("Game").GetComponent<EnemyController>();
	}
	
	/// <summary>
	/// Uses the same level-to-damage mapping as Start. For example, level 1 gives damage 2 and
	/// shows BuckyBall.
	/// </summary>
	public void SetBallLevel(int level)
	{
		ballLevel = level;

		ballDamage = 1;
		oldBallDamage = 1;	
		
		if (ballLevel > 0)
		{
			ballLevel2.SetActive(true);
			ballDamage = 2;
			oldBallDamage = 2;
		}
		
		if (ballLevel > 1)
		{
			ballLevel3.SetActive(true);
			ballDamage = 3;
			oldBallDamage = 3;
		}
	}
	
	public int GetBallDamage()
	{
		return ballDamage;	
	}
	
	public bool GetOnFire()
	{
		return onFire;
	}
	
	/// <summary>
	/// The onFire guard keeps a single Fire coroutine running; it is started by name so the reset
	/// coroutines can cancel it with StopCoroutine("Fire").
	/// </summary>
	public void SetOnFire()
	{
		if (!onFire)
		{
			onFire = true;
			StartCoroutine("Fire");
		}
	}
	
	/// <summary>
	/// Saves the current damage before forcing 10 and restores it after fireDuration, which is 10
	/// s. For that same duration EnemyController makes enemy colliders triggers, so the ball passes
	/// through enemies instead of bouncing. The sound changes to soundlist[2], then goes back to
	/// the rolling sound soundlist[0] at 0.2 volume, the same as at launch.
	/// </summary>
	IEnumerator Fire()
	{	
		if (globalSettings.GetSoundOn())
		{
			audio.Stop();
			audio.volume = 1f;
			audio.clip = soundlist[2];
			audio.Play();
		}
		
		enemyController.StartFireTrigger(fireDuration);
		
		ballFireSystem.Play();
		
		oldBallDamage = ballDamage;
		ballDamage = 10;
		
		yield return new WaitForSeconds(fireDuration);
		
		ballDamage = oldBallDamage;
		onFire = false;
		
		ballFireSystem.Stop();
		
		if (globalSettings.GetSoundOn())
		{		
			audio.Stop();
			audio.volume = 0.2f;
			audio.clip = soundlist[0];
			audio.Play();
		}
	}
	
	/// <summary>
	/// Watches for up to 5 s whether the ball's direction keeps a z component inside ±0.115, which
	/// means it is moving almost sideways. If the direction leaves that band, the coroutine ends
	/// without pushing. Otherwise a 20000 force sends the ball toward negative z when it is beyond
	/// z 10, and toward positive z when it is not. pushBall stays true while this runs, so
	/// FixedUpdate does not start a second copy.
	/// </summary>
	IEnumerator BallPush()
	{
		pushBall = true;
		
		float t = 0f;			

		while(t < 5f)
		{
			if (rigidbody.velocity.normalized.z < -0.115f || rigidbody.velocity.normalized.z > 0.115)
			{
				pushBall = false;
				break;
			}

			yield return true;

			t += Time.deltaTime;
		}
		
		
		if (pushBall)
		{
			if (transform.position.z > 10f)
				rigidbody.AddForce(new Vector3(0,0,-20000));
			else
				rigidbody.AddForce(new Vector3(0,0,20000));
			
			pushBall = false;
		}
	}
	
	/// <summary>
	/// Reached from FixedUpdate after the ball is lost, once that code has already locked the ball
	/// and disabled its collider; this path costs a heart.
	/// </summary>
	public void StartResetBall()
	{	
		audio.Stop();
		
		started = false;
		
		rigidbody.velocity = Vector3.zero;
		rigidbody.freezeRotation = true;

        gameController.LostHeart();

        StartCoroutine(ResetBall());
	}
	
	/// <summary>
	/// Same freeze and ResetBall sequence, but no heart is lost, and the camera is put into its
	/// game-over state.
	/// </summary>
	public void StartResetBallLevelCompleteOrGameOver()
	{	
		started = false;					

		rigidbody.velocity = Vector3.zero;		
		rigidbody.freezeRotation = true;

        smoothCamera.gameOver = true;

        StartCoroutine(ResetBall());
	}
	
	/// <summary>
	/// Cancels the push and fire mode first, so damage and enemy trigger state are back to normal
	/// before the ball returns to play.
	/// </summary>
	IEnumerator ResetBall()
	{
		StopCoroutine("BallPush");		
		pushBall = false;
		enemyController.StopFire();
		
		StopCoroutine("Fire");
		ballDamage = oldBallDamage;
		onFire = false;
		ballFireSystem.Stop();
		
		ballExplode.transform.position = transform.position;		
		ballExplodeSystem.Play();
		
		if (globalSettings.GetSoundOn())
		{
			audio.volume = 0.85f;
			audio.PlayOneShot(soundlist[1], 0.75f);
		}
		
		
		float t = 0f;
		
		while(t < 0.5f)
		{
			// Scale shrinks linearly from 2 toward 0 over half a second; for example, t = 0.25
			// gives a scale of 1.
			transform.localScale = new Vector3(2f - t*4, 2f - t*4, 2f - t*4);
			
			yield return true;
			
			t += Time.deltaTime;
		}
		
		// Keeps the ball hidden for 2 s while the explosion plays.
		yield return new WaitForSeconds(2f);

        ballExplodeSystem.Stop();

        // On game over the scale is left shrunk, so the ball stays out of sight.
        if (!gameController.GetGameOver())
            transform.localScale = new Vector3(2.3f, 2.3f, 2.3f);

        // Sets the launch spot in front of the paddle; while started is false, Update keeps the x
        // value on the paddle.
        transform.position = new Vector3(paddle.transform.position.x, 0.4f, -17f);

        // Enable collider, reset and unlock ball
        collider.enabled = true;
        ballLocked = false; // unlock ball
        smoothCamera.ballLook = true;

        rigidbody.freezeRotation = false;		
    }
    
    /// <summary>
    /// Unlike StartResetBall, this locks the ball and disables its collider itself, and it costs no
    /// heart.
    /// </summary>
    public void StartResetBallMagic()
	{
		StopCoroutine("BallPush");
		pushBall = false;
		
		audio.Stop();
		
		started = false;
		
		rigidbody.velocity = Vector3.zero;
		rigidbody.freezeRotation = true;

		ballIsInGame = false;
		ballLocked = true;
		collider.enabled = false;

		smoothCamera.ballLook = false;
		
		StartCoroutine(ResetBallMagic());
	}
	
	/// <summary>
	/// Hides the ball at once with a zero scale, waits 1 s, then moves it to the paddle; the magic
	/// explosion follows it to the new spot before it stops.
	/// </summary>
	IEnumerator ResetBallMagic()
	{
		enemyController.StopFire();
		
		StopCoroutine("Fire");
		ballDamage = oldBallDamage;
		onFire = false;
		ballFireSystem.Stop();
		
		ballExplodeMagic.transform.position = transform.position;
		ballExplodeMagicSystem.Play();
		
		if (globalSettings.GetSoundOn())
		{
			audio.volume = 0.85f;
			audio.PlayOneShot(soundlist[1], 0.75f);
		}
		
		transform.localScale = new Vector3(0f, 0f, 0f);
		
		yield return new WaitForSeconds(1f);
		
		transform.position = new Vector3(paddle.transform.position.x, 0.4f, -17f);
		
		if (!gameController.GetGameOver())
			transform.localScale = new Vector3(2.3f, 2.3f, 2.3f);
		
		ballExplodeMagic.transform.position = transform.position;
		ballExplodeMagicSystem.Stop();
		
		// Enable collider, reset and unlock ball
		collider.enabled = true;
		ballLocked = false; // unlock ball
		smoothCamera.ballLook = true;
			
		rigidbody.freezeRotation = false;
	}
	
	void Update () 
	{
		// Before launch only x tracks the paddle; y and z keep the values set by the reset.
		if (!started)
			transform.position = new Vector3(paddle.transform.position.x, transform.position.y, transform.position.z);


        // A click while the ball is already in play uses the active potion: index 0 is green, 1 is
        // blue and 2 is red. This block runs before the launch block, so the click that launches
        // the ball (started still false) cannot also use a potion.
        if (gameController.GetGameStarted() && Input.GetButtonDown("Fire1") && started)
        {
            if (!ballLocked && !gameController.GetGameOver() && ballIsInGame)
            {
                if (gameController.GetActivePotion() == 0)
                    gameController.UseGreenPotion();
                else if (gameController.GetActivePotion() == 1)
                    gameController.UseBluePotion();
                else if (gameController.GetActivePotion() == 2)
                    gameController.UseRedPotion();

                Screen.lockCursor = true;
            }
        }

        // Launch: startBall hands the kick to the next FixedUpdate, so the force is applied in the
        // physics step.
        if (gameController.GetGameStarted() && Input.GetButtonDown("Fire1"))
        {
            if (!ballLocked && !gameController.GetGameOver() && !started)
            {
                started = true;
                startBall = true;
                ballIsInGame = true;

                // Lock mouse cursor
                Screen.lockCursor = true;

                // Play sound
                if (globalSettings.GetSoundOn())
                {
                    audio.clip = soundlist[0];
                    audio.volume = 0.2f;
                    audio.Play();
                }
            }
        }

        // Game over silences the ball on every frame.
        if (gameController.GetGameOver())
        {
            if (audio.isPlaying)
                audio.Stop();
        }
	}
	
	void FixedUpdate ()
	{
		if (startBall)
		{
			// The one-shot launch kick along +z; startBall is cleared right after, so it is
			// applied once.
			transform.rigidbody.AddForce(0f, 0f, 50000f);
			
			rigidbody.velocity = rigidbody.velocity.normalized * ballSpeed;
			
			startBall = false;
		}
			
		
		if (!ballLocked)
		{
			// Whatever a bounce does to the speed, the velocity is rescaled to ballSpeed, which is
			// 30, on every physics step; only the direction changes.
			rigidbody.velocity = rigidbody.velocity.normalized * ballSpeed;
			
			// Rotate ball back
			Vector3 axis = Quaternion.AngleAxis(90, Vector3.up) * rigidbody.velocity.normalized;
			// The axis is the direction of travel turned 90° about y, a horizontal line across the
			// path, so the torque spins the ball along its direction of travel.
			rigidbody.AddTorque(axis * 4000);
		}
		
		// Z-Axis fix
		if (started && !ballLocked)
		{
			// A ball moving almost sideways, with a z direction inside ±0.115, starts BallPush;
			// the !pushBall check stops copies from stacking.
			if (rigidbody.velocity.normalized.z > -0.115f && rigidbody.velocity.normalized.z < 0.115 && !pushBall)
			{
				StartCoroutine("BallPush");
			}							
		}		

        // Behind the paddle line the ball counts as lost. Setting ballLocked and disabling the
        // collider keeps this block from firing again during the reset.
        if (transform.position.z < -22.5 && !ballLocked)
        {
            ballIsInGame = false;
            ballLocked = true;
            collider.enabled = false;
            smoothCamera.ballLook = false;

            gameController.SetBallCount();

            StartResetBall();
        }
	}
}
