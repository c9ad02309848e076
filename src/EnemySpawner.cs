/*
 * Spawns enemies as children of the "Enemies" object in an endless coroutine loop, each placed
 * above the spawner by a random offset; while bigBois is set, about 6% of spawns use bigEnemy,
 * raised 3 more units. Update re-rolls the delay, offset and big-enemy choice every frame, so each
 * spawn uses the latest frame's values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public float spawntime;
    public GameObject enemy;
    public GameObject bigEnemy;
    public float positionOffset;
    public float spawnLower, spawnUpper;
    public bool endOfWave;
    public bool bigBois;
    bool whetherBigBoi;

    // Start is called before the first frame update
    void Start()
    {
        endOfWave = false;
        StartCoroutine(Spawn());
    }

    // Update is called once per frame
    void Update()
    {   
        spawntime = Random.Range(spawnLower, spawnUpper);
        positionOffset = Random.Range(1.4f, 4.45f);
        whetherBigBoi = Random.Range(0f, 1f) < 0.06f;
    }

    IEnumerator Spawn()
    {
        yield return new WaitForSeconds(spawntime);

        if (endOfWave == false)
        {
            if (bigBois && whetherBigBoi)
            {
                GameObject MythicalStatue = Instantiate(bigEnemy, GameObject.Find("Enemies").transform);
                MythicalStatue.transform.position = transform.position + new Vector3(0, positionOffset + 3, 0);
            }
            else
            {
                GameObject newstatue = Instantiate(enemy, GameObject.Find("Enemies").transform);
                newstatue.transform.position = transform.position + new Vector3(0, positionOffset, 0);
            }
        }
        // Restarts even after endOfWave is set, so spawning resumes whenever it is cleared.
        StartCoroutine(Spawn());
    }
}
