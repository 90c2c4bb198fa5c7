/*
 * Base behaviour for an enemy in the grid. A hit from the ball, or a trigger entry during fire
 * mode, lowers health. At zero or below the enemy pays its gold, may drop a potion, fades out and
 * is deactivated. Each Move call from EnemyController steps it journeyLength toward negative z. An
 * enemy that is alive at z -8 or less becomes a guest: a heart is lost, and it fades to the first
 * free seat out of three, or is removed if all three are taken. Both death and becoming a guest
 * lower EnemyController's count, which drives the check for level completion.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour
{
	protected int health;
	protected int gold;

	protected Renderer enemyRenderer;
	protected Renderer weaponRenderer;
	protected Animator animator;
	
	protected Ball ball;

	protected GameObject guest01;
	protected GameObject guest02;
	protected GameObject guest03;
	protected Guest guest01Script;
	protected Guest guest02Script;
	protected Guest guest03Script;
	
	protected bool isGuest;
	protected GlobalSettings globalSettings;
	protected GameController gameController;
	protected EnemyController enemyController;
	protected Gui3dControllerScript gui3dController;
	protected MissWizard missWizard;
	
	protected bool inGame;
	protected ParticleSystem blast;
	protected ParticleSystem blast2;
	
	protected GameObject greenPotion;
	protected GameObject bluePotion;
	protected GameObject redPotion;

	/// <summary>
	/// With moveSpeed 3, a 4-unit step takes about 1.33 s.
	/// </summary>
	protected float journeyLength = 4f;
	protected float moveDuration = 2f;
	protected float moveSpeed = 3f;
	
	protected float deadFadeDuration = 3f;
	
	void Awake()
	{
		missWizard = GameObject.Find("MissWizard").GetComponent<MissWizard>();
	}
	
	/// <summary>
	/// Health may go negative; for example, health 3 hit by a fire ball with damage 10 drops to -7
	/// and the enemy dies. Dead disables the collider, so no further collision or trigger hit
	/// arrives.
	/// </summary>
	public virtual void SetDamage(int damageValue)
	{			
		health -= damageValue;
		
		if (health <= 0)
		{
			gameController.SetGold(gold);
			
			StartCoroutine(Gift());
			StartCoroutine(Dead());
		}
		else
			StartCoroutine(Hited());
	}
	
	/// <summary>
	/// After 1 s, rolls 1 to 100, since the integer Range excludes its maximum. For a Goblin, 85–94
	/// drops green (10%), 95–99 drops blue (5%), and anything else drops nothing. A Skeleton drops
	/// green on 80–89 and blue on 90–99. A Knight drops blue on 78–92 and red on 93–99. A Golem
	/// drops blue on 70–79 and red on 80–99. The potion is moved under the game controller so it
	/// leaves this enemy's hierarchy, which Dead later deactivates.
	/// </summary>
	protected IEnumerator Gift()
	{
        yield return new WaitForSeconds(1);

        if (gameObject.name == "Goblin(Clone)")
        {
            int random = UnityEngine.Random.Range(1, 101);

            if (random >= 85 && random < 95)
            {
                greenPotion.transform.parent = gameController.transform;
                greenPotion.renderer.enabled = true;
                greenPotion.collider.enabled = true;
            }

            if (random >= 95 && random < 100)
            {
                bluePotion.transform.parent = gameController.transform;
                bluePotion.renderer.enabled = true;
                bluePotion.collider.enabled = true;
            }
        }
        else if (gameObject.name == "Skeleton(Clone)")
        {
            int random = UnityEngine.Random.Range(1, 101);

            if (random >= 80 && random < 90)
            {
                greenPotion.transform.parent = gameController.transform;
                greenPotion.renderer.enabled = true;
                greenPotion.collider.enabled = true;
            }

            if (random >= 90 && random < 100)
            {
                bluePotion.transform.parent = gameController.transform;
                bluePotion.renderer.enabled = true;
                bluePotion.collider.enabled = true;
            }
        }
        else if (gameObject.name == "Knight(Clone)")
        {
            int random = UnityEngine.Random.Range(1, 101);

            if (random >= 78 && random < 93)
            {
                bluePotion.transform.parent = gameController.transform;
                bluePotion.renderer.enabled = true;
                bluePotion.collider.enabled = true;
            }

            if (random >= 93 && random < 100)
            {
                redPotion.transform.parent = gameController.transform;
                redPotion.renderer.enabled = true;
                redPotion.collider.enabled = true;
            }
        }
        else if (gameObject.name == "Golem(Clone)")
        {
            int random = UnityEngine.Random.Range(1, 101);

            if (random >= 70 && random < 80)
            {
                bluePotion.transform.parent = gameController.transform;
                bluePotion.renderer.enabled = true;
                bluePotion.collider.enabled = true;
            }

            if (random >= 80 && random < 100)
            {
                redPotion.transform.parent = gameController.transform;
                redPotion.renderer.enabled = true;
                redPotion.collider.enabled = true;
            }
        }
    }
	
	public void StartMoveBack(Vector3 newPos)
	{
		StartCoroutine(MoveBack(newPos));
	}
	
	/// <summary>
	/// Stops stepping, then fades out over 2 s with _Cutoff = 1 - t/2, which runs from 0 up to 1 as
	/// t falls from 2. It then jumps to newPos and fades back in from 1 to 0.
	/// </summary>
	protected virtual IEnumerator MoveBack(Vector3 newPos)
	{
		StopCoroutine("Move");		
		animator.SetBool("Move", false);

		// FADE OUT
		float t = 2f;
		while(t > 0f)
		{
			enemyRenderer.material.SetFloat("_Cutoff", 1f - (1f / 2f) * t);
			weaponRenderer.material.SetFloat("_Cutoff", 1f - (1f / 2f) * t);
			
			yield return true;
			
			t -= Time.deltaTime;
		}
		
		transform.position = newPos;
	
		// FADE IN
		t = 0;		
		while(t < 2f)
		{
			enemyRenderer.material.SetFloat("_Cutoff", 1f - (1f / 2f) * t);
			weaponRenderer.material.SetFloat("_Cutoff", 1f - (1f / 2f) * t);
			
			yield return true;
			
			t += Time.deltaTime;
		}
		
		yield return true;
	}
	
	/// <summary>
	/// The random start delay of 0 to 0.3 s staggers enemies that got the same step call. z is
	/// lerped by elapsed × 3 / 4, and Lerp clamps at the target, so the loop ends exactly 4 units
	/// forward.
	/// </summary>
	protected IEnumerator Move()
	{
        yield return new WaitForSeconds(Random.Range(0f, 0.3f));
        
        animator.SetBool("Move", true);
		
		float startZ = transform.position.z;		

		float startTime = Time.time;
		float p = startZ;
		
		while(p > startZ - journeyLength)
		{
    		float distCovered = (Time.time - startTime) * moveSpeed;
    		float fracJourney = distCovered / journeyLength;
    		transform.position = Vector3.Lerp(new Vector3(transform.position.x, transform.position.y, startZ),
    										  new Vector3(transform.position.x, transform.position.y, startZ - journeyLength), fracJourney);

			// Check if dead, stop moving		
			if (animator.GetBool("Dead"))
				break;

			yield return true;

			p = transform.position.z;
		}
		
		animator.SetBool("Move", false);
		
		// An enemy still alive at z -8 or less becomes a guest; the isGuest flag makes StartMoving
		// ignore it from then on.
		if (transform.position.z <= -8 && health > 0)
		{
			StopCoroutine("Move");			
			StartCoroutine("BeMyGuest");
			isGuest = true;
		}
		
		yield return true;
	}
	
	/// <summary>
	/// Costs a heart and lowers the enemy count at once, so the level can still complete. The
	/// collider is turned off before the 3 s fade-out, so the ball cannot hit a leaving enemy.
	/// </summary>
	protected virtual IEnumerator BeMyGuest()
	{
		blast.gameObject.SetActive(true);
		blast.Stop();
		blast.Play();
		
		gameController.LostHeart();
		enemyController.SetEnemyCount(enemyController.GetEnemyCount() - 1);
		
		bool seatTaken = false;		
		transform.collider.enabled = false;
		
		animator.SetBool("Party", true);
		
		// FADE OUT
		float t = 3f;
		while(t > 0f)
		{
			enemyRenderer.material.SetFloat("_Cutoff", 1f - (1f / 3f) * t);
			weaponRenderer.material.SetFloat("_Cutoff", 1f - (1f / 3f) * t);
			
			yield return true;
			
			t -= Time.deltaTime;
		}
		
		// Seats are filled in order 1, 2, 3, each with its own facing.
		if (!guest01Script.taken)
		{
			guest01Script.taken = true;
			transform.position = guest01.transform.position;
			transform.rotation = Quaternion.AngleAxis(190, Vector3.up);
			
			seatTaken = true;
		}
		else if (!guest02Script.taken)
		{
			guest02Script.taken = true;
			transform.position = guest02.transform.position;
			transform.rotation = Quaternion.AngleAxis(40, Vector3.up);
			
			seatTaken = true;
		}
		else if (!guest03Script.taken)
		{
			guest03Script.taken = true;
			transform.position = guest03.transform.position;
			transform.rotation = Quaternion.AngleAxis(-30, Vector3.up);
		
			seatTaken = true;
		}
		
		if (seatTaken)
		{
			blast.Stop();
			blast.Play();
			
			// Only the body fades back in at the seat; the weapon stays hidden.
			weaponRenderer.enabled = false;
			
			// FADE IN
			t = 0;
			while(t < 2f)
			{
				enemyRenderer.material.SetFloat("_Cutoff", 1f - (1f / 2f) * t);
				yield return true;
				
				t += Time.deltaTime;
			}
			
			inGame = false; 
		}
		else
		{
			// All three seats are taken, so the enemy is parked far away and deactivated, the same
			// way Dead removes it.
			transform.position = new Vector3(0, 0, -1000);
			gameObject.SetActive(false);
			inGame = false;
		}
		
		yield return true;
	}
	
	protected IEnumerator Hited()
	{
		animator.SetBool("Hited", true);
		yield return new WaitForSeconds(1);
		animator.SetBool("Hited", false);
		
		yield return true;
	}
	
	protected virtual IEnumerator Dead()
	{
		// The count drops at the moment of death, not after the fade, so CheckForLevelComplete can
		// run while the last enemy is still fading. Setting Dead also makes a running Move loop
		// stop.
		enemyController.SetEnemyCount(enemyController.GetEnemyCount() - 1);
		animator.SetBool("Dead", true);
		transform.collider.enabled = false;
		
		yield return new WaitForSeconds(0.75f);
		
		// FADE OUT
		float t = deadFadeDuration;
		while(t > 0f)
		{
			enemyRenderer.material.SetFloat("_Cutoff", 1f - (1f / deadFadeDuration) * t);			
			weaponRenderer.material.SetFloat("_Cutoff", 1f - (1f / deadFadeDuration) * t);
			
			yield return true;
			
			t -= Time.deltaTime;
		}
		
		transform.position = new Vector3(0, 0, -1000);
		gameObject.SetActive(false);
		inGame = false;
		
		yield return true;
	}
	
	protected void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Ball")
		{
			SetDamage(ball.GetBallDamage());
		}
	}
	
	/// <summary>
	/// The trigger path applies while EnemyController has switched colliders to triggers for fire
	/// mode.
	/// </summary>
	protected void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Ball")
		{
			SetDamage(ball.GetBallDamage());
		}
	}
	
	public void StartMoving()
	{
		// Started by name so Move can stop itself with StopCoroutine("Move").
		if (!isGuest)
			StartCoroutine("Move");	
	}
	
	public int GetHealth()
	{
		return health;
	}
}
