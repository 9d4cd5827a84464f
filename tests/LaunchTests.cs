using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class LaunchTests
{
    [Fact]
    public void FirstStartShowsTheMenuFrozenAndASecondStartRestoresTheSave()
    {
        using var play = new Play();
        // The first start waits on the menu with time stopped.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Active("MainMenuPanel"));
        Assert.False(Active("GamePanel"));
        Assert.False(Active("DeathPanel"));
        Assert.True(Get<AudioSource>("BackgroundMusic").isPlaying);
        Assert.Equal(1f, Get<Slider>("MusicSlider").value);
        // Two lives for the default ship; ship 3 shows 4 after the restart.
        Assert.Equal(2, Get<RectTransform>("LivesGroup").childCount);

        Controller.VolumeSound = 0.25f;
        Controller.UnlockedShips[3] = true;
        PlayerController.Controller.CurrentShip = 3;
        // The restart reads back what the previous run saved.
        play.Restart();
        Assert.Equal(0.25f, Get<Slider>("SoundSlider").value);
        Assert.Equal(3, PlayerController.Controller.CurrentShip);
        Assert.Equal(4, Get<RectTransform>("LivesGroup").childCount);
    }
}
