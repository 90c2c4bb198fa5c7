/*
 * Defines a skeleton enemy on top of Enemy. Awake wires up scene objects, sets 3 health and 100
 * gold, hides its blast effect and parents itself under Enemys. SetDamage subtracts health, then
 * either plays a hit sound and starts Hited, or passes its gold to GameController.SetGold and
 * starts Gift and Dead. The three coroutines share one _Cutoff fade on the body's two materials
 * and the sword. MoveBack fades out, teleports and fades back in. Dead fades out and parks the
 * object inactive at z = −1000. BeMyGuest costs a heart, fades out, and either seats the skeleton
 * at the first free guest seat or removes it.
 */
using UnityEngine;
using System.Collections;

public class Skeleton : Enemy {
    public AudioClip[] soundlist;

    void Awake () {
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
        // The random slow start speed is restored to 1 by StartAnimator after 0 to 0.25 s, so the
        // skeletons' animations start out of step.
        animator.speed = Random.Range (0.1f, 1.0f);

        health = 3;
        gold = 100;
        // As a child of Enemys it can enter MissWizard's target list, which is built from that
        // object's children.
        transform.parent = GameObject.Find("Enemys").transform;

        enemyRenderer = transform.FindChild("skeleton").GetComponent<Renderer>();
        weaponRenderer = transform.FindChild("R_Hand/Sword").GetComponent<Renderer>();

        StartCoroutine(StartAnimator());
    }


    /// <summary>
    /// From full health, 3 − 10 = −7, so one of red's fire hits is fatal. Death clips are 3 or 4
    /// and hit clips 0 to 2, so soundlist needs five clips.
    /// </summary>
    public override void SetDamage (int damageValue) {
        health -= damageValue;
        if (health <= 0) {
            if (globalSettings.GetSoundOn()) {
                audio.PlayOneShot(soundlist[Random.Range(3, 5)], 1.0f);
            }
            gameController.SetGold(gold);
            StartCoroutine(Gift());
            StartCoroutine(Dead());
        }
        else {
            if (globalSettings.GetSoundOn()) {
                audio.PlayOneShot(soundlist[Random.Range (0, 3)], 1.0f);
            }
            StartCoroutine(Hited());
        }
    }

    IEnumerator StartAnimator () {
        yield return new WaitForSeconds(Random.Range(0.0f, 0.25f));
        animator.speed = 1.0f;
    }
         

    protected override IEnumerator MoveBack (Vector3 newPos) {
        // StopCoroutine with a string only stops a coroutine that was started by that name.
        StopCoroutine ("Move");
        animator.SetBool("Move", false);


        // With t falling from 2 to 0, 1 − 0.5t takes _Cutoff from 0 to 1 over 2 s; the loop after
        // the jump runs it back to 0. materials[1] requires the body renderer to carry at least
        // two materials.
        float t = 2.0f;
        while (t > 0) {
            enemyRenderer.material.SetFloat("_Cutoff", 1.0f - 0.5f * t);
            enemyRenderer.materials[1].SetFloat("_Cutoff", 1.0f - 0.5f * t);
            weaponRenderer.material.SetFloat("_Cutoff", 1.0f - 0.5f * t);
            yield return true;
            t -= Time.deltaTime;
        }

        transform.position = newPos;

        t = 0;
        while (t < 2) {
            enemyRenderer.material.SetFloat("_Cutoff", 1.0f - 0.5f * t);
            enemyRenderer.materials[1].SetFloat("_Cutoff", 1.0f - 0.5f * t);
            weaponRenderer.material.SetFloat("_Cutoff", 1.0f - 0.5f * t);
            yield return true;
            t += Time.deltaTime;
        }
        yield return true;
    }


    protected override IEnumerator Dead () {
        // The enemy count drops before the fade starts, and with the collider off nothing collides
        // with the dying skeleton.
        enemyController.SetEnemyCount(enemyController.GetEnemyCount() - 1);
        animator.SetBool("Dead", true);
        transform.collider.enabled = false;
        yield return new WaitForSeconds(0.75f);

        float t = deadFadeDuration;
        while (t > 0) {
            enemyRenderer.material.SetFloat("_Cutoff", 1.0f - (1f / deadFadeDuration) * t);
            enemyRenderer.materials[1].SetFloat("_Cutoff", 1.0f - (1f / deadFadeDuration) * t);
            weaponRenderer.material.SetFloat("_Cutoff", 1.0f - (1f / deadFadeDuration) * t);
            yield return true;
            t -= Time.deltaTime;
        }

        // Once parked far off and inactive, MissWizard drops it at its next prune.
        transform.position = new Vector3 (0, 0, -1000f);
        transform.gameObject.SetActive(false);
        inGame = false;
        yield return true;
    }

    protected override IEnumerator BeMyGuest () {
        blast.gameObject.SetActive(true);
        blast.Stop();
        blast.Play();
        gameController.LostHeart();
        // Becoming a guest costs a heart and lowers the enemy count, just as a kill does.
        enemyController.SetEnemyCount(enemyController.GetEnemyCount() - 1);
        bool seatTaken = false;
        transform.collider.enabled = false;
        animator.SetBool ("Party", true);
        float t = 3.0f;
        while (t > 0) {
            // The cutoff goes from 0 to 1 over the 3-second fade.
            enemyRenderer.material.SetFloat("_Cutoff", 1.0f - (1f / 3f) * t);
            enemyRenderer.materials[1].SetFloat("_Cutoff", 1.0f - (1f / 3f) * t);
            weaponRenderer.material.SetFloat("_Cutoff", 1.0f - (1f / 3f) * t);
            yield return true;
            t -= Time.deltaTime;
        }
        // Seats fill in the order 01, 02, 03 through each Guest's taken flag, and each seat gives
        // its own facing about the Y axis.
        if (!guest01Script.taken) {
            guest01Script.taken = true;
            transform.position = guest01.transform.position;
            transform.rotation = Quaternion.AngleAxis(190, Vector3.up);
            seatTaken = true;
        }
        else if (!guest02Script.taken) {
            guest02Script.taken = true;
            transform.position = guest02.transform.position;
            transform.rotation = Quaternion.AngleAxis(40, Vector3.up);
            seatTaken = true;
        }
        else if (!guest03Script.taken) {
            guest03Script.taken = true;
            transform.position = guest03.transform.position;
            transform.rotation = Quaternion.AngleAxis(-30, Vector3.up);
            seatTaken = true;
        }

        // A seated skeleton fades back in over 2 s without its sword and stays active at the seat;
        // with all seats taken it is removed the way Dead removes one.
        if (seatTaken) {
            blast.Stop();
            blast.Play();
            weaponRenderer.enabled = false;
            t = 0;
            while (t < 2) {
                enemyRenderer.material.SetFloat("_Cutoff", 1.0f - 0.5f * t);
                enemyRenderer.materials[1].SetFloat("_Cutoff", 1.0f - 0.5f * t);
                yield return true;
                t += Time.deltaTime;
            }
            inGame = false;

        } else {
            transform.position = new Vector3 (0, 0, -1000f);
            transform.gameObject.SetActive(false);
            inGame = false;
        }
        yield return true;
    }
}
