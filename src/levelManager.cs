using UnityEngine;

/// <summary>
/// Sits on each level prefab: how many cubes of each colour the level holds.
/// </summary>
public class levelManager : MonoBehaviour
{
    public int greencubes, redcubes, bluecubes, orangecubes, purplecubes;
}
