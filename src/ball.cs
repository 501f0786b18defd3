using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One colour the ball can take, and whether the current level still has cubes of it.
/// </summary>
[System.Serializable]
public class BallColour
{
    public Sprite sprite;
    public bool IsActive;
}

/// <summary>
/// The player's ball. colourList indices are 0 green, 1 blue, 2 orange, 3 red, 4 purple.
/// </summary>
public class ball : MonoBehaviour
{
    public List<BallColour> colourList;
    public static ball instance;

    void Awake()
    {
        instance = this;
    }

    public void RandomColour()
    {
        List<BallColour> active = colourList.FindAll(c => c.IsActive);
        GetComponent<SpriteRenderer>().sprite = active[Random.Range(0, active.Count)].sprite;
    }
}
