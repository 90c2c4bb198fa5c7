/*
 * Turns a hidden object into a potion pickup. Awake sets up a one-shot particle burst tinted by
 * the object's name and hides the renderer and collider. When the object named Ball enters the
 * trigger, the matching count in GlobalSettings rises by one, GameController is told, and the
 * burst and sound play. The object deactivates a second later.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class Potion : MonoBehaviour {
    public AudioClip pickUpSound;
    private GlobalSettings globalSettings;
    private GameController gameController;

    private ParticleSystem potionEfx;

	void Awake () {
        globalSettings = GameObject.Find("System").GetComponent<GlobalSettings>();
   	    gameController = GameObject.Find("Game").GetComponent<GameController>();

        potionEfx = transform.GetComponent<ParticleSystem>();
        potionEfx.startSize = 3.0f;
        potionEfx.loop = false;
        potionEfx.Stop();
        // These match the tints MissWizard uses for the green, blue and red spells; any other name
        // keeps the system's own colour.
        if (transform.name == "GreenPotion") {
            potionEfx.startColor = new Color (0.25f, 1.0f, 0.25f);
        } else if (transform.name == "BluePotion") {
            potionEfx.startColor = new Color (0.25f, 0.25f, 1.0f);
        } else if (transform.name == "RedPotion") {
            potionEfx.startColor = new Color (1.0f, 0.25f, 0.25f);
        }
        potionEfx.playOnAwake = false;
        
        // The trigger cannot fire until the collider is enabled again.
        transform.renderer.enabled = false;
        transform.collider.enabled = false;

	}

    void OnTriggerEnter (Collider other) {
        if (other.gameObject.name == "Ball") {
            // The collider goes off first, so the same potion cannot be counted twice during the
            // second it stays active.
            transform.collider.enabled = false;
            transform.renderer.enabled = false;

            if (transform.name == "GreenPotion") {
                globalSettings.SetGreenPotion(globalSettings.GetGreenPotion() + 1);
                gameController.SetGreenPotion();
            } 
            else if (transform.name == "BluePotion") {
                globalSettings.SetBluePotion(globalSettings.GetBluePotion() + 1);
                gameController.SetBluePotion();
            }
            else if (transform.name == "RedPotion") {
                globalSettings.SetRedPotion(globalSettings.GetRedPotion() + 1);
                gameController.SetRedPotion();
            }
            potionEfx.Play();
            if (globalSettings.GetSoundOn()) {
                audio.PlayOneShot(pickUpSound);
            }
            StartCoroutine(RemovePotion());
        }
    }

    IEnumerator RemovePotion () {
        // The wait lets the burst and sound play before the object is deactivated.
        yield return new WaitForSeconds(1.0f);
        transform.gameObject.SetActive(false);
    }
}
