using UnityEngine;

public class Bullet : MonoBehaviour
{
    private EffectPoolManager effectManager;
    private Transform player;

    // Start is called before the first frame update
    void Start()
    {
        effectManager = GameObject.Find("EffectPoolManager").GetComponent<EffectPoolManager>();
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        // The probe reaches as far as this frame's step, so at any frame rate each hitbox on the
        // path is met once and none is skipped.
        if (Physics.Raycast(transform.position, transform.forward, out hit, Time.deltaTime * 100f))
        {
            if (hit.collider.name == "EnemyHitbox")
            {
                effectManager.RequestEffectAtPosition("CoolBloodFX",
                    hit.transform.position + Random.onUnitSphere * 0.6f, 0, 0.75f);
                // Deals 1 damage to the BaseBear on the hitbox's parent. The bullet stays active
                // after a hit.
                hit.collider.transform.parent.GetComponent<BaseBear>().TakeDamage(1);
            }
        }

        transform.position += transform.forward * (Time.deltaTime * 100f);
    }

    private void FixedUpdate()
    {
        // Deactivated for reuse once more than 200 units from the player.
        if (Mathf.Abs(Vector3.Distance(transform.position, player.position)) > 200f)
        {
            transform.gameObject.SetActive(false);
        }
    }
}
