/*
 * Drives the menus and in-game screens and keeps two values in PlayerPrefs: SoundStatus and
 * GameStatus. A retry or lost level writes GameStatus 1 and reloads the scene. On the next Start
 * that flag is cleared and GameStart runs at once, skipping the main menu and passing
 * currentLevelNumber to SpawnLevels. The level selector keeps currentLevelNumber between 1 and
 * GameManager's unlocked level. Other handlers toggle panels, pause through Time.timeScale,
 * schedule full-screen ads and open external pages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{

    public GameObject MainMenuscreen, InGameScreen, howtoplayScreen, settingsscreen, pausescreen, GameCompleteScreen, GameOverScreen, LevelCompleteScreen,soundONButton,soundOFFButton,soundONButton2,soundOFFButton2;
    public Animator CurrentLevelText;
    public GameObject Ball, LevelComponents, howToPlayObjects;
    public static int Ammo;
    public Text AmmoText;
    public bool GameStarted;
    public bool isSound = true;
    public int GameStatus;
    public int SoundStatus;
    public Slider progressBar;
    public int currentLevelNumber;
    public Text LevelText;
    public Animator menuanim;
    public Animator menuobjetsanim;
    

    /// <summary>
    /// Singleton: Awake keeps the first instance and destroys the GameObject of any later
    /// duplicate.
    /// </summary>
    public static UIManager instance;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    void Start()
    {
        // GetInt returns 0 for a missing key, so a first launch takes the else branches below.
        SoundStatus = PlayerPrefs.GetInt("SoundStatus");
        GameStatus = PlayerPrefs.GetInt("GameStatus");
        Debug.Log(GameStatus);

        // SoundOnOff inverts isSound, so each branch sets the opposite of the result. A stored 1
        // sets isSound true, and SoundOnOff then mutes and stores 1 again. Any other value ends
        // with volume 1 and stores 2.
        if (SoundStatus == 1) {
            isSound = true;
            SoundOnOff();
        } else
        {
            isSound = false;
            SoundOnOff();
        }

        // The level selector starts on the highest unlocked level, which a retry also plays.
        currentLevelNumber = GameManager.instance.Levelunlocked;

        if (GameStatus == 1)
        {
            // The flag is cleared before starting, so a later normal launch or a return to the
            // menu opens the main menu.
            PlayerPrefs.SetInt("GameStatus", 0);
            // Time.timeScale survives scene loads, so normal speed is restored in case the reload
            // happened while paused.
            Time.timeScale = 1f;
            GameStart();
        }
        else
        {
            GameStarted = false;
        }

        LevelText.text = currentLevelNumber.ToString();
        progressBar.value = GameManager.instance.Levelunlocked;
    }

    /// <summary>
    /// The level itself appears only after the one-second wait in SpawnLevels.SpawnNextLevel.
    /// </summary>
    public void GameStart()
    {
        AudioManager.instance.Play("startGame");
        MainMenuscreen.SetActive(false);
        InGameScreen.SetActive(true);
        LevelComponents.SetActive(true);
        Ball.SetActive(true);
        GameStarted = true;
        SpawnLevels.instance.startGame(currentLevelNumber);
        Ball.SetActive(true);
    }

    public void PauseToggle()
    {
        AudioManager.instance.Play("click");
        // A timeScale of 0 freezes physics and WaitForSeconds coroutines while paused, but Update
        // methods keep running.
        pausescreen.SetActive(!pausescreen.activeSelf);

        if (pausescreen.activeSelf)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }


    public void ReturnMainMenu()
    {
        Time.timeScale = 1;
        AudioManager.instance.Play("click");
        // Shown at once: the reload below would end a delayed ad along with this object.
        AdManager.instance.ShowFullAd();
        GameManager.instance.hasGameStarted = false;
        // GameStatus is still 0 here, so the reloaded scene opens on the main menu.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Settingscreen()
    {
        AudioManager.instance.Play("click");
        settingsscreen.SetActive(!settingsscreen.activeSelf);
        // Both panels are flipped, so pressing from the menu shows settings and pressing again
        // restores the menu.
        MainMenuscreen.SetActive(!MainMenuscreen.activeSelf);
    }

    public void HowtoPlayscreen()
    {
        AudioManager.instance.Play("click");
        MainMenuscreen.SetActive(false);
        howtoplayScreen.SetActive(true);
    }

    public void HowtoPlayClose()
    {
        AudioManager.instance.Play("click");
        howtoplayScreen.SetActive(false);
        MainMenuscreen.SetActive(true);
    }

    public void LevelUp()
    {
        // The upper bound is the unlocked level; with 3 unlocked, the selector moves between 1 and
        // 3.
        if (currentLevelNumber < GameManager.instance.Levelunlocked)
        {
            AudioManager.instance.Play("click");
            CurrentLevelText.SetTrigger("pressed");
            currentLevelNumber++;
            LevelText.text = currentLevelNumber.ToString();
        }
    }
    public void LevelDown()
    {
        if (currentLevelNumber > 1)
        {
            AudioManager.instance.Play("click");
            CurrentLevelText.SetTrigger("pressed");
            currentLevelNumber--;
            LevelText.text = currentLevelNumber.ToString();
        }
    }

    public void EndGame() //Level Lost
    {
        GameStarted = false;
        // Shown at once, as Retry's reload would end a delayed ad along with this object.
        AdManager.instance.ShowFullAd();
        StartCoroutine(restartLevel());
    }

    IEnumerator restartLevel()
    {
        // Uses scaled time, so a pause during this 0.6 second delay holds off the reload.
        yield return new WaitForSeconds(.6f);
        Retry();
    }

    public void Retry()
    {
        // This flag makes Start call GameStart straight away after the reload.
        PlayerPrefs.SetInt("GameStatus", 1);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void GameComplete()
    {
        InGameScreen.SetActive(false);
        GameCompleteScreen.SetActive(true);
        // The ad follows 2 seconds later in scaled time, so pausing delays it.
        StartCoroutine(showAd());
    }

    public void LevelComplete()
    {
        AudioManager.instance.Play("levelChange");
        GameStarted = false;
        InGameScreen.SetActive(false);
        LevelCompleteScreen.SetActive(true);
        StartCoroutine(showAd());
    }

    public void NextLevel()
    {
        InGameScreen.SetActive(true);
        LevelCompleteScreen.SetActive(false);
        SpawnLevels.instance.NextLevel();
        GameStarted = true;
        AudioManager.instance.Play("startGame");
    }

    IEnumerator showAd()
    {
        yield return new WaitForSeconds(2f);
        AdManager.instance.ShowFullAd();
    }

    public void SoundOnOff()
    {
        AudioManager.instance.Play("click");

        // Each call flips isSound. The true branch mutes to volume 0 and stores 1; the false
        // branch sets volume 1 and stores 2. In both cases the two button pairs are swapped to
        // match.
        if (isSound)
        {
            soundONButton2.SetActive(true);
            soundOFFButton2.SetActive(false);
            soundONButton.SetActive(true);
            soundOFFButton.SetActive(false);
            AudioListener.volume = 0;
            isSound = false;
            PlayerPrefs.SetInt("SoundStatus", 1);
        }
        else if (!isSound)
        {
            soundONButton2.SetActive(false);
            soundOFFButton2.SetActive(true);
            soundONButton.SetActive(false);
            soundOFFButton.SetActive(true);
            AudioListener.volume = 1;
            isSound = true;
            PlayerPrefs.SetInt("SoundStatus", 2);
        }
    }
    /// <summary>
    /// Each link button plays the click sound, then hands a fixed address to the platform through
    /// Application.OpenURL.
    /// </summary>
    public void facebookB(){
        AudioManager.instance.Play("click");
        Application.OpenURL("https://www.facebook.com/ExampleStudio/");
    }
    public void instagramB(){
        AudioManager.instance.Play("click");
        Application.OpenURL("https://www.instagram.com/ExampleStudio/");
    }
    public void twitterB(){
        AudioManager.instance.Play("click");
        Application.OpenURL("https://twitter.com/ExampleStudio");
    }
    public void rateB(){
        AudioManager.instance.Play("click");
        Application.OpenURL("https://itunes.apple.com/us/app/example-app/id0000000000?ls=1&mt=8");
    }
    public void websitebutton(){
        AudioManager.instance.Play("click");
        Application.OpenURL("https://www.examplestudio.example");
    }
}
