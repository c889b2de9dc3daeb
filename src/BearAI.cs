using UnityEngine;

public class BearAI : BaseBear
{
    private NavMeshAgent navAgent;
    private Transform player;
    private float spotlightAngle;
    private float originalSpeed;
    private float? deathStamp = null;
    public bool GettingDragged { get; set; } = false;
    /// <summary>
    /// Shared by every bear, and each bear's Start resets it to false.
    /// </summary>
    public static bool Halt { get; set; } = false;
    public static GameObject DraggingBear { get; set; }

    protected override void Start()
    {
        base.Start();
        navAgent = transform.GetComponent<NavMeshAgent>();
        player = GameObject.FindGameObjectWithTag("Player").transform;
        spotlightAngle = GameObject.Find("Spotlight").GetComponent<Light>().spotAngle;
        originalSpeed = navAgent.speed;
        Halt = false;
    }

    private void Update()
    {
        if (IsDead) return;
        if (Halt)
        {
            // Pinning the destination to the current position stops the agent while halted.
            navAgent.destination = transform.position;
            return;
        }

        var vectorDiff = transform.position - player.transform.position;
        var angle = Vector3.Angle(vectorDiff, player.forward);
        // A bear inside half the spotlight's cone in front of the player runs to a point 100 units
        // ahead of the player at 1.75x speed.
        if (angle < spotlightAngle / 2)
        {
            navAgent.destination = player.position + player.forward * 100;
            navAgent.angularSpeed = 300;
            navAgent.speed = originalSpeed * 1.75f;
        }
        else if (Vector3.Distance(transform.position, player.transform.position) <= 50f)
        {
            // Only within 50 units does the bear chase. Farther away and out of the light, it
            // keeps its last destination and speed.
            navAgent.destination = player.position;
            navAgent.speed = originalSpeed;
            navAgent.angularSpeed = 90;
        }
    }

    private void FixedUpdate()
    {
        if (deathStamp.HasValue)
        {
            // Disabled 60 s of level time after death, and made whole again: Start does not run
            // again when BearManager takes the bear from the pool.
            if (Time.timeSinceLevelLoad - deathStamp > 60)
            {
                gameObject.SetActive(false);
                base.Start();
                deathStamp = null;
                gameObject.GetComponent<Animator>().enabled = true;
                navAgent.enabled = true;
                transform.Find("EnemyHitbox").gameObject.SetActive(true);
            }
        }

        if (GettingDragged)
        {
            // While the body is dragged, the stamp keeps moving forward, so the 60 s restarts from
            // release.
            if (deathStamp.HasValue) deathStamp = Time.timeSinceLevelLoad;
        }
    }

    protected override void BearDeath()
    {
        Debug.LogWarning("Bear Dead" + Health);

        // With the animator and agent off, the rigidbodies move the body. The hitbox goes inactive
        // so bullet rays stop finding it. BearAI stays enabled for its FixedUpdate; Update returns
        // while the bear is dead.
        gameObject.GetComponent<Animator>().enabled = false;
        gameObject.GetComponent<NavMeshAgent>().enabled = false;
        transform.Find("EnemyHitbox").gameObject.SetActive(false);

        // Knocks the body along the player's facing with an impulse of 250.
        transform.DeepFindChild("Base HumanSpine4")
            .GetComponent<Rigidbody>()
            .AddForce(player.forward * 250, ForceMode.Impulse);

        deathStamp = Time.timeSinceLevelLoad;
    }
}
