/*
 * Runs the level cycle. A coroutine plays a camera transition, spawns a level prefab, copies its
 * five per-colour cube counts and switches on the matching ball colours. Each frame after that,
 * Update switches off any colour whose count is zero. When all five counts are zero, Update either
 * ends the game on the last prefab or advances the level number, destroys the level and saves new
 * progress. Nothing in this class lowers the counts, so they must be lowered from outside for a
 * level to end. Restart plays a death animation, respawns the same prefab and counts deaths toward
 * a full-screen ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnLevels : MonoBehaviour
{

    /// <summary>
    /// CurrentLevelNum is an index into Levels. LevelsUnlocked starts from GameManager's saved
    /// value and only ever rises here.
    /// </summary>
    public int CurrentLevelNum, LevelsUnlocked;
    public GameObject CurrentLevel;
    public GameObject[] Levels;
    public bool levelcomplete;
    public int numofLevels;
    public Animator camAnim;
    public bool levelOver, GameStarted;
    /// <summary>
    /// deadcount counts restarts up to 10. Each colour count holds how many cubes of that colour
    /// remain in the spawned level.
    /// </summary>
    public int deadcount, redcubes, greencubes, bluecubes, purplecubes, orangecubes;
    /// <summary>
    /// Assigned in Awake with no duplicate check, so the last instance to wake wins.
    /// </summary>
    public static SpawnLevels instance;

    // Use this for initialization
    private void Awake()
    {
        instance = this;

    }

    void Start()
    {
        numofLevels = Levels.Length;
        deadcount = 0;

        LevelsUnlocked = GameManager.instance.Levelunlocked;
        // Play starts on the highest unlocked level, but SpawnNextLevel overwrites this with
        // whatever level it is given.
        CurrentLevelNum = LevelsUnlocked;

        levelcomplete = false;
        levelOver = false;
        GameStarted = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs only while a level is live in both this class and UIManager. levelcomplete stops a
        // finished level from being handled again on later frames.
        if (GameStarted && UIManager.instance.GameStarted && !levelcomplete)
        {
            // The colourList slots map as 0 green, 1 blue, 2 orange, 3 red and 4 purple, the same
            // mapping SpawnNextLevel uses to switch them on.
            if (greencubes == 0)
            {
                ball.instance.colourList[0].IsActive = false;
            }
            if (redcubes == 0)
            {
                ball.instance.colourList[3].IsActive = false;
            }
            if (bluecubes == 0)
            {
                ball.instance.colourList[1].IsActive = false;
            }
            if (orangecubes == 0)
            {
                ball.instance.colourList[2].IsActive = false;
            }
            if (purplecubes == 0)
            {
                ball.instance.colourList[4].IsActive = false;
            }

            if (redcubes == 0 && greencubes == 0 && bluecubes == 0 && purplecubes == 0 && orangecubes == 0)
            {
                // The last index is numofLevels - 1. With 10 prefabs, finishing index 9 shows the
                // game-complete screen instead of advancing.
                if (CurrentLevelNum == numofLevels - 1)
                {
                    UIManager.instance.GameComplete();
                    levelcomplete = true;
                }
                else
                {
                    // The number is raised first, so the later SpawnLevels.NextLevel call spawns
                    // the following prefab.
                    CurrentLevelNum++;
                    UIManager.instance.NextLevel();
                    camAnim.SetTrigger("transition");
                    levelcomplete = true;
                    Destroy(CurrentLevel);
                    // Progress is saved only when the new index passes what was unlocked, so
                    // replaying an earlier level unlocks nothing new.
                    if (CurrentLevelNum > LevelsUnlocked)
                    {
                        GameManager.instance.SetLevelsUnlocked(CurrentLevelNum);
                        LevelsUnlocked++;
                    }
                }


            }




        }

    }

    public void startGame(int levelnum)
    {
        StartCoroutine(SpawnNextLevel(levelnum));
    }

    public void NextLevel()
    {
        StartCoroutine(SpawnNextLevel(CurrentLevelNum));
    }

    /// <summary>
    /// Fires the transition and waits one second so the new level appears behind the camera
    /// animation. The cube counts are read from the spawned copy's levelManager.
    /// </summary>
    IEnumerator SpawnNextLevel(int level)
    {
        camAnim.SetTrigger("transition");
        CurrentLevelNum = level;
        yield return new WaitForSeconds(1f);
        CurrentLevel = Instantiate(Levels[CurrentLevelNum], new Vector3(0, 0, 0), Quaternion.identity);
        greencubes = CurrentLevel.GetComponent<levelManager>().greencubes;
        redcubes = CurrentLevel.GetComponent<levelManager>().redcubes;
        bluecubes = CurrentLevel.GetComponent<levelManager>().bluecubes;
        orangecubes = CurrentLevel.GetComponent<levelManager>().orangecubes;
        purplecubes = CurrentLevel.GetComponent<levelManager>().purplecubes;
        // Only colours present in this level are switched on. Absent colours keep their old flag
        // until Update turns off any whose count is zero.
        if (greencubes > 0) ball.instance.colourList[0].IsActive = true;
        if (redcubes > 0) ball.instance.colourList[3].IsActive = true;
        if (bluecubes > 0) ball.instance.colourList[1].IsActive = true;
        if (orangecubes > 0) ball.instance.colourList[2].IsActive = true;
        if (purplecubes > 0) ball.instance.colourList[4].IsActive = true;

        // Runs after this level's active flags have been set.
        ball.instance.RandomColour();
        levelcomplete = false;
        GameStarted = true;
        GameManager.instance.hasGameStarted = true;

    }

    public void Restart()
    {
        // At exactly 10 deaths the ad is shown and the counter stops rising, so every later
        // restart shows the ad too.
        if (deadcount == 10) {
            AdManager.instance.ShowFullAd();
        } else {
            deadcount++;
        }
        StartCoroutine(RestartLevel());        
    }

    IEnumerator RestartLevel()
    {
        camAnim.SetTrigger("dead");
        yield return new WaitForSeconds(1f);

        // The level is rebuilt from its prefab after the one-second death animation.
        Destroy(CurrentLevel);
        CurrentLevel = Instantiate(Levels[CurrentLevelNum], new Vector3(0, 0, 0), Quaternion.identity);
        GameManager.instance.gameOver = false;
        levelOver = false;

    }

}
