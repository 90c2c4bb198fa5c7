/*
 * Sets up a Knight enemy and handles the damage it takes. Awake fills the inherited Enemy fields
 * from scene objects and child parts, sets health to 4 and gold to 200, and parents the knight
 * under Enemys. SetDamage either plays a hit reaction or, at zero health or below, awards gold and
 * starts the gift and death coroutines.
 */
using UnityEngine;
using System.Collections;

public class Knight : Enemy
{
	public AudioClip[] soundlist;

	void Awake()
	{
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

// start time random
        animator.speed = Random.Range(0.1f, 1.0f);

		health = 4;
		gold = 200;
		
		transform.parent = GameObject.Find("Enemys").transform;
		
		enemyRenderer = transform.FindChild("Body_Low").GetComponent<Renderer>();
		weaponRenderer = transform.FindChild("Bip001 R Hand/Sword").GetComponent<Renderer>();
		
		StartCoroutine(StartAnimator());
	}
	
	public override void SetDamage(int damageValue)
	{
		health -= damageValue;

		if(health <= 0)
		{
			// The integer Random.Range leaves out its upper bound, so a death sound is index 3 or
			// 4, and soundlist needs at least five clips.
			if(globalSettings.GetSoundOn())	audio.PlayOneShot(soundlist[Random.Range(3, 5)]);
			
			// Gold is added before Gift and Dead start, and those two coroutines then run side by
			// side.
			gameController.SetGold(gold);

			StartCoroutine(Gift());		
			StartCoroutine(Dead());
		}
		else
		{
			// Hit sounds come from indices 0 to 2.
			if(globalSettings.GetSoundOn())	audio.PlayOneShot(soundlist[Random.Range(0, 3)]);
			
			StartCoroutine(Hited());
		}
	}
	
	IEnumerator StartAnimator()
	{
		yield return new WaitForSeconds(Random.Range(0.0f, 0.25f));

		animator.speed = 1;
	}
}
