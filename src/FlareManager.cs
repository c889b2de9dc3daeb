/*
 * Keeps ten copies of a child Flare object under this object and places the first inactive one at
 * a requested position.
 */
using System.Linq;
using UnityEngine;

public class FlareManager : MonoBehaviour
{
    private GameObject flare;
    private GameObject[] flarePool;
    private int maxFlares = 10;

    // Start is called before the first frame update
    void Start()
    {
        flarePool = new GameObject[maxFlares];

        // The Flare template keeps its own state and is not part of the pool.
        flare = transform.Find("Flare").gameObject;
        for (int i = 0; i < maxFlares; i++)
        {
            GameObject flareCreated = Instantiate(flare);
            flarePool[i] = flareCreated;
            flareCreated.transform.parent = transform;
            flareCreated.SetActive(false);
        }
    }

    public void SetFlareAtPosition(Vector3 flarePosition)
    {
        // When all ten copies are active, the request is ignored.
        GameObject flareObject = flarePool.Where(x => !x.activeSelf).FirstOrDefault();

        if (flareObject != null)
        {
            flareObject.SetActive(true);
            flareObject.transform.position = flarePosition;
        }
    }
}
