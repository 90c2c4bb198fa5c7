/*
 * Builds the enemy grid from the level string in GlobalSettings, where each character is one cell
 * and 15 cells make a row. It waits for the game to start, then every stepTime tells each active
 * enemy to take a step. It switches enemy colliders between trigger and solid for the ball's fire
 * mode. It keeps count of the remaining enemies, and when the count reaches zero it asks
 * GameController to check for level completion.
 */
using UnityEngine;
using System.Collections;

public class EnemyController : MonoBehaviour
{
    public GameObject[] enemysPool;
    public float stepTime;

    private GameObject enemyContainer;
    private Enemy[] enemys;
    private int enemyCount;
    private GlobalSettings globalSettings;
    private string levelBuilder;
    private GameController gameController;

    void Start()
    {
        gameController = GameObject.Find("Game").GetComponent<GameController>();
        enemyContainer = GameObject.Find("Enemys");
        globalSettings = GameObject.Find("System").GetComponent<GlobalSettings>();

        // Create enemies, parent object, set names
        levelBuilder = globalSettings.GetLevelBuilder();
        char[] cells = levelBuilder.ToCharArray();
        for (int count = 0; count < cells.Length; count++)
        {
            char c = cells[count];

            if (c.ToString() == "0")
            {
                // The cell index maps to x = (count % 15) × 5 - 35 and z = 32 - (count / 15) × 4.
                // For example, index 17 is column 2, row 1, which gives x -25 and z 28. Characters
                // other than 0 to 4 leave their cell empty.
                GameObject enemy = (GameObject)(Instantiate(enemysPool[0], new Vector3(((count % 15) * 5) - 35, -0.75f, (32 - ((count / 15) * 4))), Quaternion.Euler(new Vector3(0, 180, 0))));
                enemy.transform.parent = enemyContainer.transform;
            }
            else if (c.ToString() == "1")
            {
                GameObject enemy = (GameObject)(Instantiate(enemysPool[0], new Vector3(((count % 15) * 5) - 35, -0.75f, (32 - ((count / 15) * 4))), Quaternion.Euler(new Vector3(0, 180, 0))));
                enemy.transform.parent = enemyContainer.transform;
                // Cell 1 uses the same prefab as 0, but with a torch.
                enemy.GetComponent<Goblin>().SetUpTorch();
            }
            else if (c.ToString() == "2")
            {
                GameObject enemy = (GameObject)(Instantiate(enemysPool[1], new Vector3(((count % 15) * 5) - 35, -0.75f, (32 - ((count / 15) * 4))), Quaternion.Euler(new Vector3(0, 180, 0))));
                enemy.transform.parent = enemyContainer.transform;
            }
            else if (c.ToString() == "3")
            {
                GameObject enemy = (GameObject)(Instantiate(enemysPool[2], new Vector3(((count % 15) * 5) - 35, -0.75f, (32 - ((count / 15) * 4))), Quaternion.Euler(new Vector3(0, 180, 0))));
                enemy.transform.parent = enemyContainer.transform;
            }
            else if (c.ToString() == "4")
            {
                GameObject enemy = (GameObject)(Instantiate(enemysPool[3], new Vector3(((count % 15) * 5) - 35, -0.75f, (32 - ((count / 15) * 4))), Quaternion.Euler(new Vector3(0, 180, 0))));
                enemy.transform.parent = enemyContainer.transform;
            }
        }

        // The array is collected once; enemies that die or leave stay in it as inactive objects,
        // which is why every loop checks activeSelf.
        enemys = enemyContainer.GetComponentsInChildren<Enemy>();
        enemyCount = enemys.Length;

        StartCoroutine(MoveForward());
    }

    /// <summary>
    /// Polls once a second until GameController reports the game has started, then steps enemies
    /// forever.
    /// </summary>
    IEnumerator MoveForward()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (gameController.GetGameStarted())
                break;
        }


        while (true)
        {
            yield return new WaitForSeconds(stepTime);
            for (int i = 0; i < enemys.Length; i++)
            {
                if (enemys[i].gameObject.activeSelf)
                {
                    enemys[i].StartMoving();
                }
            }
        }
    }

    /// <summary>
    /// Restarting the coroutine means a new fire mode starts a fresh timer instead of ending at the
    /// earlier deadline.
    /// </summary>
    public void StartFireTrigger(float duration)
    {
        StopCoroutine("FireTrigger");
        StartCoroutine("FireTrigger", duration);
    }

    IEnumerator FireTrigger(float duration)
    {
        for (int i = 0; i < enemys.Length; i++)
        {
            if (enemys[i].gameObject.activeSelf)
            {
                enemys[i].collider.isTrigger = true;
            }
        }

        yield return new WaitForSeconds(duration);

        for (int i = 0; i < enemys.Length; i++)
        {
            if (enemys[i].gameObject.activeSelf)
            {
                enemys[i].collider.isTrigger = false;
            }
        }
    }

    /// <summary>
    /// Cancels the timer and returns active enemies to solid colliders straight away, as the ball
    /// resets call for.
    /// </summary>
    public void StopFire()
    {
        StopCoroutine("FireTrigger");

        for (int i = 0; i < enemys.Length; i++)
        {
            if (enemys[i].gameObject.activeSelf)
            {
                enemys[i].collider.isTrigger = false;
            }
        }
    }

    public float GetStepTime()
    {
        return stepTime;
    }

    public void SetStepTime(float newValue)
    {
        stepTime = newValue;
    }

    public int GetEnemyCount()
    {
        return enemyCount;
    }

    /// <summary>
    /// Enemies lower this through GetEnemyCount() - 1 on death or on becoming a guest; a value of
    /// zero or below triggers the level-complete check on every such call.
    /// </summary>
    public void SetEnemyCount(int newValue)
    {
        enemyCount = newValue;

        if (enemyCount <= 0)
        {
            gameController.CheckForLevelComplete();
        }
    }
}
