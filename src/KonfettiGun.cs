/*
 * Fires two confetti systems and an explosion together, forever, at random gaps of 15 to 40
 * seconds, with an optional random sound. Awake clears playOnAwake and stops all three, so nothing
 * plays before the first gap ends.
 */
using UnityEngine;
using System.Collections;

public class KonfettiGun : MonoBehaviour
{
	GlobalSettings globalSettings;
	public AudioClip[] soundlist;
	
	ParticleSystem konfetti1;
	ParticleSystem konfetti2;
	ParticleSystem explosion;
	
	void Awake()
	{
		globalSettings = GameObject.Find("System").GetComponent<GlobalSettings>();

		konfetti1 = transform.Find("KonfettiShot1").GetComponent<ParticleSystem>();
		konfetti2 = transform.Find("KonfettiShot2").GetComponent<ParticleSystem>();
		explosion = transform.Find("ExplosionGun").GetComponent<ParticleSystem>();
		
		konfetti1.playOnAwake = false;
		konfetti2.playOnAwake = false;
		explosion.playOnAwake = false;

		konfetti1.Stop();
		konfetti2.Stop();
		explosion.Stop();
	}
	
	void Start () 
	{
		konfetti1.Stop();
		konfetti2.Stop();
		explosion.Stop();

		StartCoroutine(Fire());
	}
	
	IEnumerator Fire()
	{
		while(true)
		{
			yield return new WaitForSeconds(Random.Range(15f, 40f));

			// Stopping before Play restarts each system from the start, even if the last burst is
			// still playing.
			konfetti1.Stop();
			konfetti2.Stop();
			explosion.Stop();

			konfetti1.Play();
			konfetti2.Play();
			explosion.Play();
			
			// The integer Random.Range leaves out 2, so soundlist needs at least two clips.
			if(globalSettings.GetSoundOn())	audio.PlayOneShot(soundlist[Random.Range(0, 2)]);
		}
	}
}
