using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A simple C# class that allows you to easily create timer of Cutscenes, Lap counters or even Countdowns(:
/// </summary>
public class timer : MonoBehaviour
{
    /// <summary>
    /// current minutes!
    /// </summary>
    public int minutes, seconds;
    /// <summary>
    /// When check is set, the countdown starts by itself from the Inspector minutes and seconds.
    /// </summary>
    public bool check;
    int minutesBackup,
    secondsBackup;
    bool Stop;
    bool End;
    float actual, remaining;
    public Image timeBar;
    public Text timeText;
    LevelManage lm;

    /// <summary>
    /// rollover gates the seconds-to-minutes rollover and endCheck stops the end check from firing
    /// again. Both are 1 while running and 2 once stopped.
    /// </summary>
    int mod, rollover = 1, endCheck = 1;
    /// <summary>
    /// This function allows you to set some minutes and seconds...just that. 
    /// </summary>
    /// <param name="minutes">Voilla! minutes...</param>
    /// <param name="seconds">Plus...seconds.</param>
    public void setTime(int minutes, int seconds)
    {
        this.minutes = minutes;
        this.seconds = seconds;
        minutesBackup = minutes;
        secondsBackup = seconds;
        if (timeBar != null)
        {
            timeBar.fillAmount = 1;
        }


    }
    bool enddialouge = true;
    void Start()
    {
        lm = FindObjectOfType<LevelManage>();
        enddialouge = true;
        minutesBackup = minutes;
        secondsBackup = seconds;
        if (check)
        {
            setTime(minutes, seconds);
            start();
        }
        minutes = getMinute();
        seconds = getSecond();
        // actual is the total in seconds and the base for the bar. For example, 2:30 gives 150,
        // and at 1:15 the bar shows 75/150 = 0.5.
        actual = ((minutes * 60) + seconds);
        remaining = actual;
    }

    void Update()
    {
        minutes = getMinute();
        seconds = getSecond();
        remaining = ((minutes * 60) + seconds);
        // enddialouge makes the failure screen appear only once per run; start() sets it back.
        if (isEnd() && enddialouge)
        {
            lm.LevelField();
            enddialouge = false;
        }
        // Once the clock reaches 0:00, it clamps, marks the end and cancels ticking.
        if (minutes <= 0 && seconds <= 0 && endCheck == 1)
        {
            minutes = 0;
            seconds = 0;
            Stop = true;
            End = true;
            rollover = 2;
            endCheck = 2;
            CancelInvoke("timeStart");
        }
        // Borrows a minute when seconds reach 0. For example, 2:00 becomes 1:60, so the next tick
        // shows 1:59.
        if (seconds == 0 && rollover == 1)
        {
            seconds = 60;
            minutes--;
        }
    }

    /// <summary>
    /// Called once per second through InvokeRepeating with a 0.5 s first delay. It runs on scaled
    /// time, so it stops while timeScale is 0.
    /// </summary>
    void timeStart()
    {
        seconds--;
        if (timeText != null)
        {
            timeText.text = getTime();
        }

        minutes = getMinute();
        seconds = getSecond();
        remaining = ((minutes * 60) + seconds);


        if (timeBar != null)
        {
            timeBar.fillAmount = remaining / actual;
        }

    }

    public bool isEnd()
    {
        return End;
    }
    public void start()
    {
        enddialouge = true;
        endCheck = 1;
        rollover = 1;
        End = false;
        InvokeRepeating("timeStart", 0.5f, 1f);
    }
    /// <summary>
    /// Restores the values last set by setTime or Start and runs the countdown again as start() does.
    /// </summary>
    public void reStart()
    {
        print("restrt");
        CancelInvoke("timeStart");
        minutes = minutesBackup;
        seconds = secondsBackup;
        print(minutes);
        print(minutesBackup);
        start();

    }
    public void stop()
    {

        CancelInvoke("timeStart");
        rollover = 2;
        endCheck = 2;
    }
    public void pause()
    {
        CancelInvoke("timeStart");
    }
    public void resume()
    {
        Stop = false;
        InvokeRepeating("timeStart", 0.5f, 1f);
    }
    public void reset()
    {
        minutes = 0;
        seconds = 0;
    }

    public int getSecond()
    {
        return seconds;

    }
    public int getMinute()
    {
        return minutes;
    }

    /// <summary>
    /// Pads to two digits, so 5 minutes 7 seconds reads "05 : 07".
    /// </summary>
    public string getTime()
    {
        string Minute;
        if (getMinute() < 10)
        {
            Minute = "0" + getMinute();
        }
        else
        {
            Minute = string.Empty + getMinute();
        }

        string Second;
        if (getSecond() < 10)
        {
            Second = "0" + getSecond();
        }
        else
        {
            Second = string.Empty + getSecond();
        }

        // In the last 30 seconds, each call hides the text and bar, and fade shows them again 0.3
        // s later, so they blink once per tick.
        if (getSecond() < 30 && getMinute() == 0)
        {
            if (timeText != null)
            {
                Color tmp = timeText.color;
                tmp.a = 0f;
                timeText.color = tmp;
            }
            if (timeBar != null)
            {
                Color tmp = timeBar.color;
                tmp.a = 0f;
                timeBar.color = tmp;
            }



            Invoke("fade", 0.3f);
        }
        return Minute + " : " + Second;


    }
    void fade()
    {
        if (timeText != null)
        {
            Color tmp = timeText.color;
            tmp.a = 1f;
            timeText.color = tmp;
        }
        if (timeBar != null)
        {
            Color tmp = timeBar.color;
            tmp.a = 1f;
            timeBar.color = tmp;
        }

    }
}
