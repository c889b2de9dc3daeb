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
        // The 2-unit probe equals one step at 50 fps (100 × 0.02). At lower frame rates each step
        // moves farther than the probe reaches.
        if (Physics.Raycast(transform.position, transform.forward, out hit, 2f))
        {
            if (hit.collider.name == "EnemyHitbox")
            {
                effectManager.RequestEffectAtPosition("CoolBloodFX",
                    hit.transform.position + Random.onUnitSphere * 0.6f, 0, 0.75f);
                // Deals 1 damage to the BaseBear on the hitbox's parent for each frame the ray
                // touches it. The bullet stays active after a hit.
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
