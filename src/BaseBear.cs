/*
 * Holds a bear's health, starting at 5, and calls the overridable BearDeath whenever damage leaves
 * it at zero or below.
 */
using UnityEngine;

public class BaseBear : MonoBehaviour
{
    public int Health { get; set; }

    public bool IsDead
    {
        get { return Health <= 0; }
    }

    protected virtual void Start()
    {
        Health = 5;
    }

    public void TakeDamage(int amount)
    {
        Health -= amount;
        if (Health <= 0) BearDeath();
    }

    protected virtual void BearDeath()
    {
        Debug.Log("Override BearDeath if bear need to be killed");
    }
}
