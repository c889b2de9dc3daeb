/*
 * Transform helpers that look up children by name, and a coroutine that sets an object's active
 * state after a delay.
 */
using System.Collections;
using UnityEngine;

public static class ExtensionMethods
{
    /// <summary>
    /// Checks direct children only, not deeper descendants.
    /// </summary>
    public static bool HasChild(this Transform transform, string name)
    {
        foreach (Transform t in transform)
        {
            if (t.name == name) return true;
        }

        return false;
    }

    public static GameObject FindChild(this MonoBehaviour obj, string name)
    {
        Transform[] allChildren = obj.transform.GetComponentsInChildren<Transform>(true);

        foreach (var item in allChildren)
        {
            if (item.name == name)
            {
                return item.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Searches this object and all its descendants, inactive ones included. It returns the first
    /// object with the name, or null.
    /// </summary>
    public static GameObject DeepFindChild(this Transform obj, string name)
    {
        Transform[] allChildren = obj.GetComponentsInChildren<Transform>(true);

        foreach (var item in allChildren)
        {
            if (item.name == name)
            {
                return item.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Does nothing until started with StartCoroutine, and the wait runs on scaled time.
    /// </summary>
    public static IEnumerator SetActiveDelayed(this GameObject go, bool active, float duration)
    {
        yield return new WaitForSeconds(duration);
        go.SetActive(active);
    }
}
