/*
 * Runs the game end to end through Program.Launch and Program.Step, the same typed lines the
 * example program reads, and checks screens, script fields, saved prefs and printed lines. Each
 * test gets a fresh empty PlayerPrefs file, its own captured console output and reset statics,
 * since Time, AudioListener and AdManager's count are static and outlive a test. For that reason
 * parallel test runs are turned off for the assembly. Times are in game seconds: "wait 1" runs 32
 * frames, and each other line runs one more.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scene that the example program builds, through its typed lines.
public class GameTests
{
    /// <summary>
    /// Collects everything printed, so tests can search the "sound:", "animation:", "open:" and
    /// "ad:" lines.
    /// </summary>
    StringWriter output = new StringWriter();

    public GameTests()
    {
        // A new empty file per test: no unlock or sound setting carries over, and an empty file
        // reads as no keys, so defaults apply.
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName());
        Console.SetOut(output);
        // Reset because tests such as the pause and sound ones change these statics, which a scene
        // reload does not touch.
        Time.timeScale = AudioListener.volume = 1;
        AdManager.adsShown = 0;
    }

    static UIManager UI => UIManager.instance;
    static SpawnLevels Spawn => SpawnLevels.instance;

    static void Play(params string[] lines)
    {
        Program.Launch();
        Run(lines);
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines) Program.Step(line);
    }

    [Fact]
    public void LaunchShowsTheMenuAtLevelOneForANewPlayer()
    {
        Play();
        Assert.True(UI.MainMenuscreen.activeSelf && !UI.InGameScreen.activeSelf);
        // LevelsUnlocked is unset, so GameManager's default of 1 is the level expected on the
        // menu.
        Assert.Equal("1", UI.LevelText.text);
        Assert.Equal(1, UI.progressBar.value);
    }

    [Fact]
    public void LevelSelectorStaysBetweenOneAndTheHighestUnlocked()
    {
        PlayerPrefs.SetInt("LevelsUnlocked", 2);
        Play("UIManager LevelDown", "UIManager LevelDown");
        Assert.Equal("1", UI.LevelText.text);
        Run("UIManager LevelUp", "UIManager LevelUp");
        Assert.Equal("2", UI.LevelText.text);
        // Splitting on n occurrences gives n + 1 pieces, so 3 means the pressed animation played
        // twice, expected only on the two steps that moved the selector.
        Assert.Equal(3, output.ToString().Split("animation: pressed").Length);
    }

    [Fact]
    public void SoundOffIsSavedAndComesBackOnTheNextLaunch()
    {
        Play("UIManager SoundOnOff");
        Assert.Equal((0, 1), (AudioListener.volume, PlayerPrefs.GetInt("SoundStatus")));
        Assert.True(UI.soundONButton.activeSelf && UI.soundONButton2.activeSelf);
        Assert.False(UI.soundOFFButton.activeSelf || UI.soundOFFButton2.activeSelf);
        // Volume is set back by hand before relaunching, so a 0 afterwards can only come from the
        // saved SoundStatus.
        AudioListener.volume = 1;
        Play();
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void SettingsAndHowToPlayScreensSwapWithTheMenu()
    {
        Play("UIManager Settingscreen");
        Assert.True(UI.settingsscreen.activeSelf && !UI.MainMenuscreen.activeSelf);
        Run("UIManager Settingscreen", "UIManager HowtoPlayscreen");
        Assert.True(UI.howtoplayScreen.activeSelf && !UI.MainMenuscreen.activeSelf);
        Run("UIManager HowtoPlayClose");
        Assert.True(UI.MainMenuscreen.activeSelf && !UI.howtoplayScreen.activeSelf);
    }

    [Fact]
    public void LinksOpenTheirPages()
    {
        Play("UIManager facebookB", "UIManager instagramB", "UIManager twitterB", "UIManager rateB", "UIManager websitebutton");
        // The rate and website buttons are checked by the itunes and examplestudio parts of their
        // URLs; each must appear in an https URL on an "open:" line.
        foreach (string page in new[] { "facebook", "instagram", "twitter", "itunes", "examplestudio" })
            Assert.Matches("open: https://[^ ]*" + page, output.ToString());
    }

    [Fact]
    public void GameStartSpawnsTheSelectedLevelOneSecondLaterWithItsColours()
    {
        Play("UIManager GameStart");
        Assert.True(UI.InGameScreen.activeSelf && UI.LevelComponents.activeSelf && UI.Ball.activeSelf && !UI.MainMenuscreen.activeSelf);
        // GameStart's own frame is too early; the level is expected only once "wait 1" has run 32
        // more frames.
        Assert.Null(Spawn.CurrentLevel);
        Run("wait 1");
        Assert.Equal("Level 1(Clone)", Spawn.CurrentLevel.name);
        Assert.Equal((2, 1, 0), (Spawn.greencubes, Spawn.redcubes, Spawn.bluecubes));
        // Level 1 is "2,1,0,0,0", green 2 and red 1; in colourList order green, blue, orange, red,
        // purple that switches on indices 0 and 3.
        Assert.Equal(new[] { true, false, false, true, false }, ball.instance.colourList.ConvertAll(c => c.IsActive));
        Assert.Contains(ball.instance.GetComponent<SpriteRenderer>().sprite.name, new[] { "green", "red" });
    }

    [Fact]
    public void AColourWithNoCubesLeftIsSwitchedOff()
    {
        Play("UIManager GameStart", "wait 1", "SpawnLevels greencubes 0");
        Assert.False(ball.instance.colourList[0].IsActive);
        Assert.True(ball.instance.colourList[3].IsActive);
    }

    [Fact]
    public void AClearedLevelSpawnsTheNextAndTheLastEndsTheGame()
    {
        // Clearing level 1's green and red should spawn Level 2 and save 2 as unlocked; level 2,
        // "0,1,3,0,1", is the last of three, so clearing its red, blue and purple ends the game.
        Play("UIManager GameStart", "wait 1", "SpawnLevels greencubes 0", "SpawnLevels redcubes 0", "wait 1");
        Assert.Equal("Level 2(Clone)", Spawn.CurrentLevel.name);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked"));
        Run("SpawnLevels redcubes 0", "SpawnLevels bluecubes 0", "SpawnLevels purplecubes 0");
        Assert.True(UI.GameCompleteScreen.activeSelf && !UI.InGameScreen.activeSelf);
        Assert.Equal("Level 2(Clone)", Spawn.CurrentLevel.name);
        // wait 1.9 runs 61 frames (1.906 s) and wait 0.1 three more, 64 frames or 2 s in all, so
        // the ad is expected between those two marks.
        Run("wait 1.9");
        Assert.Equal(0, AdManager.adsShown);
        Run("wait 0.1");
        Assert.Equal(1, AdManager.adsShown);
    }

    [Fact]
    public void ReplayingALowerLevelSavesNoUnlock()
    {
        PlayerPrefs.SetInt("LevelsUnlocked", 3);
        // Four levels with 3 unlocked; two LevelDown select level 1, whose one green cube is
        // cleared, so play moves to level 2, below the saved 3, which must stay.
        Program.Launch("0,0,0,0,0", "1,0,0,0,0", "1,0,0,0,0", "1,0,0,0,0");
        Run("UIManager LevelDown", "UIManager LevelDown", "UIManager GameStart", "wait 1", "SpawnLevels greencubes 0");
        Assert.Equal(2, Spawn.CurrentLevelNum);
        Assert.Equal(3, PlayerPrefs.GetInt("LevelsUnlocked"));
    }

    [Fact]
    public void RestartRebuildsTheLevelAndFromTheEleventhShowsAnAd()
    {
        Play("UIManager GameStart", "wait 1");
        GameObject level = Spawn.CurrentLevel;
        GameManager.instance.gameOver = true;
        // Ten restarts show no ad and the eleventh does; gameOver is set first so its reset can be
        // checked.
        for (int i = 0; i < 10; i++) Run("SpawnLevels Restart");
        Assert.Equal(0, AdManager.adsShown);
        Run("SpawnLevels Restart");
        Assert.Equal(1, AdManager.adsShown);
        Run("wait 1");
        // The old level reference compares equal to null once destroyed, through the stub's
        // Unity-style ==.
        Assert.True(level == null && Spawn.CurrentLevel != null);
        Assert.False(GameManager.instance.gameOver);
    }

    [Fact]
    public void ALostLevelReloadsStraightIntoPlayAndClearsTheRetryFlag()
    {
        // wait 0.7 runs 22 frames (0.6875 s); by then the reloaded scene is expected in play, not
        // at the menu, with GameStatus saved as 0.
        Play("UIManager GameStart", "wait 1", "UIManager EndGame", "wait 0.7");
        Assert.True(UI.InGameScreen.activeSelf && !UI.MainMenuscreen.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("GameStatus"));
        Run("wait 2");
        Assert.Equal("Level 1(Clone)", Spawn.CurrentLevel.name);
        Assert.Equal(1, AdManager.adsShown);
    }

    [Fact]
    public void PauseStopsTimeSoAPendingSpawnWaits()
    {
        // The stub advances Time.time by deltaTime times Time.timeScale, so a WaitForSeconds only
        // comes due while time runs; 2 paused seconds must not spawn the level.
        Play("UIManager GameStart", "UIManager PauseToggle", "wait 2");
        Assert.True(UI.pausescreen.activeSelf);
        Assert.Null(Spawn.CurrentLevel);
        Run("UIManager PauseToggle", "wait 1");
        Assert.NotNull(Spawn.CurrentLevel);
    }

    [Fact]
    public void ReturnToTheMainMenuRestoresTimeAndReloads()
    {
        Play("UIManager GameStart", "UIManager PauseToggle", "UIManager ReturnMainMenu", "wait 2");
        Assert.Equal(1, Time.timeScale);
        Assert.True(UI.MainMenuscreen.activeSelf && !UI.InGameScreen.activeSelf && !UI.pausescreen.activeSelf);
        Assert.Equal(1, AdManager.adsShown);
    }

    [Fact]
    public void LevelCompleteScreenThenNextLevel()
    {
        Play("UIManager GameStart", "wait 1", "UIManager LevelComplete", "wait 2");
        Assert.True(UI.LevelCompleteScreen.activeSelf && !UI.InGameScreen.activeSelf);
        Assert.Contains("sound: levelChange", output.ToString());
        Assert.Equal(1, AdManager.adsShown);
        GameObject level = Spawn.CurrentLevel;
        Run("UIManager NextLevel");
        Assert.True(UI.InGameScreen.activeSelf && !UI.LevelCompleteScreen.activeSelf);
        Run("wait 1");
        Assert.NotEqual(level, Spawn.CurrentLevel);
    }

    [Fact]
    public void DotsRunFromThePressToTheFingerStackPastTheFifthAndHideOnRelease()
    {
        // Pixel (540, 960) is the screen centre, world (0, 0); 924 is 384 pixels right, and 384 ×
        // 10 / 1920 = 2 world units. Dot 2 is expected at 0.8, two fifths of the way, and dots 5
        // to 39 stacked at the finger's 2.
        Play("UIManager GameStart", "trajectoryScript numberOfDots 50", "press 540 960", "drag 924 960");
        GameObject[] dots = ((trajectoryScript)Program.scripts["trajectoryScript"]).dots;
        Assert.Equal(0.8f, dots[2].transform.position.x, 3);
        Assert.Equal(2f, dots[5].transform.position.x, 3);
        Assert.Equal(2f, dots[39].transform.position.x, 3);
        Run("release");
        // release lifts the finger, and in that frame the dots are expected to hide.
        Assert.False(dots[0].activeInHierarchy);
    }
}
