/*
 * Plays the grinder cutscene's sounds and blood particles in public steps. At the end it either
 * loads the Earth scene or hides the cutscene and hands control back to the Grinder's
 * GrinderTrigger. The choice depends on whether RitualSlider is full when the comment step runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GrinderCutscene : MonoBehaviour
{
    private AudioSource bearSuffering;
    private AudioSource shredder;
    private AudioSource taavicomment;

    public AudioClip[] BearSufferingSounds;

    private ParticleSystem blood1;
    private ParticleSystem blood2;

    // Start is called before the first frame update
    private void Start()
    {
        bearSuffering = transform.DeepFindChild("BearScream").GetComponent<AudioSource>();
        shredder = transform.DeepFindChild("ShredderSound").GetComponent<AudioSource>();
        taavicomment = transform.DeepFindChild("AfterShred").GetComponent<AudioSource>();

        blood1 = transform.DeepFindChild("Blood1").GetComponent<ParticleSystem>();
        blood2 = transform.DeepFindChild("Blood2").GetComponent<ParticleSystem>();
    }

    public void StartSuffering()
    {
        // Sorting by random keys picks one clip at random. An empty array throws here.
        var clip = BearSufferingSounds.OrderBy(x => Random.value).First();

        bearSuffering.clip = clip;
        bearSuffering.Play();
    }

    public void BloodEffects_Start()
    {
        shredder.Play();
        blood1.Play();
        blood2.Play();
    }

    public void BloodEffects_Stop()
    {
        blood1.Stop();
        blood2.Stop();
    }

    public void DrarelioComment()
    {
        taavicomment.Play();

        var ritualSlider = GameObject.Find("RitualSlider").GetComponent<Slider>();
        if (ritualSlider.value >= ritualSlider.maxValue)
        {
            // Invoke finds these private methods by their name string after 3 seconds of scaled
            // time. A rename must be matched in the string.
            Invoke("EarthScene", 3);
        }
        else
        {
            Invoke("DeactivateScene", 3);
        }
    }

    private void DeactivateScene()
    {
        transform.parent.gameObject.SetActive(false);
        GameObject.Find("Grinder").GetComponent<GrinderTrigger>().EndCutscene();
    }

    private void EarthScene()
    {
        SceneManager.LoadScene("Earth");
    }
}
