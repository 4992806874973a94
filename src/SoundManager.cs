using UnityEngine;

/// <summary>
/// Switches the RCC camera's AudioSource on and off and plays the horn.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public GameObject Horn;
    public AudioClip hornsound;
    public AudioClip PauseSound;
    public AudioClip ButtonSound;
    public GameObject RccCam;

    LevelManage Lm;


    // Start is called before the first frame update
    void Start()
    {
        Lm = FindObjectOfType<LevelManage>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Disabling the AudioSource stops its sound; enabling it again does not resume playback.
    /// </summary>
    public void soundoff()
    {
        RccCam.GetComponent<AudioSource>().enabled = false;
    }
    public void soundon()
    {
        RccCam.GetComponent<AudioSource>().enabled = true;
    }
    public void hornsounds()
    {
        Horn.GetComponent<AudioSource>().PlayOneShot(hornsound);
    }
}
