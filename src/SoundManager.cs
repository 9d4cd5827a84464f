using UnityEngine;

/// <summary>
/// Plays the scene's music and sounds (objects of those names, each with an AudioSource) at the
/// volumes and mutes that GameControllerScript keeps.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioSource[] Music;
    public AudioSource[] Sounds;

    private static SoundManager _instance;

    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundManager>();
            }
            return _instance;
        }
    }

    public void LoadSettings()
    {
        foreach (var source in Music)
        {
            source.volume = GetMusicVolume();
            source.mute = GameControllerScript.Controller.MutedMusic;
        }
        foreach (var source in Sounds)
        {
            source.volume = GetSoundVolume();
            source.mute = GameControllerScript.Controller.MutedSound;
        }
    }

    public static void PlayMusic(string musicName)
    {
        Instance.LoadSettings();
        var source = System.Array.Find(Instance.Music, s => s.gameObject.name == musicName);
        source.loop = true;
        source.Play();
    }

    /// <summary>
    /// Plays the named sound; with keepPlaying, a sound that is already playing is not restarted.
    /// </summary>
    public static void PlaySoundByObject(string soundName, bool loop, bool keepPlaying = false)
    {
        Instance.LoadSettings();
        var source = System.Array.Find(Instance.Sounds, s => s.gameObject.name == soundName);
        if (keepPlaying && source.isPlaying)
        {
            return;
        }
        source.loop = loop;
        source.Play();
    }

    public static float GetMusicVolume()
    {
        return GameControllerScript.Controller.VolumeMusic;
    }

    public static float GetSoundVolume()
    {
        return GameControllerScript.Controller.VolumeSound;
    }
}
