// The three scenes that the scripts load by name, built in code as the Inspector would wire them:
// each script's object is named after its script, the other objects after the fields that hold them.
// Missing art is blank: clips have only their names.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Engine.Load calls this after it has emptied the object list, so each build starts from
    /// nothing. A name that matches none of the three prints a line and leaves the scene empty, and
    /// Engine.Load still reports it loaded.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "Main_Menu")
            MainMenu();
        else if (scene == "LevelSelection_sir")
            LevelSelect();
        else if (scene == "RCC City")
            City();
        else
            Engine.Print("no scene " + scene);
    }

    static void MainMenu()
    {
        // The fields below are filled right after the objects exist and before any frame runs.
        // Awake and Start come only from Engine.Frame, so the script finds them wired when it
        // wakes.
        var menu = Make("MainMenuScript", typeof(MainMenuScript), typeof(AudioSource)).GetComponent<MainMenuScript>();
        // Off hides these while Engine.Building is set, so no "hidden" line is printed for them.
        menu.Rate_us = Off(Make("Rate_us"));
        menu.Load_Image = Off(Make("Load_Image"));
        menu.Exit = Make("Exit", typeof(Animation));
        menu.ExitNo = Make("ExitNo", typeof(Animation));
        menu.ExitYes = Make("ExitYes", typeof(Animation));
        menu.Rateus = Make("Rateus", typeof(Animation));
        menu.Moreapp = Make("Moreapp", typeof(Animation));
        menu.PlayAnim = Make("PlayAnim", typeof(Animation));
        menu.buttonsound = Clip("buttonsound");
        menu.Pausesound = Clip("Pausesound");
        // Camera() tags MainCam "MainCamera" and gives it an AudioSource, which is the source the
        // tests read when they check for muting.
        menu.MainCam = Camera("MainCam");
        menu.removeAdButton = Make("removeAdButton");
        Make("SoundManager", typeof(SoundManager));
    }

    static void LevelSelect()
    {
        var select = Make("LevelSelection", typeof(LevelSelection)).GetComponent<LevelSelection>();
        select.levelunlockButton = Make("levelunlockButton");
        // Eight Image buttons named Level1 to Level8, in array order, so Level[0] is level 1.
        select.Level = Enumerable.Range(1, 8).Select(n => Make("Level" + n, typeof(Image))).ToArray();
        // Each lock is made a child of its level button and numbered from the zero-based index
        // plus one: index 0 gives locks1 under Level1.
        select.locks = select.Level.Select((level, i) => Make("locks" + (i + 1), level)).ToArray();
        select.Loading = Off(Make("Loading"));
        select.Back = Make("Back", typeof(Animation));
        select.butsound = Clip("butsound");
        select.novideoDialouge = Off(Make("novideoDialouge"));
        Camera("MainCamera");
    }

    static void City()
    {
        var level = Make("LevelManage", typeof(LevelManage), typeof(AudioSource)).GetComponent<LevelManage>();
        // All eight level roots start hidden, and each holds a childWalk, a Player and a Player1.
        // The scene therefore has eight objects of each of these names, and Host.Find reaches the
        // one under the shown level because it prefers active objects.
        level.Levels = Enumerable.Range(1, 8).Select(n => Off(LevelRoot("Levels" + n))).ToArray();
        level.Level_start_point = Enumerable.Range(1, 8).Select(n => Make("Level_start_point" + n)).ToArray();
        foreach (var (point, n) in level.Level_start_point.Select((point, i) => (point, i + 1)))
        {
            // Each start point gets its own place and heading, so a test can tell which one the
            // bus was put on: n = 6 gives (600, 0, 60) and a yaw of 270.
            point.transform.position = new Vector3(100 * n, 0, 10 * n);
            point.transform.rotation = Quaternion.Euler(0, 45 * n, 0);
        }
        level.Bus = Make("Bus", typeof(Rigidbody));
        // The bus's trigger box is a child of Bus tagged "Bus_Cube"; presses pass it by name as
        // the collider that enters a Player.
        Make("Bus_Cube", level.Bus, typeof(Collider)).tag = "Bus_Cube";
        level.UI_Hide = Off(Make("UI_Hide"));
        level.Level_Complete_Dialogbox = Off(Make("Level_Complete_Dialogbox"));
        level.Level_Complete_Image = Off(Make("Level_Complete_Image"));
        // Besides RCC_Camera, Camera() adds a Camera, an AudioSource and the MainCamera tag;
        // SoundManager is given this same object below.
        level.RCcCamera = Camera("RCcCamera", typeof(RCC_Camera));
        level.Pause_Dialouge_Box = Off(Make("Pause_Dialouge_Box", typeof(Animation)));
        level.LevelCompleteSound = Clip("LevelCompleteSound");
        level.LevelFieldSound = Clip("LevelFieldSound");
        level.Pausesound = Clip("Pausesound");
        level.Buttonsound = Clip("Buttonsound");
        level.typeWriter = Clip("typeWriter");
        level.Level_Field = Off(Make("Level_Field"));
        // Message_box is hidden, so messageText and Message_Back, made under it next, are inactive
        // in the hierarchy until it is shown.
        level.Message_box = Off(Make("Message_box", typeof(AudioSource)));
        level.messageText = Make("messageText", level.Message_box, typeof(Text)).GetComponent<Text>();
        level.Message_Back = Make("Message_Back", level.Message_box, typeof(Animation));
        level.Level_strt_UIMask = Off(Make("Level_strt_UIMask"));

        var sound = Make("SoundManager", typeof(SoundManager)).GetComponent<SoundManager>();
        sound.Horn = Make("Horn", typeof(AudioSource));
        sound.hornsound = Clip("hornsound");
        sound.RccCam = level.RCcCamera;

        var fuel = Make("Image_Timer", typeof(Image_Timer)).GetComponent<Image_Timer>();
        fuel.Time_Image = Make("Time_Image", typeof(Image)).GetComponent<Image>();
        fuel.Fuel_Filler = Make("Fuel_Filler", typeof(Image)).GetComponent<Image>();
        // A bare collider with no script; tests hand it to presses as an argument and check
        // whether it has been hidden.
        Make("FuelStation", typeof(Collider));

        var clock = Make("timer", typeof(timer)).GetComponent<timer>();
        // With these values the tests expect timeText to read 01 : 59 once a level has run about
        // half a second.
        clock.check = true;
        clock.minutes = 2;
        clock.timeBar = Make("timeBar", typeof(Image)).GetComponent<Image>();
        clock.timeText = Make("timeText", typeof(Text)).GetComponent<Text>();

        var control = Make("Custom_Change_Controller", typeof(Custom_Change_Controller)).GetComponent<Custom_Change_Controller>();
        // No field here holds this object; the test reads its mode straight from it.
        Make("RCC_MobileButtons", typeof(RCC_MobileButtons));
        // Of the three control widgets, only LeftRightButton starts shown.
        control.SteeringButton = Off(Make("SteeringButton"));
        control.LeftRightButton = Make("LeftRightButton");
        control.MobileTiltButton = Off(Make("MobileTiltButton"));
        control.SteeringWheel = Make("SteeringWheel");
        control.LeftMove = Make("LeftMove");
        control.RightMove = Make("RightMove");

        // Listing RectTransform among the types makes the GameObject constructor use it as the
        // transform, which is why this cast holds. A size of 200 by 100 gives local corners at x
        // ±100 and y ±50.
        var map = (RectTransform)Make("InnerMap", typeof(RectTransform), typeof(Image), typeof(InnerMap)).transform;
        map.width = 200;
        map.height = 100;
        Make("MapArrow", typeof(RectTransform), typeof(Image), typeof(MapArrow));
    }

    /// <summary>A level's root with its walking child and the two objects the bus turns.</summary>
    static GameObject LevelRoot(string name)
    {
        var root = Make(name);
        // Every level gets the same three children; Player and Player1 differ only in name and
        // tag.
        Make("childWalk", root, typeof(childWalk), typeof(Animator));
        Make("Player", root, typeof(rotateOther), typeof(Collider)).tag = "Player";
        Make("Player1", root, typeof(rotateOther), typeof(Collider)).tag = "Player1";
        return root;
    }

    /// <summary>
    /// A new GameObject adds itself to Engine.Objects in its constructor, so making it is all it
    /// takes to put it in the scene being built.
    /// </summary>
    static GameObject Make(string name, params Type[] components) => new GameObject(name, components);

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        var child = new GameObject(name, components);
        // parent must be non-null, because SetParent reads from it.
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>A camera tagged "MainCamera", with its AudioSource.</summary>
    static GameObject Camera(string name, params Type[] components)
    {
        // The extra types go first, then Camera and AudioSource. UnityEngine.Camera is written in
        // full because inside this class the bare name Camera means this method.
        var camera = Make(name, components.Concat(new[] { typeof(UnityEngine.Camera), typeof(AudioSource) }).ToArray());
        camera.tag = "MainCamera";
        return camera;
    }

    static GameObject Off(GameObject o)
    {
        o.SetActive(false);
        return o;
    }

    /// <summary>
    /// A clip carries only a name, which is what AudioSource.PlayOneShot prints.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };
}
