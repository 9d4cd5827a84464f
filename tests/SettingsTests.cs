using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class SettingsTests
{
    [Fact]
    public void SlidersAndButtonsSetVolumesAndMutesOnBothCanvasesAndAreRestored()
    {
        using var play = new Play();
        // Music is muted and sound muted, then sound volume set while muted.
        play.Do("frames 50", "click SettingsButton", "frames 1", "set MusicSlider 0.3", "click MusicButton", "click SoundButton", "set SoundSlider 0.8");
        Assert.Equal((0.3f, true), (Get<AudioSource>("BackgroundMusic").volume, Get<AudioSource>("BackgroundMusic").mute));
        // Both the settings canvas and the pause canvas show the new mute state.
        Assert.Equal(("MusicOff", "MusicOff", "SoundOff"), (GUIController.MusicButtonBySetting.sprite.name, GUIController.MusicButtonByPause.sprite.name, GUIController.SoundButtonByPause.sprite.name));
        play.Do("click CloseSettingsButton", "click PlayButton", "trigger Gate Player");
        // A muted sound still plays, only silently.
        Assert.Contains("[audio] Cube Up - ScoreUp: muted, silent", play.Output);

        play.Restart();
        Assert.Equal((0.3f, 0.8f), (Get<Slider>("MusicSlider").value, Get<Slider>("SoundSlider").value));
        Assert.Equal(("MusicOff", "SoundOff"), (GUIController.MusicButtonByPause.sprite.name, GUIController.SoundButtonBySetting.sprite.name));
        // Unmuting keeps the 0.8 volume that was set while muted.
        play.Do("frames 50", "click SettingsButton", "frames 1", "click SoundButton");
        Assert.Equal(("SoundOn", "SoundOn"), (GUIController.SoundButtonBySetting.sprite.name, GUIController.SoundButtonByPause.sprite.name));
        Assert.False(Get<AudioSource>("Cube Up - ScoreUp").mute);
        Assert.Equal(0.8f, Get<AudioSource>("Cube Up - ScoreUp").volume);
    }

    [Fact]
    public void SharingWritesOneScreenshotAndAsksTheDeviceToShareIt()
    {
        using var play = new Play();
        play.Begin();
        // Share is clicked twice, yet only one screenshot may be written.
        play.Do("trigger Gate Player", "collide Player Rock", "collide Player Rock2", "frames 45", "click ShareButton", "click ShareButton", "frames 1");
        var shots = Directory.GetFiles(play.Folder, "*.png");
        Assert.Single(shots);
        // The screenshot is named by date and time.
        Assert.Matches(@"^\d{4}-\d{2}-\d{2}-\d{6}\.png$", Path.GetFileName(shots[0]));
        var png = File.ReadAllBytes(shots[0]);
        // The PNG signature begins the file; its width is read big-endian from bytes 16 to 19.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        Assert.Equal(Screen.width, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
        Assert.Contains("EXTRA_TEXT\", \"1 points in my last run! My best: 1\")", play.Output);
        Assert.Contains("file://" + shots[0], play.Output);
        Assert.Contains(".startActivity(", play.Output);
    }

    [Fact]
    public void ArtistAndFeedbackOpenTheirAddresses()
    {
        using var play = new Play();
        play.Do("click ArtistButton", "click FeedbackButton");
        Assert.Contains("[device] open URL http://www.artist-studio.example/", play.Output);
        Assert.Contains("[device] open URL http://play.google.com/store/apps/details?id=" + Application.bundleIdentifier, play.Output);
    }
}
