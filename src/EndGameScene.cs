using UnityEngine;
using UnityEngine.UI;

public class EndGameScene : MonoBehaviour
{
    private Image fader;

    // Start is called before the first frame update
    private void Start()
    {
        fader = transform.Find("Fader").GetComponent<Image>();
    }

    /// <summary>
    /// Fades by 0.02 alpha per fixed step, so an opaque fader is clear after 50 steps.
    /// </summary>
    private void FixedUpdate()
    {
        var col = fader.color;
        col.a -= 0.02f;
        fader.color = col;
    }
}
