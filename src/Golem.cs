/*
 * Runs one golem enemy through taking hits, dying, reaching the guests and being moved to a new
 * spot. Awake caches scene objects, child particle systems and renderers, and sets 5 health and a
 * 400 gold reward. SetDamage subtracts damage and either starts Hited or pays the gold and starts
 * Dead. Dead and BeMyGuest each lower the enemy count and disable the collider, then space their
 * effects with waits.
 */
using UnityEngine;
using System.Collections;

public class Golem : Enemy {

	/// <summary>
	/// Indices 0 to 2 are played on hits, 3 and 4 on death and 5 with the blast, so at least six
	/// clips are needed.
	/// </summary>
	public AudioClip[] soundlist;

	void Awake () {
		globalSettings = GameObject.Find("System").GetComponent<GlobalSettings>();
		gameController = GameObject.Find("Game").GetComponent<GameController>();
		enemyController = GameObject.Find("Game").GetComponent<EnemyController>();
		gui3dController = GameObject.Find("GUICamera").GetComponent<Gui3dControllerScript>();
		
		blast = transform.Find("Holy Blast").GetComponent<ParticleSystem>();
		blast.gameObject.SetActive(false);
		
		blast2 = transform.Find("Holy Blast 2").GetComponent<ParticleSystem>();
		blast2.gameObject.SetActive(false);
		
		greenPotion = transform.Find("GreenPotion").gameObject;
		bluePotion = transform.Find("BluePotion").gameObject;
		redPotion = transform.Find("RedPotion").gameObject;
		
		guest01 = GameObject.Find("Guest01");
		guest02 = GameObject.Find("Guest02");
		guest03 = GameObject.Find("Guest03");
			
		guest01Script = guest01.GetComponent<Guest>();
		guest02Script = guest02.GetComponent<Guest>();
		guest03Script = guest03.GetComponent<Guest>();
		
		ball = GameObject.Find("Ball").GetComponent<Ball>();
	
		animator = transform.GetComponent<Animator>();
		// The random slow speed, reset to 1 by StartAnimator after up to 0.25 s, offsets each
		// golem's animation phase.
		animator.speed = Random.Range(0.1f, 1.0f);
		
		health = 5;
		gold = 400;
		
		transform.parent = GameObject.Find("Enemys").transform;
		
		enemyRenderer = transform.FindChild("Ice Golem").GetComponent<Renderer>();
		weaponRenderer = transform.FindChild("Bip001 R Hand/Sword").GetComponent<Renderer>();
	
		StartCoroutine(StartAnimator());
	}
	
	public override void SetDamage(int damageValue) {
		health -= damageValue;
		
		if(health <= 0) {
			// Integer Random.Range excludes its maximum, so this picks index 3 or 4, and the hit
			// branch below picks 0, 1 or 2.
			if(globalSettings.GetSoundOn() == true) { audio.PlayOneShot(soundlist[Random.Range(3, 5)], 1f); }
			gameController.SetGold(gold);
			StartCoroutine(Gift());
			StartCoroutine(Dead());
		} else {
			if(globalSettings.GetSoundOn() == true) { audio.PlayOneShot(soundlist[Random.Range(0, 3)], 1f); }
			StartCoroutine(Hited());
		}
	}
	
	IEnumerator StartAnimator() {
		yield return new WaitForSeconds(Random.Range(0.0f, 0.25f));
		animator.speed = 1.0f;
	}
	
	protected override IEnumerator Dead() {
		enemyController.SetEnemyCount(enemyController.GetEnemyCount() - 1);
		
		animator.SetBool("Dead", true);
		// The collider goes off at once and stays off through the roughly 3.65 s sequence (0.75 +
		// 1.5 + 1.4 s).
		transform.collider.enabled = false;
		
		yield return new WaitForSeconds(0.75f);
		blast2.gameObject.SetActive(true);
		blast2.Stop();
		blast2.Play();
		if(globalSettings.GetSoundOn() == true) { audio.PlayOneShot(soundlist[5]); }
		
		yield return new WaitForSeconds(1.5f);
		enemyRenderer.enabled = false;
		weaponRenderer.enabled = false;
		blast2.Stop();
		
		yield return new WaitForSeconds(1.4f);
		transform.position = new Vector3(0.0f,0.0f,-1000f);
		// Clearing Dead before deactivating keeps the animator out of the death state if the
		// object is reused.
		animator.SetBool("Dead", false);
		transform.gameObject.SetActive(false);
		yield return true;
	}
	
