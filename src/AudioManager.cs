using UnityEngine;

/// <summary>
/// Plays the game's sounds by name: each AudioSource in sounds is named after its sound.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioSource[] sounds;
    public static AudioManager instance;

    void Awake()
    {
        instance = this;
    }

    public void Play(string sound)
    {
        System.Array.Find(sounds, s => s.name == sound).Play();
    }
}
