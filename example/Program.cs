// Does the Unity editor's part and no more: builds the game's one scene from the scripts, with the
// level prefabs given on the command line, and turns typed lines into frames, touches and clicks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// One frame of game time, 1/32 s; as a power of two it is exact in float, so "wait 1" is
    /// exactly 32 frames, and Launch's 2 * FrameTime prints as 0.0625 and runs 2 frames.
    /// </summary>
    public const float FrameTime = 1f / 32;
    /// <summary>
    /// Each script of the current scene by its class name, for Step's commands and Show; Add
    /// overwrites an entry whenever the scene is rebuilt, so the names reach the newest copies.
    /// </summary>
    public static Dictionary<string, MonoBehaviour> scripts = new();
    /// <summary>
    /// Index order matches ball.colourList (green, blue, orange, red, purple), which differs from
    /// the green,red,blue,orange,purple order of a level argument.
    /// </summary>
    static readonly string[] colourNames = { "green", "blue", "orange", "red", "purple" };
    /// <summary>
    /// Kept because BuildScene runs again on every scene load and must make the same level prefabs
    /// each time.
    /// </summary>
    static string[] levels;

    public static void Main(string[] args)
    {
        Launch(args);
        Console.WriteLine(Show());
        // Reads until end of input; each line is run and the visible state printed, and a failing
        // line only prints why, so the session goes on.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try
            {
                Step(line);
                Console.WriteLine(Show());
            }
            catch (Exception e)
            {
                // A method called through reflection wraps its exception in a
                // TargetInvocationException, so the inner one carries the real message.
                Console.WriteLine("cannot do \"" + line + "\": " + (e.InnerException ?? e).Message);
            }
        }
    }

    // Each argument is one level prefab's cube counts, green,red,blue,orange,purple; Levels[0] first.
    public static void Launch(params string[] args)
    {
        // float.Parse and float-to-string both follow the current culture; invariant makes "1.9"
        // parse and 0.0625 print with a dot on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        levels = args.Length > 0 ? args : new[] { "0,0,0,0,0", "2,1,0,0,0", "0,1,3,0,1" };
        SceneManager.Register("Game", BuildScene);
        // LoadScene only marks the scene; the first frame's end builds it, and the second frame
        // runs its scripts' Awake, Start and Update, hence the two-frame wait.
        SceneManager.LoadScene("Game");
        Step("wait " + 2 * FrameTime);
    }

    public static void Step(string line)
    {
        // Empty entries are dropped so extra spaces do no harm; a blank line leaves word empty,
        // and word[0] throws into Main's catch.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word[0] == "wait")
        {
            // Seconds become whole frames: 1.9 / 0.03125 = 60.8, rounded to 61 frames; "wait"
            // returns before the single frame at the end of Step.
            for (int i = (int)Math.Round(float.Parse(word[1]) / FrameTime); i > 0; i--)
                PlayerLoop.Frame(FrameTime);
            return;
        }
        // press and drag hold the finger, release lifts it; without coordinates the last position
        // is kept, so a bare "release" lifts where the finger was. Coordinates are pixels of the
        // 1080 by 1920 camera.
        if (word[0] == "press" || word[0] == "drag" || word[0] == "release")
            Input.SetFinger(word[0] != "release", word.Length > 2 ? new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0) : Input.mousePosition);
        else
        {
            // Otherwise the line names a script and a public member: "SpawnLevels greencubes 0"
            // sets an int field, any other shape such as "UIManager LevelDown" calls the method of
            // that name with the remaining words as int arguments, and an unknown name throws for
            // Main to print.
            MonoBehaviour script = scripts[word[0]];
            var field = script.GetType().GetField(word[1]);
            if (field != null && word.Length == 3)
                field.SetValue(script, int.Parse(word[2]));
            else
                script.GetType().GetMethod(word[1]).Invoke(script, word.Skip(2).Select(n => (object)int.Parse(n)).ToArray());
        }
        // One frame after each command lets Update see a press or release before Input.EndFrame
        // clears it, and lets the command's changes play out once.
        PlayerLoop.Frame(FrameTime);
    }

    // What the player would see.
    public static string Show()
    {
        UIManager ui = (UIManager)scripts["UIManager"];
        SpawnLevels spawn = (SpawnLevels)scripts["SpawnLevels"];
        ball playerBall = (ball)scripts["ball"];
        // Only screens and buttons active in the hierarchy are listed, so a sound button shows
        // only while its own Settings or Pause screen is up.
        GameObject[] shown = { ui.MainMenuscreen, ui.InGameScreen, ui.howtoplayScreen, ui.settingsscreen, ui.pausescreen, ui.GameCompleteScreen, ui.GameOverScreen, ui.LevelCompleteScreen, ui.soundONButton, ui.soundOFFButton, ui.soundONButton2, ui.soundOFFButton2 };
        // Null until something sets the ball's sprite, and then shown as "-".
        Sprite colour = playerBall.GetComponent<SpriteRenderer>().sprite;
        return "[" + string.Join(" ", shown.Where(s => s.activeInHierarchy).Select(s => s.name)) + "] level text " + ui.LevelText.text
            + " | level " + spawn.CurrentLevelNum + " cubes " + string.Join(",", spawn.greencubes, spawn.redcubes, spawn.bluecubes, spawn.orangecubes, spawn.purplecubes)
            + " | ball " + (colour == null ? "-" : colour.name) + " of " + string.Join(",", colourNames.Where((n, i) => playerBall.colourList[i].IsActive))
            + " | volume " + AudioListener.volume + " | time " + Time.timeScale
            + " | dots " + string.Join(" ", ((trajectoryScript)scripts["trajectoryScript"]).dots.Where(d => d != null && d.activeInHierarchy).Select(d => (Vector2)d.transform.position));
    }

    static T Add<T>(GameObject on) where T : MonoBehaviour, new()
    {
        T script = on.AddComponent<T>();
        scripts[typeof(T).Name] = script;
        return script;
    }

    /// <summary>
    /// Objects start inactive unless asked; each one joins the scene list when constructed, so its
    /// scripts run from the next frame once it and its parents are active.
    /// </summary>
    static GameObject Make(string name, bool active = false, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        made.SetActive(active);
        if (parent != null) made.transform.parent = parent.transform;
        return made;
    }

    // The scene, as the editor would set it up.
    public static void BuildScene()
    {
        // Objects enter the scene list in the order made here, and each frame calls Awake, Start
        // and Update in that order, so moving a line changes which script sees another's state
        // first.
        Add<GameManager>(Make("GameManager", true));
        Add<AdManager>(Make("AdManager", true));
        AudioManager audio = Add<AudioManager>(Make("AudioManager", true));
        // Each sound is an AudioSource on its own child named after it, since AudioManager.Play
        // finds a source by its object's name.
        audio.sounds = new[] { "click", "startGame", "levelChange" }.Select(n => Make(n, true, audio.gameObject).AddComponent<AudioSource>()).ToArray();
        GameObject cam = Make("Main Camera", true);
        // At the origin, so the screen's centre, pixel (540, 960), is world (0, 0).
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();

        // Started before UIManager, so a retry's level does not rest on UIManager.Start running first.
        SpawnLevels spawn = Add<SpawnLevels>(Make("SpawnLevels", true));
        spawn.camAnim = cam.AddComponent<Animator>();
        // Each argument becomes a prefab "Level i" holding its counts: "2,1,0,0,0" gives 2 green
        // and 1 red; fewer than five numbers throws while the scene is built.
        spawn.Levels = levels.Select((counts, i) =>
        {
            int[] n = counts.Split(',').Select(int.Parse).ToArray();
            GameObject prefab = GameObject.Prefab("Level " + i);
            levelManager cubes = prefab.AddComponent<levelManager>();
            (cubes.greencubes, cubes.redcubes, cubes.bluecubes, cubes.orangecubes, cubes.purplecubes) = (n[0], n[1], n[2], n[3], n[4]);
            return prefab;
        }).ToArray();

        // Made inactive, so ball's Awake, which sets ball.instance, waits until the ball's object
        // is switched on.
        ball playerBall = Add<ball>(Make("ball"));
        playerBall.gameObject.AddComponent<SpriteRenderer>();
        // Sprites are named by colour so Show can print them; every IsActive starts false.
        playerBall.colourList = colourNames.Select(n => new BallColour { sprite = new Sprite { name = n } }).ToList();

        UIManager ui = Add<UIManager>(Make("UIManager", true));
        // Only the main menu starts active; the sound buttons are active themselves but hidden
        // while their parent screen is off.
        ui.MainMenuscreen = Make("MainMenu", true);
        ui.InGameScreen = Make("InGame");
        ui.howtoplayScreen = Make("HowToPlay");
        ui.settingsscreen = Make("Settings");
        ui.pausescreen = Make("Pause");
        ui.GameCompleteScreen = Make("GameComplete");
        ui.GameOverScreen = Make("GameOver");
        ui.LevelCompleteScreen = Make("LevelComplete");
        ui.soundONButton = Make("SoundOn", true, ui.settingsscreen);
        ui.soundOFFButton = Make("SoundOff", true, ui.settingsscreen);
        ui.soundONButton2 = Make("SoundOn2", true, ui.pausescreen);
        ui.soundOFFButton2 = Make("SoundOff2", true, ui.pausescreen);
        // One object carries both the level number's Text and its Animator.
        GameObject levelText = Make("LevelText", true, ui.MainMenuscreen);
        ui.CurrentLevelText = levelText.AddComponent<Animator>();
        ui.LevelText = levelText.AddComponent<Text>();
        ui.progressBar = Make("ProgressBar", true, ui.MainMenuscreen).AddComponent<Slider>();
        ui.Ball = playerBall.gameObject;
        ui.LevelComponents = Make("LevelComponents");

        // On LevelComponents, so aiming starts with play; the dots are its children.
        trajectoryScript aim = Add<trajectoryScript>(ui.LevelComponents);
        aim.numberOfDots = 8;
        aim.initialDotSize = 1;
        aim.dots = new GameObject[40];
        GameObject dots = Make("Trajectory Dots", true, ui.LevelComponents);
        // The dot objects sit under an active holder, so they can show only while LevelComponents
        // is active.
        for (int i = 0; i < 40; i++)
            Make("Dot (" + i + ")", true, dots);
    }
}
