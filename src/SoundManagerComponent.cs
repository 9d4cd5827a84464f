using UnityEngine;

/// <summary>
/// The sound component behind the settings and pause controls: its sliders set the volumes and its
/// buttons mute or unmute, and it puts the on or off icon on both copies of each button.
/// </summary>
public class SoundManagerComponent : MonoBehaviour
{
    public Sprite MusicOn;
    public Sprite MusicOff;
    public Sprite SoundOn;
    public Sprite SoundOff;

    private static SoundManagerComponent _instance;

    void Awake()
    {
        _instance = this;
    }

    public void SetMusicVolume(float volume)
    {
        GameControllerScript.Controller.VolumeMusic = volume;
        SoundManager.Instance.LoadSettings();
    }

    public void SetSoundVolume(float volume)
    {
        GameControllerScript.Controller.VolumeSound = volume;
        SoundManager.Instance.LoadSettings();
    }

    public void MuteMusic()
    {
        GameControllerScript.Controller.MutedMusic = !GameControllerScript.Controller.MutedMusic;
        SoundManager.Instance.LoadSettings();
        SetIconMusic();
    }

    public void MuteSound()
    {
        GameControllerScript.Controller.MutedSound = !GameControllerScript.Controller.MutedSound;
        SoundManager.Instance.LoadSettings();
        SetIconSound();
    }

    public static void SetIconMusic()
    {
        var icon = GameControllerScript.Controller.MutedMusic ? _instance.MusicOff : _instance.MusicOn;
        GUIController.MusicButtonBySetting.sprite = icon;
        GUIController.MusicButtonByPause.sprite = icon;
    }

    public static void SetIconSound()
    {
        var icon = GameControllerScript.Controller.MutedSound ? _instance.SoundOff : _instance.SoundOn;
        GUIController.SoundButtonBySetting.sprite = icon;
        GUIController.SoundButtonByPause.sprite = icon;
    }
}
