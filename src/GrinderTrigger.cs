/*
 * Starts the grinder cutscene when the player enters this trigger while a body is attached to the
 * player's FixedJoint. GrinderCutscene ends it through EndCutscene. Starting halts all bears,
 * turns off SmoothFollow and the player, shows the cutscene terrain, detaches and hides the
 * dragged bear, and raises the ritual slider. Ending undoes the halt, object and player switches.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class GrinderTrigger : MonoBehaviour
{
    private Transform player;

    private GameObject grinderSceneTerrain;

    private GameObject smoothFollow;

    private static Slider ritualSlider;

    private void Awake()
    {
        // Both are found in Awake while still active, since GameObject.Find skips inactive
        // objects.
        ritualSlider = GameObject.Find("RitualSlider").GetComponent<Slider>();
        grinderSceneTerrain = GameObject.Find("GrinderSceneTerrain");
        grinderSceneTerrain.SetActive(false);
    }

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        smoothFollow = GameObject.Find("SmoothFollow");
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.Equals(player))
        {
            var joint = player.GetComponent<FixedJoint>();
            if (joint.connectedBody != null)
            {
                TriggerCutscene();
            }
        }
    }

    void TriggerCutscene()
    {
        BearAI.Halt = true;

        smoothFollow.SetActive(false);
        grinderSceneTerrain.SetActive(true);

        player.gameObject.SetActive(false);

        var joint = player.GetComponent<FixedJoint>();

        joint.connectedBody = null;

        BearAI.DraggingBear.SetActive(false);

        // Adds 10 to 20, then clamps the result to at most maxValue.
        ritualSlider.value += Random.Range(10f, 20f);
        ritualSlider.value = Mathf.Clamp(ritualSlider.value, 0f, ritualSlider.maxValue);
    }

    public void EndCutscene()
    {
        BearAI.Halt = false;

        smoothFollow.SetActive(true);
        grinderSceneTerrain.SetActive(false);

        player.gameObject.SetActive(true);
    }
}
