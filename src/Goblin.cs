/*
 * Defines one enemy type on top of Enemy, with 1 health and 50 gold. SetDamage chooses between a
 * hit reaction and death. Dead fades the body out, keeps a carried torch in the world 15 seconds
 * longer, then parks and deactivates the object. BeMyGuest costs the player a heart, fades the
 * goblin out and reseats it at the first free guest seat, or removes it when all three are taken.
 */
using UnityEngine;
using System.Collections;

public class Goblin : Enemy {
	
	public AudioClip[] soundlist;
	
	private bool hasTorch;
	private Transform torch;
	private Renderer torchRenderer;
	private ParticleSystem torchFlame;
	
	
	void Awake(){
		
		globalSettings = GameObject.Find("System").GetComponent<GlobalSettings>();
		gameController = GameObject.Find("Game").GetComponent<GameController>();
		enemyController = GameObject.Find("Game").GetComponent<EnemyController>();
		gui3dController = GameObject.Find("GUICamera").GetComponent<Gui3dControllerScript>();
		
		blast = transform.Find("Holy Blast").GetComponent<ParticleSystem>();
		blast.gameObject.SetActive(false);
		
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
		// The animator starts at a random speed between 0.1 and 1, and StartAnimator resets it to
		// 1 after up to 0.25 seconds, so goblins spawned together do not move in step.
		animator.speed = Random.Range(0.1f, 1.0f);
		
		health = 1;
		gold = 50;
		
		transform.parent = GameObject.Find("Enemys").transform;
		
		enemyRenderer = transform.FindChild("mesh").GetComponent<Renderer>(); 
		weaponRenderer = transform.FindChild("BN_RightHand/Sword").GetComponent<Renderer>(); 
		
		// Every goblin finds its torch, but the torch only counts once SetUpTorch sets hasTorch
		// and activates it.
		torch = transform.FindChild("BN_LeftHand/Torch");
		torchFlame = torch.FindChild("Flame").GetComponent<ParticleSystem>();
		torchRenderer = torch.GetComponent<Renderer>(); 
		
		StartCoroutine(StartAnimator());
	}
	
	/// <summary>
	/// With health 1, any damage of 1 or more kills. Random.Range(0, 5) picks clip 0 to 4, so
	/// soundlist needs at least five entries. On death the gold is added through
	/// GameController.SetGold before the gift and death coroutines start.
	/// </summary>
	public override void SetDamage(int damageValue){
		
		
		health -= damageValue;
		
		if(health <= 0){
			
			if(globalSettings.GetSoundOn()){
				audio.PlayOneShot(soundlist[Random.Range(0, 5)], 1);
			}
					
			gameController.SetGold(gold);
			
			StartCoroutine(Gift());
			
			StartCoroutine(Dead());
			
		} else {
			
			if(globalSettings.GetSoundOn()){
				audio.PlayOneShot(soundlist[Random.Range(0, 5)], 1);
			}
			
			StartCoroutine(Hited());
		}
		
	}
	
	public void SetUpTorch(){
		
		hasTorch = true;
		torch.gameObject.SetActive(true);
		
	}
	
	IEnumerator StartAnimator(){
		
		yield return new WaitForSeconds(Random.Range(0f, 0.25f));
		
		animator.speed = 1;
		
	}
	
