using UnityEngine;

/// <summary>
/// The sound component: puts the on or off icon on both copies (settings and pause) of the music and
/// sound buttons.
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
