/*
 * Spawns random enemies at random points around this object once the player's points reach
 * PointsToSpawn. Each frame, Update copies the static score and redraws the spawn delay. The
 * coroutine started in Start polls until the threshold is met, waits startWait seconds, then
 * spawns endlessly with spawnWait between enemies.
 */
using UnityEngine;
using System.Collections;

public class Spawner : MonoBehaviour
{

    private GameObject player;
    public GameObject[] enemies;
    public Vector3 spawnValues;
    public float spawnWait;
    public int startWait;
    public float spawnMostWait;
    public float spawnLeastWait;
    private float level;
    private int randomEnemy;
    static float points;
    public int PointsToSpawn;

    void Start()
    {
        StartCoroutine(waitSpawner());
    }

    void Update()
    {
        points = Player.points;
        // Because the delay is redrawn every frame, each pause uses whichever value was drawn
        // last.
        spawnWait = Random.Range(spawnLeastWait, spawnMostWait);
    }

    IEnumerator waitSpawner()
    {
        // Wait until points equal PointsToSpawn; Update keeps points current.
        while (PointsToSpawn != points)
        {
            yield return null;
        }
        if (PointsToSpawn == points)
        {
            yield return new WaitForSeconds(startWait);

            while (true)
            {
                // Random.Range with int arguments excludes the upper bound, so every index can be picked.
                randomEnemy = Random.Range(0, enemies.Length);
                // With a spawnValues.x of 10, X falls between -10 and 10; Y is fixed at 1.
                Vector3 spawnPosition = new Vector3(Random.Range(-spawnValues.x, spawnValues.x), 1f, Random.Range(-spawnValues.z, spawnValues.z));

                if (this.gameObject != null)
                {
                    // TransformPoint(0,0,0) is the spawner's world position, so the random offsets
                    // are centred on it.
                    Instantiate(enemies[randomEnemy], spawnPosition + this.transform.TransformPoint(0, 0, 0), this.gameObject.transform.rotation);
                }
                yield return new WaitForSeconds(spawnWait);
            }
        }

    }
}