	protected override IEnumerator Dead(){
		
		// The enemy count drops at once, and the collider is disabled so nothing collides with the
		// goblin while it fades.
		enemyController.SetEnemyCount(enemyController.GetEnemyCount()-1);
		
		animator.SetBool("Dead", true);
		
		transform.collider.enabled = false;
		
		yield return new WaitForSeconds(.75f);
		
		// Cutoff rises from 0 to 1 as t counts down: with deadFadeDuration 2 and t at 1, the
		// cutoff is 1 - 0.5 = 0.5.
		float t = deadFadeDuration;
		
		while(t > 0) {
			
			enemyRenderer.material.SetFloat("_Cutoff", 1.0f-(1/deadFadeDuration*t));
			weaponRenderer.material.SetFloat("_Cutoff", 1.0f-(1/deadFadeDuration*t));
			
			yield return true;
			
			t -= (Time.deltaTime);
		}
		
		
		// A carried torch stays 15 seconds longer, then loses its collider and flame and fades the
		// same way.
		if(hasTorch){
			
			yield return new WaitForSeconds(15f);
			
			torch.collider.enabled = false;
			
			torchFlame.Stop();
			
			float z = deadFadeDuration;
			
			while(z > 0) {
			
				torchRenderer.material.SetFloat("_Cutoff", 1.0f-(1/deadFadeDuration*z));
				
				yield return true;
				
				z -= (Time.deltaTime);
				
			}
			
		}
		
		// The object is parked far off, and its cutoff values and Dead flag are reset before
		// deactivation, so it shows fully and animates normally if activated again.
		transform.position = new Vector3(0, 0, -1000);
		
		enemyRenderer.material.SetFloat("_Cutoff", 0.0f);
		weaponRenderer.material.SetFloat("_Cutoff", 0.0f);
		
		if(hasTorch){
			
			torchRenderer.material.SetFloat("_Cutoff", 0.0f);
			
		}
		
		animator.SetBool("Dead", false);
		
		transform.gameObject.SetActive(false);
		
		yield return true;
	}
	
	protected override IEnumerator BeMyGuest(){
		
		blast.gameObject.SetActive(true);
		blast.Stop();
		blast.Play();
		
		gameController.LostHeart();
		
		enemyController.SetEnemyCount(enemyController.GetEnemyCount()-1);
		
		bool seatTaken = false;
		
		transform.collider.enabled = false;
		
		animator.SetBool("Party", true);
		
		if(hasTorch){
			torchFlame.Stop();
		}
		
		// Over 3 seconds the cutoff rises to 1. Seats are then tried in the order Guest01,
		// Guest02, Guest03, each with its own fixed facing.
		float t = 3.0f;
		
		while(t > 0) {
			
			enemyRenderer.material.SetFloat("_Cutoff", 1.0f-(1f/3.0f*t));
			weaponRenderer.material.SetFloat("_Cutoff", 1.0f-(1f/3.0f*t));
			if(hasTorch){
				torchRenderer.material.SetFloat("_Cutoff", 1.0f-(1f/3.0f*t));
			}
			
			yield return true;
			
			t -= (Time.deltaTime);
		}
		
		
		if(guest01Script.taken == false){
			guest01Script.taken = true;
			transform.position = guest01.transform.position;
			transform.rotation = Quaternion.AngleAxis(190, Vector3.up);
			seatTaken = true;
		} else if (guest02Script.taken == false){
			guest02Script.taken = true;
			transform.position = guest02.transform.position;
			transform.rotation = Quaternion.AngleAxis(40, Vector3.up);
			seatTaken = true;
		} else if (guest03Script.taken == false){
			guest03Script.taken = true;
			transform.position = guest03.transform.position;
			transform.rotation = Quaternion.AngleAxis(-30, Vector3.up);
			seatTaken = true;
		}
		if(seatTaken){
			
			blast.Stop();
			blast.Play();
			
			weaponRenderer.enabled = false;
			
			// Here the fade runs backward: cutoff falls from 1 to 0 over 2 seconds (0.5 at z = 1),
			// showing the seated goblin again without its weapon.
			float z = 0.0f;
			
			while(z < 2) {
			
				enemyRenderer.material.SetFloat("_Cutoff", 1.0f-(1f/2.0f*z));
				yield return true;
				
				z += (Time.deltaTime);
				
			}
			
			inGame = false;
			
		} else {

			// With all three seats taken, the goblin is parked and deactivated instead.
			transform.position = new Vector3(0, 0, -1000);
			transform.gameObject.SetActive(false);
		
			inGame = false;
		}
		
		yield return true;
		
	}
}
