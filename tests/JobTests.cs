// One test a job of ../shared/jobs.md, played through the example host as a player would: presses and
// waits typed as commands, then the scene's state read back.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Console.SetOut in the constructor routes every Engine.Print line here, so Said and Count
    /// search what a player would have seen and heard.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test. PlayerPrefs and
    /// Time.timeScale are static and would otherwise carry over from the test before. Host.Start
    /// reloads Main_Menu, which also drops any invokes and coroutines still pending.
    /// </summary>
    public JobTests()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Host.Start();
    }

    /// <summary>
    /// Each press runs one frame after its call, so a press followed by wait 0.9 has run 55 frames,
    /// not 54.
    /// </summary>
    static void Run(params string[] lines)
    {
        foreach (var line in lines)
            Host.Run(line);
    }

    static GameObject Find(string name) => Host.Find(name);
    /// <summary>
    /// Throws NullReferenceException when no object has that name.
    /// </summary>
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    /// <summary>
    /// Said is a substring match anywhere in the output, so it cannot tell one line from two; Count
    /// gives the exact number of lines equal to the text.
    /// </summary>
    bool Said(string line) => output.ToString().Contains(line);
    int Count(string line) => output.ToString().Split('\n').Count(l => l.Trim() == line);

    /// <summary>From the main menu through the level select into level n, all levels unlocked.</summary>
    static void Play(int n)
    {
        // Unlocking all eight lets any n be chosen. Wait 1.1 covers the menu's one-second delay
        // before the level select loads, and wait 0.1 gives the load queued by the choice its
        // frame.
        PlayerPrefs.SetInt("UnlockLevels", 8);
        Run("MainMenuScript.onPlay", "wait 1.1", "LevelSelection.OnLevelSelect " + n, "wait 0.1");
    }

    [Fact]
    public void PlayMutesTheMenuAndOpensTheLevelSelectOneSecondLater()
    {
        // The first wait lets Awake and Start run before the press. The press frame plus 54 frames
        // stays under one second of game time, so the scene must still be Main_Menu; six more
        // frames pass the second and the load that follows it.
        Run("wait 0.1", "MainMenuScript.onPlay", "wait 0.9");
        Assert.False(Get<AudioSource>("MainCam").enabled);
        Assert.True(Find("Load_Image").activeSelf);
        Assert.True(Said("activity: LoadingCha"));
        Assert.Equal("Main_Menu", Engine.Scene);
        Run("wait 0.1");
        Assert.Equal("LevelSelection_sir", Engine.Scene);
    }

    [Fact]
    public void RateUsAndMoreAppsPlayTheirAnimationsWithTheButtonSound()
    {
        Run("MainMenuScript.onRateus", "MainMenuScript.onMoreApp");
        Assert.True(Said("Rateus plays RateUsScale"));
        Assert.True(Said("Moreapp plays MoreAppScale"));
        // Count matches whole lines, so each of the two presses must play the sound once.
        Assert.Equal(2, Count("sound: buttonsound"));
    }

    [Fact]
    public void ExitAsksFirstAndNoOrCloseKeepsTheGame()
    {
        // After 0.9 s Rate_us is still hidden, and it appears in the next 0.1 s, so the panel
        // comes one second after the press. No hides it again one second later.
        Run("wait 0.1", "MainMenuScript.onExit", "wait 0.9");
        Assert.True(Said("Exit plays End"));
        Assert.False(Find("Rate_us").activeSelf);
        Run("wait 0.1");
        Assert.True(Find("Rate_us").activeSelf);
        Run("MainMenuScript.No", "wait 0.9");
        Assert.True(Find("Rate_us").activeSelf);
        Run("wait 0.1");
        Assert.False(Find("Rate_us").activeSelf);
        Assert.True(Get<AudioSource>("MainCam").enabled);
        // Close_button hides the panel with no wait, and neither it nor No sets Engine.Quit.
        Run("MainMenuScript.onExit", "wait 1", "MainMenuScript.Close_button");
        Assert.False(Find("Rate_us").activeSelf);
        Assert.False(Engine.Quit);
    }

    [Fact]
    public void YesQuitsOneSecondLater()
    {
        // Application.Quit only sets Engine.Quit, which Host.Main checks; it must stay false until
        // the full second after Yes has passed.
        Run("MainMenuScript.onExit", "wait 1", "MainMenuScript.Yes", "wait 0.9");
        Assert.False(Engine.Quit);
        Run("wait 0.1");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void AFirstRunOpensLevelOneOnlyAndAllEightHideTheUnlockButton()
    {
        Run("MainMenuScript.onPlay", "wait 1.1");
        Assert.False(Find("locks1").activeSelf);
        Assert.True(Find("locks2").activeSelf);
        // With no saved value, the first visit stores 1, leaving only level 1 open and the unlock
        // button shown.
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockLevels"));
        Assert.True(Find("levelunlockButton").activeSelf);
        PlayerPrefs.SetInt("UnlockLevels", 8);
        // Back takes two seconds to reach the menu; then Play's delay runs again before the select
        // is rebuilt with all eight unlocked.
        Run("LevelSelection.onBack", "wait 2", "MainMenuScript.onPlay", "wait 1.1");
        Assert.All(Enumerable.Range(1, 8), n => Assert.False(Find("locks" + n).activeSelf));
        Assert.False(Find("levelunlockButton").activeSelf);
    }

    [Fact]
    public void EveryOpenLevelCanBeChosen()
    {
        // Host.Start reloads the menu each time while PlayerPrefs keeps the unlock, so all eight
        // runs fit in one test.
        foreach (int n in Enumerable.Range(1, 8))
        {
            Host.Start();
            Play(n);
            Assert.Equal(n, PlayerPrefs.GetInt("LevelNo"));
            Assert.Equal("RCC City", Engine.Scene);
        }
    }

    [Fact]
    public void ALockedLevelOrPlayWithNoChoiceDoesNothing()
    {
        // On a first run level 2 is locked, so choosing it and pressing OnPlay leaves the scene as
        // it is. LevelNo stays at the 0 that GetInt gives for a missing key.
        Run("MainMenuScript.onPlay", "wait 1.1", "LevelSelection.OnLevelSelect 2", "LevelSelection.OnPlay", "wait 0.1");
        Assert.Equal("LevelSelection_sir", Engine.Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("LevelNo"));
        // This is shown by hand, outside a scene build, so SetActive prints a line; ok must hide
        // it again.
        Find("novideoDialouge").SetActive(true);
        Run("LevelSelection.ok", "LevelSelection.sounds");
        Assert.False(Find("novideoDialouge").activeSelf);
        Assert.True(Said("sound: butsound"));
    }

    [Fact]
    public void BackShowsLoadingAfterOneSecondAndTheMenuAfterTwo()
    {
        // Loading is shown by the one-second mark, but the menu loads only after two.
        Run("MainMenuScript.onPlay", "wait 1.1", "LevelSelection.onBack", "wait 1");
        Assert.True(Said("Back plays BackAnim"));
        Assert.True(Find("Loading").activeSelf);
        Assert.Equal("LevelSelection_sir", Engine.Scene);
        Run("wait 1");
        Assert.Equal("Main_Menu", Engine.Scene);
    }

    [Fact]
    public void ALevelPutsTheBusOnItsStartAndTypesItsObjectiveEvenWhilePaused()
    {
        Play(6);
        // Assert.Equal on these structs compares every float field, so the bus must sit exactly on
        // point 6's position and Euler angles.
        Assert.Equal(Find("Level_start_point6").transform.position, Find("Bus").transform.position);
        Assert.Equal(Find("Level_start_point6").transform.rotation, Find("Bus").transform.rotation);
        Assert.Same(Find("Bus").transform, Get<RCC_Camera>("RCcCamera").playerCar);
        Assert.True(Find("Levels6").activeSelf);
        // Only the chosen level's root may be active.
        Assert.Equal(1, Enumerable.Range(1, 8).Count(n => Find("Levels" + n).activeSelf));
        Run("wait 0.5");
        // The objective is typed over time; half a second in, only its first five characters show.
        Assert.Equal("把孩子从公", Get<Text>("messageText").text);
        // The pause sets timeScale to 0, yet the whole text appears within three seconds, so the
        // typing runs on real time. Invoke in this engine runs on game time and would have
        // stopped.
        Run("LevelManage.Pause", "wait 3");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("把孩子从公交车站接过来，再灌满油箱，然后把孩子送到游戏区", Get<Text>("messageText").text);
        Run("LevelManage.Resume");
        // Message_ok hides the box only one second later.
        Run("LevelManage.Message_ok", "wait 0.9");
        Assert.True(Find("Message_box").activeSelf);
        Run("wait 0.1");
        Assert.False(Find("Message_box").activeSelf);
        Assert.False(Find("Level_strt_UIMask").activeSelf);
    }

    [Fact]
    public void AnyOtherLevelNumberSetsUpNoLevel()
    {
        // LevelNo is set one past the eight levels, and the city loads without the menu. LoadScene
        // only queues the scene, so the first frame of wait 0.5 builds it.
        PlayerPrefs.SetInt("LevelNo", 9);
        UnityEngine.SceneManagement.SceneManager.LoadScene("RCC City");
        Run("wait 0.5");
        Assert.All(Enumerable.Range(1, 8), n => Assert.False(Find("Levels" + n).activeSelf));
        Assert.False(Find("Message_box").activeSelf);
    }

    [Fact]
    public void PauseFreezesOneSecondLaterAndResumeUndoesIt()
    {
        Play(1);
        // 0.9 s after Pause, the dialog and the mute have happened but timeScale is still 1; it
        // drops to 0 in the next 0.1 s.
        Run("LevelManage.Pause", "wait 0.9");
        Assert.True(Said("activity: OnPause"));
        Assert.False(Get<AudioSource>("RCcCamera").enabled);
        Assert.True(Find("Pause_Dialouge_Box").activeSelf);
        Assert.True(Get<Image_Timer>("Image_Timer").timebar);
        Assert.Equal(1, Time.timeScale);
        Run("wait 0.1");
        Assert.Equal(0, Time.timeScale);
        // At timeScale 0 the fuel gauge must not move over a whole second.
        float fuel = Get<Image>("Fuel_Filler").fillAmount;
        Run("wait 1");
        Assert.Equal(fuel, Get<Image>("Fuel_Filler").fillAmount);
        Run("LevelManage.Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find("Pause_Dialouge_Box").activeSelf);
        Assert.False(Get<Image_Timer>("Image_Timer").timebar);
        // The camera audio comes back one second after Resume, not at once.
        Run("wait 0.9");
        Assert.False(Get<AudioSource>("RCcCamera").enabled);
        Run("wait 0.1");
        Assert.True(Get<AudioSource>("RCcCamera").enabled);
        // A Resume half a second into a Pause must leave timeScale at 1 past the moment the freeze
        // was due, and must leave UI_Hide hidden.
        Run("LevelManage.Pause", "wait 0.5", "LevelManage.Resume", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find("UI_Hide").activeSelf);
    }

    [Fact]
    public void RestartReloadsTheLevelMainMenuLeavesAndNextWrapsAfterEight()
    {
        Play(8);
        // Restart reloads the same level; from 8, Next goes round to level 1 and then on to 2.
        Run("LevelManage.Restart", "wait 0.1");
        Assert.True(Find("Levels8").activeSelf);
        Run("LevelManage.Next", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNo"));
        Assert.True(Find("Levels1").activeSelf);
        Run("LevelManage.Next", "wait 0.1");
        Assert.True(Find("Levels2").activeSelf);
        Run("LevelManage.MainMenu", "wait 0.1");
        Assert.Equal("Main_Menu", Engine.Scene);
        // This test makes four presses, and four lines of that activity call are expected.
        Assert.Equal(4, Count("activity: ChaPing"));
    }

    [Fact]
    public void CompleteUnlocksTheNextLevelAndStopsTheFuel()
    {
        Play(4);
        // Completing level 4 with four unlocked raises the count to 5; with 7 already unlocked, a
        // second completion leaves 7.
        PlayerPrefs.SetInt("UnlockLevels", 4);
        Run("LevelManage.onComplete");
        Assert.Equal(5, PlayerPrefs.GetInt("UnlockLevels"));
        Assert.True(Said("sound: LevelCompleteSound"));
        Assert.True(Find("Level_Complete_Dialogbox").activeSelf);
        Assert.True(Get<Image_Timer>("Image_Timer").timebar);
        PlayerPrefs.SetInt("UnlockLevels", 7);
        Run("LevelManage.onComplete");
        Assert.Equal(7, PlayerPrefs.GetInt("UnlockLevels"));
    }

    [Fact]
    public void FailShowsTheScreenAndFreezesTwoSecondsLater()
    {
        Play(2);
        Run("LevelManage.LevelField", "wait 1.9");
        Assert.True(Find("Level_Field").activeSelf);
        Assert.False(Get<AudioSource>("RCcCamera").enabled);
        Assert.True(Said("sound: LevelFieldSound"));
        Assert.Equal(1, Time.timeScale);
        Run("wait 0.1");
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void FuelDrainsAndAnEmptyTankFailsOnce()
    {
        Play(1);
        var fuel = Get<Image>("Fuel_Filler");
        float before = fuel.fillAmount;
        Run("wait 1");
        // Sixty frames at 0.00005 each take 0.003 off the tank; precision 4 compares to four
        // decimal places.
        Assert.Equal(before - 60 * 0.00005f, fuel.fillAmount, 4);
        // 0.0002 empties in four frames at that drain; the frames left in the second must not fail
        // the level again.
        fuel.fillAmount = 0.0002f;
        Run("wait 1");
        Assert.Equal(0, fuel.fillAmount);
        Assert.True(Find("Level_Field").activeSelf);
        Assert.Equal(1, Count("sound: LevelFieldSound"));
    }

    [Fact]
    public void RefillingToFullFreesTheBusAndHidesTheStation()
    {
        Play(4);
        var fuel = Get<Image>("Fuel_Filler");
        fuel.fillAmount = 0.99f;
        Get<Rigidbody>("Bus").isKinematic = true;
        // FuelStation and Bus are passed as GameObject arguments by name. Six held calls lift the
        // tank above 0.99 without freeing the bus; twelve more must hide the station and free the
        // bus.
        Run("Image_Timer.Refill_Collider_False FuelStation", "hold 0.1 Image_Timer.Fuel_filler Bus");
        Assert.True(Find("FuelStation").activeSelf);
        Assert.True(fuel.fillAmount > 0.99f);
        Run("hold 0.2 Image_Timer.Fuel_filler Bus");
        Assert.False(Find("FuelStation").activeSelf);
        Assert.False(Get<Rigidbody>("Bus").isKinematic);
        Assert.False(Get<Image_Timer>("Image_Timer").timebar);
    }

    [Fact]
    public void TheCountdownShowsTheTimeBlinksAtTheEndAndFailsOnce()
    {
        Play(1);
        Run("wait 0.5");
        // With 119 of the countdown's 120 seconds left, the text reads 01 : 59 and the bar is
        // 119/120 full.
        Assert.Equal("01 : 59", Get<Text>("timeText").text);
        Assert.Equal(119f / 120, Get<Image>("timeBar").fillAmount, 4);
        // Host.Arguments parses the two numbers into setTime's parameters, and Host.Press prints
        // the string that getTime returns.
        Run("timer.setTime 0 20", "timer.pause", "timer.getTime");
        Assert.True(Said("timer.getTime returned 00 : 20"));
        // While paused the text blinks: its alpha is 0 now and 1 after 0.3 s.
        Assert.Equal(0, Get<Text>("timeText").color.a);
        Run("wait 0.3");
        Assert.Equal(1, Get<Text>("timeText").color.a);
        // A two-second countdown ends within 2.5 s and fails the level; three more seconds must
        // not fail it again.
        Run("timer.setTime 0 2", "timer.start", "wait 2.5");
        Assert.True(Get<timer>("timer").isEnd());
        Assert.True(Find("Level_Field").activeSelf);
        Run("wait 3");
        Assert.Equal(1, Count("sound: LevelFieldSound"));
    }

    [Fact]
    public void StopHoldsTheClockAndResetClearsIt()
    {
        Play(1);
        // stop after one second holds 01 : 59 through two more seconds; reset then clears it to 00
        // : 00.
        Run("wait 1", "timer.stop", "wait 2");
        Assert.Equal("01 : 59", Get<timer>("timer").getTime());
        Run("timer.reset");
        Assert.Equal("00 : 00", Get<timer>("timer").getTime());
    }

    [Fact]
    public void ResumeCarriesThePausedCountdownOn()
    {
        Play(1);
        // resume carries on from where pause held it, so two more seconds take 01 : 59 to 01 : 57.
        Run("wait 1", "timer.pause", "wait 2");
        Assert.Equal("01 : 59", Get<Text>("timeText").text);
        Run("timer.resume", "wait 2");
        Assert.Equal("01 : 57", Get<Text>("timeText").text);
    }

    [Fact]
    public void ReStartRunsTheSavedTimeToItsEndAgain()
    {
        Play(1);
        // After stop, reStart runs the two seconds set again: one second leaves 00 : 01, and 2.5 s
        // in all end it.
        Run("timer.stop", "timer.setTime 0 2", "timer.reStart", "wait 1");
        Assert.Equal("00 : 01", Get<Text>("timeText").text);
        Run("wait 1.5");
        Assert.True(Get<timer>("timer").isEnd());
        Assert.True(Find("Level_Field").activeSelf);
    }

    [Fact]
    public void ChangeControlStepsThroughTheModesAndSwapsTheWidgets()
    {
        Play(1);
        var buttons = Get<RCC_MobileButtons>("RCC_MobileButtons");
        // Each press moves to the next of three modes, 1, then 2, then back to 0, and swaps in
        // that mode's widget.
        Run("Custom_Change_Controller.ChangeControl");
        Assert.Equal(1, buttons.mode);
        Assert.True(Find("SteeringButton").activeSelf);
        Assert.False(Find("LeftRightButton").activeSelf);
        Run("Custom_Change_Controller.ChangeControl");
        Assert.Equal(2, buttons.mode);
        Assert.False(Find("SteeringButton").activeSelf);
        Assert.True(Find("LeftRightButton").activeSelf);
        Run("Custom_Change_Controller.ChangeControl");
        Assert.Equal(0, buttons.mode);
        Assert.True(Find("MobileTiltButton").activeSelf);
        Assert.False(Find("LeftRightButton").activeSelf);
    }

    [Fact]
    public void SoundManagerSwitchesTheCameraAudioAndPlaysTheHorn()
    {
        Play(1);
        Run("SoundManager.soundoff");
        Assert.False(Get<AudioSource>("RCcCamera").enabled);
        Run("SoundManager.soundon", "SoundManager.hornsounds");
        Assert.True(Get<AudioSource>("RCcCamera").enabled);
        Assert.True(Said("sound: hornsound"));
    }

    [Fact]
    public void TheMinimapGivesItsRadiusAndTurnsItsArrow()
    {
        Play(1);
        Run("InnerMap.getMapRadius", "MapArrow.rotate 0 0 45");
        // 50 is half the InnerMap height of 100 set in Scenes.City.
        Assert.True(Said("InnerMap.getMapRadius returned 50"));
        // The three numbers become one Quaternion through Quaternion.Euler, which the stub keeps
        // as exactly those angles.
        Assert.Equal(new Vector3(0, 0, 45), Find("MapArrow").transform.rotation.eulerAngles);
    }

    [Fact]
    public void ChildrenWalkFromTheStart()
    {
        Play(5);
        var animator = Get<Animator>("childWalk");
        // ToWalk must be set and speed must be 0.7 once the level has started.
        Assert.True(animator.parameters["ToWalk"]);
        Assert.Equal(0.7f, animator.speed);
    }

    [Fact]
    public void TheBusTurnsPlayerObjectsAndNothingElse()
    {
        Play(1);
        // Player1 is turned to 30 first, so its reset to 0 shows. Find reaches the Player and
        // Player1 under the active Levels1 root.
        Find("Player1").transform.localRotation = Quaternion.Euler(0, 30, 0);
        // Host.Press calls OnTriggerEnter even though it is not public. FuelStation is untagged,
        // so Player keeps its turn of 0.
        Run("Player.OnTriggerEnter FuelStation");
        Assert.Equal(new Vector3(0, 0, 0), Find("Player").transform.localRotation.eulerAngles);
        Run("Player.OnTriggerEnter Bus_Cube", "Player1.OnTriggerEnter Bus_Cube");
        Assert.Equal(new Vector3(0, 90, 0), Find("Player").transform.localRotation.eulerAngles);
        Assert.Equal(new Vector3(0, 0, 0), Find("Player1").transform.localRotation.eulerAngles);
        // With its own tag cleared, Player keeps its 10-degree turn, so the turn depends on the
        // tag of the object being turned.
        Find("Player").tag = "Untagged";
        Find("Player").transform.localRotation = Quaternion.Euler(0, 10, 0);
        Run("Player.OnTriggerEnter Bus_Cube");
        Assert.Equal(new Vector3(0, 10, 0), Find("Player").transform.localRotation.eulerAngles);
    }
}
