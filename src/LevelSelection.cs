/*
 * Drives the level selection screen. Start removes the lock overlays for the levels unlocked so
 * far. Picking an unlocked button highlights it, stores it under LevelNo and loads the driving
 * scene at once. The back button waits for its animation and a loading image before returning to
 * the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
public class LevelSelection : MonoBehaviour
{
    public GameObject levelunlockButton;
    public GameObject[] locks;
    public static LevelSelection ls;
    int lastno;
    public GameObject[] Level;
    public GameObject Loading;
    public GameObject Back;
    public static int level_no;
    public AudioClip butsound;
    public GameObject novideoDialouge;
    Sprite NormelImg;
    // Start is called before the first frame update
    void Awake()
    {
        // The latest instance is exposed through the static ls.
        ls = this;
    }
    private void Start()
    {
        Time.timeScale = 1f;
        if(PlayerPrefs.GetInt("UnlockLevels") == 8)
        {
            levelunlockButton.SetActive(false);
        }
        lastno = 0;
        int unlocked = PlayerPrefs.GetInt("UnlockLevels");
        // An unset key reads 0; the first visit stores 1 so level 1 is open.
        if (unlocked == 0)
        {
            unlocked = 1;
            PlayerPrefs.SetInt("UnlockLevels", 1);
        }
        // Hides the lock overlay on the first unlocked buttons. unlocked must not exceed Level.Length.
        for (int i = 0; i < unlocked; i++)
        {
            Level[i].transform.GetChild(0).gameObject.SetActive(false);
        }
    }
    public void ok()
    {
        novideoDialouge.SetActive(false);
    }
    public void OnLevelSelect(int no)
    {
        // A button counts as locked while its first child, the lock overlay, is active in the
        // hierarchy; picks of locked levels do nothing. no is 1-based.
        if (!Level[no - 1].transform.GetChild(0).gameObject.activeInHierarchy)
        {
            Camera.main.GetComponent<AudioSource>().PlayOneShot(butsound);
            // lastno holds the last picked 1-based number and is turned here into an index for
            // removing the old highlight; while it is 0, Level[0] is reset to white.
            if (lastno != 0)
                lastno -= 1;
            Level[lastno].GetComponent<Image>().color = Color.white;
            Level[no - 1].GetComponent<Image>().color = Color.gray;

            lastno = no;
            OnPlay();
        }

    }

    public void OnPlay()
    {
        // Nothing loads until a level has been picked.
        if (lastno != 0)
        {
            Loading.SetActive(true);
            PlayerPrefs.SetInt("LevelNo", lastno);
            SceneManager.LoadScene("RCC City");
        }


    }
    public void onBack()
    {
        Back.GetComponent<Animation>().Play("BackAnim");
        // Two one-second steps: the back animation, then the loading image, then the main menu
        // scene.
        Invoke("BackDelay", 1f);
        
    }
    private void BackDelay()
    {
        Loading.SetActive(true);
        Invoke("onBack_Delay", 1f);
    }
    private void onBack_Delay()
    {
       
        SceneManager.LoadScene("Main_Menu");
    }
    public void sounds()
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(butsound);
    }
}
