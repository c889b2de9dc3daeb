/*
 * Deactivates this object, or its parent when DisableParent is set, once its particle system has
 * no live particles, checked each physics step. Without a ParticleSystem nothing happens.
 */
using UnityEngine;

public class ParticleSystemAutoDisable : MonoBehaviour
{
    private ParticleSystem ps;
    public bool DisableParent = false;

    public void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    public void FixedUpdate()
    {
        if (ps && !ps.IsAlive())
        {
            Debug.LogWarning("Disable Effect");
            if (DisableParent)
            {
                transform.parent.gameObject.SetActive(false);
            }
            else
            {
                transform.gameObject.SetActive(false);
            }
        }
    }
}
