using UnityEngine;

/// <summary>
/// Holds the highest unlocked level, saved in PlayerPrefs, and the play flags other scripts set.
/// </summary>
public class GameManager : MonoBehaviour
{
    public int Levelunlocked;
    public bool hasGameStarted, gameOver;
    public static GameManager instance;

    void Awake()
    {
        instance = this;
        // A new player has level 1, the level selector's lowest.
        Levelunlocked = PlayerPrefs.GetInt("LevelsUnlocked", 1);
    }

    public void SetLevelsUnlocked(int level)
    {
        Levelunlocked = level;
        PlayerPrefs.SetInt("LevelsUnlocked", level);
    }
}
