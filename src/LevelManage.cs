/*
 * Runs one play session of the bus level scene. Awake picks the level stored under the LevelNo
 * preference, places Bus at its start point, points the camera at it and types out the objective.
 * The pause, resume, restart, next, main menu, complete and failed handlers then drive the
 * dialogs, the time scale, camera audio through SoundManager and the fuel drain flag on
 * Image_Timer. Time is frozen only through Invoke, so a dialog animation and sound can play first,
 * and several handlers also call methods on the Android activity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;

public class LevelManage : MonoBehaviour
{
    public Image ReviveTimeBar;
    public Image RevivePetrolBar;
    public GameObject RewardedTimerVideoDialogue;
    public GameObject RewardedPetrolVideoDialogue;
    public GameObject NoVideoAvailableDialogue;
    public GameObject[] Levels;
    public GameObject[]  Level_start_point;
    public GameObject Bus;
    public GameObject UI_Hide;
    public GameObject Level_Complete_Dialogbox;
    public GameObject Level_Complete_Image;
    public GameObject RCcCamera;
    public GameObject Pause_Dialouge_Box;
    public AudioClip LevelCompleteSound;
    public AudioClip LevelFieldSound;
    public AudioClip Pausesound;
    public AudioClip Buttonsound;
    public AudioClip typeWriter;
    SoundManager sm;
    public int uservalue;
    public Text messageText;
    Image_Timer tm;
    timer tc;
    public Camera Internal_camera;
    public GameObject Level_Field;
    public GameObject Message_box;
    public GameObject Message_Back;
    public GameObject Level_strt_UIMask;
    GameObject Levelss;
    GameObject Car;
    public void Awake()
    {
        // Values outside 1..8, including the 0 that GetInt returns for an unset key, match no
        // branch, so no level object is activated and the bus stays where the scene placed it.
        uservalue = PlayerPrefs.GetInt("LevelNo");
        if (uservalue == 1)
        {
            Level1_Message();
            // Level n uses index n - 1 in both Level_start_point and Levels, so both arrays need
            // at least as many entries as the stored level number.
            Bus.transform.position = Level_start_point[0].transform.position;
            Bus.transform.rotation = Level_start_point[0].transform.rotation;
            RCcCamera.GetComponent<RCC_Camera>().playerCar = Bus.transform;
            Levels[0].SetActive(true);
        }
        if (uservalue == 2)
        {
            Level2_Message();
            Bus.transform.position = Level_start_point[1].transform.position;
            Bus.transform.rotation = Level_start_point[1].transform.rotation;
            RCcCamera.GetComponent<RCC_Camera>().playerCar = Bus.transform;
            Levels[1].SetActive(true);
        }
        if (uservalue == 3)
        {
            Level3_Message();
            Bus.transform.position = Level_start_point[2].transform.position;
            Bus.transform.rotation = Level_start_point[2].transform.rotation;
            RCcCamera.GetComponent<RCC_Camera>().playerCar = Bus.transform;
            Levels[2].SetActive(true);
        }
        if (uservalue == 4)
        {
            Level4_Message();
            Bus.transform.position = Level_start_point[3].transform.position;
            Bus.transform.rotation = Level_start_point[3].transform.rotation;
            RCcCamera.GetComponent<RCC_Camera>().playerCar = Bus.transform;
            Levels[3].SetActive(true);
        }
        if (uservalue == 5)
        {
            Level5_Message();
            Bus.transform.position = Level_start_point[4].transform.position;
            Bus.transform.rotation = Level_start_point[4].transform.rotation;
            RCcCamera.GetComponent<RCC_Camera>().playerCar = Bus.transform;
            Levels[4].SetActive(true);
        }
        if (uservalue == 6)
        {
            Level6_Message();
            Bus.transform.position = Level_start_point[5].transform.position;
            Bus.transform.rotation = Level_start_point[5].transform.rotation;
            RCcCamera.GetComponent<RCC_Camera>().playerCar = Bus.transform;
            Levels[5].SetActive(true);
        }
        if (uservalue == 7)
        {
            Level7_Message();
            Bus.transform.position = Level_start_point[6].transform.position;
            Bus.transform.rotation = Level_start_point[6].transform.rotation;
            RCcCamera.GetComponent<RCC_Camera>().playerCar = Bus.transform;
            Levels[6].SetActive(true);
        }
        if (uservalue == 8)
        {
            Level8_Message();
            Bus.transform.position = Level_start_point[7].transform.position;
            Bus.transform.rotation = Level_start_point[7].transform.rotation;
            RCcCamera.GetComponent<RCC_Camera>().playerCar = Bus.transform;
            Levels[7].SetActive(true);
        }

    }
    void Start()
    {
        // The pause, resume, restart and failure handlers use sm and tm, so they rely on these
        // lookups finding objects.
        sm = FindObjectOfType<SoundManager>();
        // Time.timeScale carries over scene loads, so it is reset here after a pause or failure
        // left it at 0.
        Time.timeScale = 1f;
        tm = FindObjectOfType<Image_Timer>();
        tc = FindObjectOfType<timer>();
    }

    private void Level1_Message()
    {
        Message_box.SetActive(true);
        Level_strt_UIMask.SetActive(true);
        StartCoroutine(WriteObjectiveText("从公交车站接孩子并把他们送到学校"));


    }
    private void Level2_Message()
    {
        Message_box.SetActive(true);
        Level_strt_UIMask.SetActive(true);
        StartCoroutine(WriteObjectiveText("从公交车站接孩子并把他们送到学校"));
    }
    private void Level3_Message()
    {
        Message_box.SetActive(true);
        Level_strt_UIMask.SetActive(true);
        StartCoroutine(WriteObjectiveText("把孩子送到不同的学校"));
    }
    private void Level4_Message()
    {
        Message_box.SetActive(true);
        Level_strt_UIMask.SetActive(true);
        StartCoroutine(WriteObjectiveText("从公车站接小孩，加满油箱，然后送他们到学校"));
    }
    private void Level5_Message()
    {
        Message_box.SetActive(true);
        Level_strt_UIMask.SetActive(true);
        StartCoroutine(WriteObjectiveText("把孩子从公共汽车站送到学校，然后把车停好"));
    }
    private void Level6_Message()
    {
        Message_box.SetActive(true);
        Level_strt_UIMask.SetActive(true);
        StartCoroutine(WriteObjectiveText("把孩子从公交车站接过来，再灌满油箱，然后把孩子送到游戏区"));
    }
    private void Level7_Message()
    {
        Message_box.SetActive(true);
        Level_strt_UIMask.SetActive(true);
        StartCoroutine(WriteObjectiveText("把孩子从游戏区接走然后送到家里"));
    }
    private void Level8_Message()
    {
        Message_box.SetActive(true);
        Level_strt_UIMask.SetActive(true);
        StartCoroutine(WriteObjectiveText("从公交车站站接孩子，把他们送到学校，然后加满油箱"));
    }

    IEnumerator WriteObjectiveText(string objectiveText)
    {
        // Types one character every 0.1 real seconds with the typewriter clip each time: the
        // 16-character level 1 text takes 1.6 seconds. Characters are appended to whatever
        // messageText already holds.
        for (int x = 0; x < objectiveText.Length; x++)
        {
            // Waiting in real time keeps the typing going even while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(0.1f);
            Message_box.GetComponent<AudioSource>().PlayOneShot(typeWriter);
            messageText.text = messageText.text + objectiveText[x];
        }


    }
    public void Pause()
    {
        Debug.Log("插屏");
        // Calls OnPause on the current Android activity through the UnityPlayer Java class; the
        // using blocks dispose both Java references.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("OnPause");
            }
        }
        sm.soundoff();
        Level_Complete_Image.SetActive(true);
        Pause_Dialouge_Box.GetComponent<Animation>().Play("ResumeDilougeAnim");
        gameObject.GetComponent<AudioSource>().PlayOneShot(Pausesound);
        // Stops the fuel drain while the pause dialog is up.
        tm.timebar = true;
        Pause_Dialouge_Box.SetActive(true);
        // Time is frozen one second later so the dialog animation and sound can play first; Resume
        // cancels this if pressed sooner.
        Invoke("PauseDelay", 1);
    }

    private void PauseDelay()
    {
        UI_Hide.SetActive(true);
        Time.timeScale = 0f;
    }

    public void Restart()
    {
        // Same Android call pattern as Pause, with the ChaPing method.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ChaPing");
            }
        }
        gameObject.GetComponent<AudioSource>().PlayOneShot(Buttonsound);
        Invoke("SoundDelay", 2f);
        UI_Hide.SetActive(false);
        Level_Complete_Image.SetActive(false);
        tm.timebar = false;
        // Reloading the scene reruns Awake, so the same stored LevelNo is played again.
        SceneManager.LoadScene("RCC City");

    }

    private void SoundDelay()
    {
        sm.soundon();
    }

    /// <summary>
    /// Undoes Pause, and a freeze it has not yet made: time runs again, fuel drains again, and camera
    /// audio returns one second later.
    /// </summary>
    public void Resume()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Buttonsound);
        
        Level_Complete_Image.SetActive(false);
        CancelInvoke("PauseDelay");
        // Invoke counts scaled time, so this waits for the timeScale reset below rather than the
        // frozen clock.
        Invoke("SoundDelay", 1);
        Time.timeScale = 1f;
        tm.timebar = false;
        UI_Hide.SetActive(false);
        Pause_Dialouge_Box.SetActive(false);
    }

    public void MainMenu()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Buttonsound);
        Level_Complete_Image.SetActive(false);
        Time.timeScale = 1f;
       
        UI_Hide.SetActive(false);
        
        tm.timebar = false;
        // LoadScene finishes on the next frame, so the Android call below still runs in this one.
        SceneManager.LoadScene("Main_Menu");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ChaPing");
            }
        }
    }
    public void Next()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ChaPing");
            }
        }
        gameObject.GetComponent<AudioSource>().PlayOneShot(Buttonsound);
        // Example: a stored level 3 becomes 4, while level 8 wraps to 1. The reloaded scene's
        // Awake then reads the new value.
        int nxtlevel = PlayerPrefs.GetInt("LevelNo");
        if (nxtlevel < 8)
        {
            PlayerPrefs.SetInt("LevelNo", nxtlevel + 1);
            Levels[1].SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("LevelNo", 1);
        }

        SceneManager.LoadScene("RCC City");
    }
    /// <summary>
    /// Stores the next level number as unlocked, unless a later one already is. After level 8 this
    /// writes 9, which LevelSelection treats as "all open" because it is not 8. The fuel drain is
    /// stopped so an empty tank can't also report failure.
    /// </summary>
    public void onComplete()
    {
        if (uservalue + 1 > PlayerPrefs.GetInt("UnlockLevels"))
        {
            PlayerPrefs.SetInt("UnlockLevels", uservalue + 1);
        }
        gameObject.GetComponent<AudioSource>().PlayOneShot(LevelCompleteSound);
       
        Level_Complete_Dialogbox.SetActive(true);
        UI_Hide.SetActive(true);
        tm.timebar = true;
        
    }
    /// <summary>
    /// Failure screen, called by the fuel gauge and the countdown when they run out: it shows the
    /// failed panel, mutes camera audio and freezes time two seconds later so the failure sound can
    /// play.
    /// </summary>
    public void LevelField()
    {
        Level_Field.SetActive(true);
        Level_Complete_Image.SetActive(true);
        sm.soundoff();
        gameObject.GetComponent<AudioSource>().PlayOneShot(LevelFieldSound);
        Invoke("FieldDelay", 2);
    }
    private void FieldDelay()
    {
        UI_Hide.SetActive(true);
        Time.timeScale = 0f;
    }
    /// <summary>
    /// Closes the objective box: the back animation gets one second before the box and its UI mask
    /// are hidden.
    /// </summary>
    public void Message_ok()
    {
        Message_Back.GetComponent<Animation>().Play("BackAnim");
        Invoke("ObjectiveDelay", 1f);
    }
    private void ObjectiveDelay()
    {
        Message_box.SetActive(false);
        Level_strt_UIMask.SetActive(false);
    }
}
