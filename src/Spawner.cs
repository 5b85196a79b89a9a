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
        spawnWait = Random.Range(spawnLeastWait, spawnMostWait);
    }

    IEnumerator waitSpawner()
    {
        // The check runs once when the coroutine starts, so no enemies ever spawn unless points
        // equal PointsToSpawn at that moment.
        if (PointsToSpawn == points)
        {
            yield return new WaitForSeconds(startWait);

            while (true)
            {
                // Random.Range with int arguments excludes the upper bound, so this always picks
                // index 0.
                randomEnemy = Random.Range(0, 1);
                Vector3 spawnPosition = new Vector3(Random.Range(-spawnValues.x, spawnValues.x), 1f, Random.Range(-spawnValues.z, spawnValues.z));

                if (this.gameObject != null)
                {
                    // TransformPoint(0,0,0) is this spawner's world position, so the random offset
                    // is centred on it.
                    Instantiate(enemies[randomEnemy], spawnPosition + this.transform.TransformPoint(0, 0, 0), this.gameObject.transform.rotation);
                }
                yield return new WaitForSeconds(spawnWait);
            }
        }

    }
}
