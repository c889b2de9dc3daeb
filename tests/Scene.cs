using System.Linq;
using UnityEngine;

/// <summary>Each test starts on the example's own scene, with the random numbers seeded, no key held and no saved settings.</summary>
public abstract class Scene
{
    protected Scene()
    {
        Host.SetFrameTime(0.02f);
        foreach (var key in System.Enum.GetValues<KeyCode>()) Host.SetKey(key, false);
        Host.Step();
        BearAI.Halt = false;
        Random.InitState(7);
        PlayerPrefs.DeleteAll();
        Example.Load();
        Host.Step();
    }

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands) Example.Do(command);
    }

    protected static GameObject Find(string name) => Host.Objects.First(o => o.name == name);

    protected static GameObject[] Active(string name) =>
        Host.Objects.Where(o => o.name == name && o.activeInHierarchy).ToArray();

    /// <summary>A pooled bear, awake at the position, with its Start run.</summary>
    protected static BearAI Bear(int index, float x, float z)
    {
        var bear = Find("BearManager").GetComponent<BearManager>().BearPool[index];
        bear.transform.position = new Vector3(x, 1, z);
        bear.SetActive(true);
        Do("wait 0.02");
        return bear.GetComponent<BearAI>();
    }
}
