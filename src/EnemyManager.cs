/*
 * Spawns enemy waves in order as children of this object and waits frame by frame until a wave has
 * no children left. It then clears BattleManager's encounter state, destroys the empty wave and
 * moves on, wrapping to the first wave after the last. With no waves it stops at once.
 */
using UnityEngine;
using System.Collections;

public class EnemyManager : MonoBehaviour
{

    public GameObject[] waves;
    int currentWave;
    BattleManager manager;

    void Awake()
    {
        manager = FindObjectOfType<BattleManager>();
    }

    IEnumerator Start()
    {
        if (waves.Length == 0)
            yield break;
        while (true)
        {
            GameObject wave = Instantiate(waves[currentWave], transform.position, Quaternion.identity);
            wave.transform.parent = transform;
            while (wave.transform.childCount != 0)
            {
                yield return new WaitForEndOfFrame();
            }
            manager.isEncount = false;
            manager.encountIntarval = 0;
            Destroy(wave);

            if (waves.Length <= ++currentWave)
                currentWave = 0;
        }
    }
}
