/*
 * Casts the wizard's three potion spells. Each Start method marks the wizard busy, pulses the
 * Spell animator bool, plays a cast sound and runs a coroutine that times particle effects and
 * finally sets ready back to true. Green asks the Ball to run its reset magic. Blue pushes up to
 * three enemies one 4-unit row further along +z under cyclone effects. Red drops fire on up to
 * three enemies for 10 damage each. Start caches the effects and scene objects by name and builds
 * the enemy list that blue and red share; each of those casts first prunes inactive or dead
 * entries, and red also drops the enemies it hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class MissWizard : MonoBehaviour {
    /// <summary>
    /// Used by position: 0 plays when a cast begins and 1 when the spell burst fires. Each of red's
    /// three fire sounds picks 2 or 3 at random, because int Random.Range excludes its upper bound,
    /// so red needs at least four clips.
    /// </summary>
    public AudioClip[] soundlist;

    private GlobalSettings globalSettings;

    private Animator anim;

    /// <summary>
    /// False from a Start call until its coroutine ends; none of the Start methods check it
    /// themselves, and GetReady is how other code reads it.
    /// </summary>
    private bool ready = true;

    private GameObject teleporter;
    private ParticleSystem teleporterSys;

    private GameObject cyclone1, cyclone2, cyclone3;
    private ParticleSystem cyclone1Sys, cyclone2Sys, cyclone3Sys;
    private ParticleSystem fogSys;

    private GameObject fire1, fire2, fire3;
    private ParticleSystem fire1Sys, fire2Sys, fire3Sys;
    private ParticleSystem waveSys;

    private ParticleSystem spellSys;

    private GameObject enemys;
    /// <summary>
    /// Filled only in Start; afterwards it only shrinks, through RemoveEnemy, pruning and red's
    /// hits.
    /// </summary>
    private List<Enemy> allEnemys;
    private List<int> enemysToRemove;

    private Ball ball;

    void Start () {
        globalSettings = GameObject.Find("System").GetComponent<GlobalSettings>();

        anim = transform.GetComponent<Animator>();

        fire1 = GameObject.Find("Fire1");
        fire2 = GameObject.Find("Fire2");
        fire3 = GameObject.Find("Fire3");

        fire1Sys = fire1.GetComponent<ParticleSystem>();
        fire2Sys = fire2.GetComponent<ParticleSystem>();
        fire3Sys = fire3.GetComponent<ParticleSystem>();

        waveSys = GameObject.Find("Fire Wave").GetComponent<ParticleSystem>();

        cyclone1 = GameObject.Find("Cyclone1");
        cyclone2 = GameObject.Find("Cyclone2");
        cyclone3 = GameObject.Find("Cyclone3");

        cyclone1Sys = cyclone1.GetComponent<ParticleSystem>();
        cyclone2Sys = cyclone2.GetComponent<ParticleSystem>();
        cyclone3Sys = cyclone3.GetComponent<ParticleSystem>();

        fogSys = GameObject.Find("Fog Flow").GetComponent<ParticleSystem>();

        spellSys = transform.Find("Spell").GetComponent<ParticleSystem>();

        enemys = GameObject.Find("Enemys");
        allEnemys = new List<Enemy> ();
        // GetComponentsInChildren without an argument skips inactive objects, so enemies disabled
        // at this point never enter the list.
        foreach (Enemy enemy in enemys.GetComponentsInChildren<Enemy>()) {
            allEnemys.Add(enemy);
        }

        enemysToRemove = new List<int> ();

        ball = GameObject.Find("Ball").GetComponent<Ball>();
    }

    public void RemoveEnemy (Enemy enemy) {
        allEnemys.Remove(enemy);
    }

    public bool GetReady () {
        return ready;
    }

    public void StartGreenPotionMagic () {
        ready = false;

        // Cleared again 0.05 s later inside the coroutine, so Spell acts as a short pulse, as it
        // does for blue and red.
        anim.SetBool("Spell", true);
        StartCoroutine(GreenPotionMagic());

        if (globalSettings.GetSoundOn()) {
            audio.PlayOneShot(soundlist[0]);
        }
    }
        
    /// <summary>
    /// Takes about 1.55 s in all: 0.05 + 0.3 s to the green burst, 0.2 s more to the ball reset,
    /// then 1.0 s of cooldown.
    /// </summary>
    IEnumerator GreenPotionMagic () {
        yield return new WaitForSeconds(0.05f);
        anim.SetBool("Spell", false);

        yield return new WaitForSeconds(0.3f);
        spellSys.startColor = new Color (0.25f, 1.0f, 0.25f);
        spellSys.Play();

        if (globalSettings.GetSoundOn()) {
            audio.PlayOneShot(soundlist[1]);
        }

        yield return new WaitForSeconds(0.2f);
        ball.StartResetBallMagic();

        yield return new WaitForSeconds(1.0f);
        ready = true;

        yield return true;
    }

    public void StartBluePotionMagic () {

        ready = false;

        anim.SetBool("Spell", true);

        StartCoroutine(BluePotionMagic());

        if (globalSettings.GetSoundOn()) {
            audio.PlayOneShot(soundlist[0]);
        }

    }

    /// <summary>
    /// Takes 0.35 s to the blue burst and 0.2 s to the fog; pruning and the row pushes then happen
    /// in one frame, followed by 3 s of cyclone drift and 1 s of cooldown.
    /// </summary>
    IEnumerator BluePotionMagic () {
        yield return new WaitForSeconds(0.05f);
        anim.SetBool("Spell", false);

        yield return new WaitForSeconds(0.3f);
        spellSys.startColor = new Color (0.25f, 0.25f, 1.0f);
        spellSys.Play();

        if (globalSettings.GetSoundOn()) {
            audio.PlayOneShot(soundlist[1]);
        }

        yield return new WaitForSeconds(0.2f);
        fogSys.Play();

        // Collects ascending indices of entries that are inactive, or active with health at or
        // below zero; the two tests exclude each other, so no index is added twice.
        for (int i = 0; i < allEnemys.Count; i++) {
            if (!allEnemys[i].gameObject.activeSelf) {
                enemysToRemove.Add(i);
            }
            if (allEnemys[i].gameObject.activeSelf && allEnemys[i].GetHealth () <= 0) {
                enemysToRemove.Add(i);
            }
        }

        // Each earlier removal shifts later entries down by one, hence the minus i: indices 1 and
        // 4 become RemoveAt(1) then RemoveAt(3).
        for (int i = 0; i < enemysToRemove.Count; i++) {
            allEnemys.RemoveAt(enemysToRemove[i] - i);
        }
        enemysToRemove.Clear();

        int moved = 0;

        // Walks from the end of the list, so entries near its end are pushed first.
        for (int i = allEnemys.Count - 1; i >= 0; i--) {
            RaycastHit hit;
            // Casts from one unit above the enemy along +z. A hit more than 4 units away means the
            // row behind is clear. z < 28 leaves enemies in the last row (7 × 4) alone, and an
            // enemy whose ray hits nothing is not moved.
            if (Physics.Raycast(new Vector3(allEnemys[i].transform.position.x, allEnemys[i].transform.position.y + 1.0f, allEnemys[i].transform.position.z), Vector3.forward, out hit)) {
                if (allEnemys[i].transform.position.z < 28 && hit.distance > 4.0f && moved < 3) {

                    // Moves the enemy to the next 4-unit row behind it. For example, z = 13 goes
                    // to 16 and z = 25 goes to 28. Enemies at z < -4 match no branch, are not
                    // counted and take no cyclone.
                    if (allEnemys[i].transform.position.z >= 6f * 4) {
                        allEnemys[i].StartMoveBack(new Vector3 (allEnemys[i].transform.position.x, allEnemys[i].transform.position.y, 7f * 4));
                        moved++;
                    } else if (allEnemys[i].transform.position.z >= 5f * 4) {
                        allEnemys[i].StartMoveBack(new Vector3 (allEnemys[i].transform.position.x, allEnemys[i].transform.position.y, 6f * 4));
                        moved++;
                    } else if (allEnemys[i].transform.position.z >= 4f * 4) {
                        allEnemys[i].StartMoveBack(new Vector3 (allEnemys[i].transform.position.x, allEnemys[i].transform.position.y, 5f * 4));
                        moved++;
                    } else if (allEnemys[i].transform.position.z >= 3f * 4) {
                        allEnemys[i].StartMoveBack(new Vector3 (allEnemys[i].transform.position.x, allEnemys[i].transform.position.y, 4f * 4));
                        moved++;
                    } else if (allEnemys[i].transform.position.z >= 2f * 4) {
                        allEnemys[i].StartMoveBack(new Vector3 (allEnemys[i].transform.position.x, allEnemys[i].transform.position.y, 3f * 4));
                        moved++;
                    } else if (allEnemys[i].transform.position.z >= 1f * 4) {
                        allEnemys[i].StartMoveBack(new Vector3 (allEnemys[i].transform.position.x, allEnemys[i].transform.position.y, 2f * 4));
                        moved++;
                    } else if (allEnemys[i].transform.position.z >= 0f) {
                        allEnemys[i].StartMoveBack(new Vector3 (allEnemys[i].transform.position.x, allEnemys[i].transform.position.y, 1f * 4));
                        moved++;
                    } else if (allEnemys[i].transform.position.z >= -1f * 4) {
                        allEnemys[i].StartMoveBack(new Vector3 (allEnemys[i].transform.position.x, allEnemys[i].transform.position.y, 0f));
                        moved++;
                    } else {
                        continue;
                    }

                    // The push count picks which cyclone goes to this enemy, placed where its
                    // position reads right after StartMoveBack is called.
                    if (moved == 1) {
                        cyclone1.transform.position = new Vector3 (allEnemys[i].transform.position.x, allEnemys[i].transform.position.y, allEnemys[i].transform.position.z);
                        cyclone1Sys.Play();
                    } else if (moved == 2) {
                        cyclone2.transform.position = new Vector3 (allEnemys[i].transform.position.x, allEnemys[i].transform.position.y, allEnemys[i].transform.position.z);
                        cyclone2Sys.Play();
                    } else if (moved == 3) {
                        cyclone3.transform.position = new Vector3 (allEnemys[i].transform.position.x, allEnemys[i].transform.position.y, allEnemys[i].transform.position.z);
                        cyclone3Sys.Play();
                    }

                }
            }
            // Checked after every visited enemy, so the walk ends on the third push.
            if (moved >= 3) {
                break;
            }
        }

        // Moves each cyclone one unit per second along its local forward axis for about 3 s,
        // including any cyclone not placed this cast.
        float t = 0;
        while (t < 3.0f) {
            cyclone1.transform.Translate(Vector3.forward * Time.deltaTime);
            cyclone2.transform.Translate(Vector3.forward * Time.deltaTime);
            cyclone3.transform.Translate(Vector3.forward * Time.deltaTime);
            yield return true;
            t += Time.deltaTime;
        }
        spellSys.Stop();
        cyclone1Sys.Stop();
        cyclone2Sys.Stop();
        cyclone3Sys.Stop();
        fogSys.Stop();
        yield return new WaitForSeconds(1.0f);
        ready = true;
        yield return true;
    }

    public void StartRedPotionMagic () {
        ready = false;

        anim.SetBool("Spell", true);

        StartCoroutine(RedPotionMagic());

        if (globalSettings.GetSoundOn()) {
            audio.PlayOneShot(soundlist[0]);
        }
    }

    /// <summary>
    /// Takes 0.35 s to the red burst and first fire sound, with two more sounds 0.1 s apart. The
    /// wave, pruning and hits then happen in one frame, followed by 3 s of effects and 1 s of
    /// cooldown.
    /// </summary>
    IEnumerator RedPotionMagic () {
        yield return new WaitForSeconds(0.05f);
        anim.SetBool("Spell", false);

        yield return new WaitForSeconds(0.3f);
        spellSys.startColor = new Color (1.0f, 0.25f, 0.25f);
        spellSys.Play();

        if (globalSettings.GetSoundOn()) {
            audio.PlayOneShot(soundlist[1]);
        }

        if (globalSettings.GetSoundOn()) {
            audio.PlayOneShot(soundlist[Random.Range(2, 4)]);
        }
        yield return new WaitForSeconds(0.1f);
        if (globalSettings.GetSoundOn()) {
            audio.PlayOneShot(soundlist[Random.Range(2, 4)]);
        }
        yield return new WaitForSeconds(0.1f);
        if (globalSettings.GetSoundOn()) {
            audio.PlayOneShot(soundlist[Random.Range(2, 4)]);
        }

        waveSys.Play();

        for (int i = 0; i < allEnemys.Count; i++) {
            if (!allEnemys[i].gameObject.activeSelf) {
                enemysToRemove.Add(i);
            }
            if (allEnemys[i].gameObject.activeSelf && allEnemys[i].GetHealth() <= 0) {
                enemysToRemove.Add(i);
            }
        }

        for (int i = 0; i < enemysToRemove.Count; i++) {
            allEnemys.RemoveAt(enemysToRemove[i] - i);
        }
        enemysToRemove.Clear();

        int enemyCount = allEnemys.Count;

        // One target comes from each part of the list: under from [0, center), center itself, and
        // over from (center, count). With 3 enemies, center is 1, so under must be 0 and over must
        // be 2; with 6, center is 3, under is 0 to 2 and over is 4 or 5.
        if (allEnemys.Count >= 3) {
            int center = allEnemys.Count / 2;
            int under = Random.Range(0, center);
            int over = Random.Range(center + 1, enemyCount);

            fire1.transform.position = allEnemys[under].transform.position;
            fire1Sys.Play();

            fire2.transform.position = allEnemys[center].transform.position;
            fire2Sys.Play();

            fire3.transform.position = allEnemys[over].transform.position;
            fire3Sys.Play();

            // Each target is dropped from the list whether or not the 10 damage kills it, so a
            // later red cast cannot pick it again.
            allEnemys[under].SetDamage(10);
            allEnemys[center].SetDamage(10);
            allEnemys[over].SetDamage(10);

            // under < center < over, so each removal shifts later indices down by one more; for 0,
            // 1, 2 all three calls are RemoveAt(0).
            allEnemys.RemoveAt(under);
            allEnemys.RemoveAt(center - 1);
            allEnemys.RemoveAt(over - 2);
        }
        else {
            // Pruning has already removed entries with health at or below zero. A single hit
            // empties the list, so the two-enemy branch below cannot also run.
            if (allEnemys.Count == 1 && allEnemys[0].GetHealth () > 0) {
                allEnemys[0].SetDamage(10);

                fire1.transform.position = allEnemys[0].transform.position;
                fire1Sys.Play();

                allEnemys.RemoveAt(0);
            }

            if (allEnemys.Count == 2) {
                bool one = false;
                bool two = false;
                if (allEnemys[0].GetHealth() > 0) {
                    allEnemys[0].SetDamage(10);
                    fire1.transform.position = allEnemys[0].transform.position;
                    fire1Sys.Play();
                    one = true;
                }
                if (allEnemys[1].GetHealth() > 0) {
                    allEnemys[1].SetDamage(10);

                    fire2.transform.position = allEnemys[1].transform.position;
                    fire2Sys.Play();

                    two = true;
                }

                // Only hit entries leave the list: if both were hit it is cleared, otherwise the
                // one that was hit is removed by its index.
                if (one && two) {
                    allEnemys.Clear();
                }
                else if (one && !two) {
                    allEnemys.RemoveAt(0);
                }
                else if (!one && two) {
                    allEnemys.RemoveAt(1);
                }

            }
        }

        yield return new WaitForSeconds(3.0f);

        spellSys.Stop();
        waveSys.Stop();
        fire1Sys.Stop();
        fire2Sys.Stop();
        fire3Sys.Stop();

        yield return new WaitForSeconds(1.0f);

        ready = true;

        yield return true;
    }
}
