/*
 * Keeps a fixed pool of 50 bears cloned from a child template and, at random intervals, activates
 * some of them on the terrain around the player. Start fills the pool and destroys the template.
 * FixedUpdate waits for a timer and takes inactive bears from the pool. It places each one on a
 * random point of a circle 40 to 59 units out, and keeps it only if a downward ray from there hits
 * Terrain. Spawning pauses while BearAI.Halt is set.
 */
using System.Linq;
using UnityEngine;

public class BearManager : MonoBehaviour
{
    private Transform player;

    private readonly GameObject[] bearPool = new GameObject[50];
    public GameObject[] BearPool => bearPool;

    private float spawnTimer = 3f;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        var template = transform.Find("CreepyBearWalk").gameObject;
        for (int i = 0; i < bearPool.Length; i++)
        {
            var obj = Instantiate(template);
            bearPool[i] = obj;
            obj.SetActive(false);
        }

        Destroy(template);
    }


    void FixedUpdate()
    {
        if (BearAI.Halt) return;
        if (Time.timeSinceLevelLoad > spawnTimer)
        {
            // Int Range excludes the upper bound, so a wave makes 0 to 5 attempts. A point that
            // fails the terrain check uses up its attempt without a retry.
            int bearsToSpawn = Random.Range(0, 6);
            int realSpawn = 0;
            for (int i = 0; i < bearsToSpawn; i++)
            {
                var bear = bearPool.Where(x => !x.activeSelf).FirstOrDefault();
                if (bear != null)
                {
                    int radius = Random.Range(40, 60);
                    Vector3 circle = RandomCircle(player.position, radius);

                    bool isRaycastPassed = false;

                    if (Physics.Raycast(circle, Vector3.down, out RaycastHit hit))
                    {
                        if (hit.collider.name == "Terrain")
                        {
                            isRaycastPassed = true;
                        }
                    }

                    if (isRaycastPassed)
                    {
                        bear.transform.position = circle;
                        bear.SetActive(true);
                        realSpawn++;
                    }
                }
            }

            // The next wave comes 15 to 45 seconds of level time later. The first comes after 3
            // seconds.
            spawnTimer = Time.timeSinceLevelLoad + Random.Range(15f, 45f);
            Debug.Log("Bears Spawned: " + bearsToSpawn);
            Debug.Log("Bears Really Spawned: " + realSpawn);
        }
    }

    private Vector3 RandomCircle(Vector3 center, float radius)
    {
        float ang = Random.value * 360;
        Vector3 pos;
        pos.x = center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad);
        pos.z = center.z + radius * Mathf.Cos(ang * Mathf.Deg2Rad);
        pos.y = center.y;
        return pos;
    }
}
