using UnityEngine;

/// <summary>
/// Plays the game's sounds by name: each AudioSource holds one clip named after its sound.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioSource[] sounds;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A sound that is playing already goes on as it is unless restart is set.
    /// </summary>
    public void Play(string name, bool loop = false, bool restart = false)
    {
        foreach (AudioSource s in sounds)
        {
            if (s.clip.name == name && (restart || !s.isPlaying))
            {
                s.loop = loop;
                s.Play();
            }
        }
    }

    public void StopAll()
    {
        foreach (AudioSource s in sounds)
            s.Stop();
    }

    public void ResetAll()
    {
        foreach (AudioSource s in sounds)
            s.loop = false;
    }
}
