/*
 * Base for weapons driven by press, hold and release input at a screen position. It holds a shared
 * main camera and a layer mask that shots cast their rays with.
 */
using UnityEngine;

public abstract class BaseWeapon : MonoBehaviour
{
    protected Camera mainCam;
    protected int shootRayMask = 1 << 2 | 1 << 9;

    protected virtual void Start()
    {
        mainCam = Camera.main;
        // Inverts the mask once, so rays hit every layer except 2 and 9. Until Start runs, the
        // mask selects only those two layers.
        shootRayMask = ~shootRayMask;
    }

    public abstract void OnInputDown(Vector2 pos);

    public abstract void OnInputHold(Vector2 pos);

    public abstract void OnInputExit(Vector2 pos);

    protected virtual void ShootRaycastProjectile(Transform from, float length, float damage,
        LineRenderer bulletTrail = null)
    {
        Debug.LogError("ShootRaycast");
        RaycastHit hit;
        if (Physics.Raycast(from.position, from.forward, out hit, length, shootRayMask))
        {
            Debug.LogError("HIT " + hit.transform.name);
            if (bulletTrail != null) bulletTrail.SetPosition(0, hit.point);

            if (hit.collider.name == "EnemyHitbox")
            {
            }
        }
    }
}
