/*
 * Pools visual and sound effects by name. Each direct child at Start becomes a template copied 50
 * times under this object. A request activates the first inactive object with the given name at a
 * position, offset and uniform scale, and plays its AudioSource if it has one.
 */
using System.Linq;
using UnityEngine;

public class EffectPoolManager : MonoBehaviour
{
    private Transform[] childrenAll;

    // Start is called before the first frame update
    private void Start()
    {
        // GetComponentsInChildren also returns this transform and deeper descendants, so the
        // parent check keeps direct children only.
        childrenAll = GetComponentsInChildren<Transform>(true).Where(x => x.parent == transform).ToArray();

        foreach (var t in childrenAll)
        {
            t.gameObject.SetActive(false);
            for (int i = 0; i < 50; i++)
            {
                var obj = Instantiate(t.gameObject);
                obj.transform.parent = transform;
                obj.SetActive(false);
                obj.name = t.name;
            }
        }

        childrenAll = GetComponentsInChildren<Transform>(true);
    }

    public void RequestEffectAtPosition(string name, Vector3 position, float yOffset = 0, float scale = 1,
        float soundVolume = -1)
    {
        childrenAll = GetComponentsInChildren<Transform>(true);
        // The template is inactive and shares its copies' name, so each effect has 51 candidates.
        // When all are active, nothing plays and a warning is logged.
        var effect = childrenAll.Where(x => x.name == name && !x.gameObject.activeSelf).FirstOrDefault();
        if (effect != null)
        {
            Debug.LogWarning("Spawning Effect: " + effect.name);
            position.y += yOffset;
            effect.position = position;

            var scaleVector = effect.localScale;
            scaleVector.x = scale;
            scaleVector.y = scale;
            scaleVector.z = scale;
            effect.localScale = scaleVector;
            effect.gameObject.SetActive(true);

            var soundEffect = effect.GetComponent<AudioSource>();
            if (soundEffect != null)
            {
                // Passing -1 keeps the source's current volume.
                if (soundVolume == -1) soundVolume = soundEffect.volume;
                soundEffect.volume = soundVolume;
                if (!soundEffect.enabled) soundEffect.enabled = true;
                soundEffect.Play();
            }
        }
        else Debug.LogWarning("Effect is Null");
    }
}
