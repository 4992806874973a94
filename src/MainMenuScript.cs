/*
 * Handles the main menu buttons: play, rate, more apps and a two-step exit confirmation. Each
 * button plays a click on this object's AudioSource and an animation, and any follow-up action
 * runs through Invoke one second later. The MainCam AudioSource is switched off while the play or
 * exit flow runs and back on when exit is cancelled or the panel is closed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour
{
    public GameObject Rate_us;
    public GameObject Load_Image;
    public GameObject Exit;
    public GameObject ExitNo;
    public GameObject ExitYes;
    public GameObject Rateus;
    public GameObject Moreapp;
    public GameObject PlayAnim;
    public AudioClip buttonsound;
    public GameObject MainCam;
    public AudioClip Pausesound;
    SoundManager sM;
    public GameObject removeAdButton;
    // Start is called before the first frame update
    void Awake()
    {
    }

    void Start()
    {
        // Time.timeScale carries over scene loads, so it is reset here.
        Time.timeScale = 1f;
        sM = FindObjectOfType<SoundManager>();
        // The play button's scale animation starts six seconds after the menu opens.
        Invoke("AnimWait", 6);
    }
    private void AnimWait()
    {
        PlayAnim.GetComponent<Animation>().Play("PlayScaleAnim");
    }
    private void DelayPlay()
    {
        
        SceneManager.LoadScene("LevelSelection_sir");
    }
    public void onPlay()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(buttonsound);
        MainCam.GetComponent<AudioSource>().enabled = false;
        Load_Image.SetActive(true);
       
        // The scene load waits one second so the click and the loading image can show; the Android
        // LoadingCha call below runs right away.
        Invoke("DelayPlay", 1f);

        Debug.Log("插屏");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("LoadingCha");
            }
        }
    }

    public void Close_button()
    {
        MainCam.GetComponent<AudioSource>().enabled = true;
        gameObject.GetComponent<AudioSource>().PlayOneShot(buttonsound);
        Rate_us.SetActive(false);
    }
    public void onExit()
    {
        MainCam.GetComponent<AudioSource>().enabled = false;
        gameObject.GetComponent<AudioSource>().PlayOneShot(buttonsound);
        Exit.GetComponent<Animation>().Play("End");
        // After the one-second End animation, ExitDelay plays the pause clip and shows the Rate_us
        // panel, where No and Yes finish the flow.
        Invoke("ExitDelay", 1);
        
    }
    private void ExitDelay()
    {
        
        gameObject.GetComponent<AudioSource>().PlayOneShot(Pausesound);
        Rate_us.SetActive(true);
    }
    public void onRateus()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(buttonsound);
        Rateus.GetComponent<Animation>().Play("RateUsScale");
    }
    public void onMoreApp()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(buttonsound);
        Moreapp.GetComponent<Animation>().Play("MoreAppScale");

    }
    public void No()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(buttonsound);
        ExitNo.GetComponent<Animation>().Play("ExitNoAnim");
        // Cancelling hides the panel and restores menu music once the one-second animation has
        // played.
        Invoke("NoDelay", 1f);
       
    }
    private void NoDelay()
    {
        Rate_us.SetActive(false);
        MainCam.GetComponent<AudioSource>().enabled = true;
    }
    public void Yes()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(buttonsound);
        ExitYes.GetComponent<Animation>().Play("ExitYesAnim");
        Invoke("YesDelay", 1f);
       
    }
    private void YesDelay()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
}