	protected override IEnumerator BeMyGuest() {
		blast.gameObject.SetActive(true);
		blast.Stop();
		blast.Play();
		blast2.gameObject.SetActive(true);
		blast2.Stop();
		blast2.Play();
		
		gameController.LostHeart();
		enemyController.SetEnemyCount(enemyController.GetEnemyCount() - 1);
		bool seatTaken = false;
		transform.collider.enabled = false;
		animator.SetBool("Party", true);
				
		yield return new WaitForSeconds(1.5f);
		enemyRenderer.enabled = false;
		weaponRenderer.enabled = false;
		blast2.Stop();
		
		yield return new WaitForSeconds(1.4f);		
		// Seats are tried in order 01, 02, 03, and the first untaken one is claimed with its own
		// facing angle. If all are taken, the golem is parked and deactivated.
		if(guest01Script.taken == false) {
			guest01Script.taken = true;
			transform.position = guest01.transform.position;
			transform.rotation = Quaternion.AngleAxis(190.0f, Vector3.up);
			seatTaken = true;
		}else if(guest02Script.taken == false) {
			guest02Script.taken = true;
			transform.position = guest02.transform.position;
			transform.rotation = Quaternion.AngleAxis(40.0f, Vector3.up);
			seatTaken = true;
		}
		else if(guest03Script.taken == false) {
			guest03Script.taken = true;
			transform.position = guest03.transform.position;
			transform.rotation = Quaternion.AngleAxis(-30.0f, Vector3.up);
			seatTaken = true;
		}
		
		if(seatTaken == true) {
			blast.Stop();
			blast.Play();
			blast2.Play();
			
			// The weapon stays hidden while the body reappears half a second later.
			weaponRenderer.enabled = false;
			yield return new WaitForSeconds(0.5f);
			enemyRenderer.enabled = true;
			inGame = false;
		} else {
			transform.position = new Vector3(0.0f,0.0f,-1000f);
			transform.gameObject.SetActive(false);
			inGame = false;
		}
		yield return true;
	}
	
	protected override IEnumerator MoveBack(Vector3 newPos) {
		StopCoroutine("Move");
		animator.SetBool("Move", false);
		blast2.gameObject.SetActive(true);
		blast2.Stop();
		blast2.Play();
		if(globalSettings.GetSoundOn() == true) { audio.PlayOneShot(soundlist[5]); }

		for(float t = 2.0f; t > 0.0f; t -= Time.deltaTime) {
			// t counts down from 2, so _Cutoff rises from 0 (t=2) through 0.5 (t=1) toward 1. This
			// fades the golem out over about two seconds before it moves.
			enemyRenderer.material.SetFloat("_Cutoff", 1.0f - ( 0.5f * t ) );
			weaponRenderer.material.SetFloat("_Cutoff", 1.0f - ( 0.5f * t ) );
			yield return true;
		}
		transform.position = newPos;

		blast2.Stop();
		blast2.Play();
		if(globalSettings.GetSoundOn() == true) { audio.PlayOneShot(soundlist[5]); }
		
		// Counting t back up drops _Cutoff from 1 toward 0, fading the golem in at newPos.
		for(float t = 0.0f; t < 2.0f; t += Time.deltaTime) {
			enemyRenderer.material.SetFloat("_Cutoff", 1.0f - ( 0.5f * t ) );
			weaponRenderer.material.SetFloat("_Cutoff", 1.0f - ( 0.5f * t ) );
			yield return true;
		}
		
		blast2.Stop();
		yield return true;
	}
}
