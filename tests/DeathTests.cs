using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class DeathTests
{
    [System.Serializable]
    class Foreign { }

    /// <summary>
    /// The first rock leaves one life and the second ends the run; the Death event fires in the
    /// 41st frame after that hit.
    /// </summary>
    static void Die(Play play) => play.Do("collide Player Rock", "collide Player Rock2", "frames 41");
    /// <summary>
    /// Escaped because the searched lines begin with bracketed tags, which a pattern would read as
    /// a character class.
    /// </summary>
    static int Count(Play play, string text) => Regex.Matches(play.Output, Regex.Escape(text)).Count;

    [Fact]
    public void DeathStopsTimeShowsTheScoreAndPaysCoins()
    {
        using var play = new Play();
        play.Begin();
        // A score above the high score makes a record; 10 points here pay 30 coins.
        Controller.HighScore = 5;
        Controller.CurrentScore = 10;
        Die(play);
        Assert.Equal(0, Time.timeScale);
        Assert.False(Active("GamePanel"));
        Assert.True(Active("DeathPanel"));
        Assert.Equal("New Record!", Get<Text>("FinalScore").text);
        Assert.Equal("High score: 10", Get<Text>("HighScore").text);
        Assert.Equal(30, Controller.Coins);
        Assert.Equal("  +30", Get<Text>("DeathCoin").text);
        Assert.Contains("[analytics] gameOver finalScore=10 highScore=10", play.Output);

        // A second Death at the same score is no record any more, so the plain score shows, and it
        // pays another 30 coins (30 to 60).
        EventManager.TriggerEvent("Death");
        Assert.Equal("10", Get<Text>("FinalScore").text);
        Assert.Equal(60, Controller.Coins);
        Controller.CurrentScore = 0;
        EventManager.TriggerEvent("Death");
        Assert.Equal("  +0", Get<Text>("DeathCoin").text);
    }

    [Fact]
    public void AdvertsFollowTheirTimers()
    {
        using var play = new Play();
        // Interstitials come on the 7th and the 14th death; twenty deaths leave 10 to the next one
        // and 25 to the next video.
        for (int i = 1; i <= 20; i++)
        {
            EventManager.TriggerEvent("Death");
            Assert.Equal(i < 7 ? 0 : i < 14 ? 1 : 2, Count(play, "[ads] interstitial shown"));
        }
        Assert.Equal(1, Count(play, "[ads] video ad shown"));
        Assert.Equal((10, 25), (Controller.DeathUntilAd, Controller.DeathUntilVideo));

        // When both counters run out on the same death, the video plays and takes the
        // interstitial's place.
        Controller.DeathUntilAd = 1;
        Controller.DeathUntilVideo = 1;
        EventManager.TriggerEvent("Death");
        Assert.Equal(2, Count(play, "[ads] video ad shown"));
        Assert.Equal(2, Count(play, "[ads] interstitial shown"));

        // With a high score of 7, the interstitial counter is reset to 5.
        Controller.HighScore = 7;
        Controller.DeathUntilAd = 1;
        EventManager.TriggerEvent("Death");
        Assert.Equal(5, Controller.DeathUntilAd);
    }

    [Fact]
    public void RetryKeepsRecordAndCoinsAndPlaysTheCurrentShipAtOnce()
    {
        using var play = new Play();
        play.Begin();
        Controller.CurrentScore = 3;
        Controller.UnlockedShips[3] = true;
        PlayerController.Controller.CurrentShip = 3;
        Die(play);
        play.Do("click RetryButton", "frames 3");
        Assert.Equal((3, 0, 6), (Controller.HighScore, Controller.CurrentScore, Controller.Coins));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Active("GamePanel"));
        Assert.False(Active("MainMenuPanel"));
        // A lives icon for each life of ship 3, against 2 for the ship played at first start.
        Assert.Equal(4, Host.Find("LivesGroup").transform.childCount);
        play.Do("trigger Gate Player");
        Assert.Equal(1, Controller.CurrentScore);
    }

    [Fact]
    public void ProgressIsSavedOnPauseQuitAndSwitchOffAndRestored()
    {
        using var play = new Play();
        // Suspending and disabling the controller each write the save file.
        var file = Path.Combine(play.Folder, "PlayerData.dat");
        play.Do("suspend");
        Assert.True(File.Exists(file));
        File.Delete(file);
        Host.Find("GameController").SetActive(false);
        Assert.True(File.Exists(file));
        Host.Find("GameController").SetActive(true);

        (Controller.HighScore, Controller.Coins, Controller.DeathUntilAd, Controller.DeathUntilVideo) = (12, 345, 3, 4);
        (Controller.VolumeMusic, Controller.MutedSound) = (0.5f, true);
        Controller.UnlockedShips[2] = true;
        PlayerController.Controller.CurrentShip = 2;
        play.Restart();
        Assert.Equal((12, 345, 3, 4), (Controller.HighScore, Controller.Coins, Controller.DeathUntilAd, Controller.DeathUntilVideo));
        Assert.Equal((0.5f, false, true), (Controller.VolumeMusic, Controller.MutedMusic, Controller.MutedSound));
        Assert.Equal(new[] { true, false, true, false, false }, Controller.UnlockedShips);
        Assert.Equal(2, PlayerController.Controller.CurrentShip);

        // Ship 4 is still locked, so loading falls back to ship 0.
        PlayerController.Controller.CurrentShip = 4;
        play.Restart();
        Assert.Equal(0, PlayerController.Controller.CurrentShip);

        var saved = File.ReadAllBytes(file);
        // A save that throws must leave the previous file byte for byte.
        Controller.UnlockedShips = null;
        Assert.Throws<System.NullReferenceException>(() => Controller.Save());
        Assert.Equal(saved, File.ReadAllBytes(file));

        // A file holding another type loads as defaults: only ship 0 unlocked.
        using (var stream = File.Create(file))
            new BinaryFormatter().Serialize(stream, new Foreign());
        Controller.Load();
        Assert.Equal(new[] { true, false, false, false, false }, Controller.UnlockedShips);

        play.Host.Stop();
        // A file cut in half also starts from defaults (0 coins, volume 1), and saving again
        // throws nothing.
        File.WriteAllBytes(file, saved[..(saved.Length / 2)]);
        play.Start();
        Assert.Equal((0, 1f), (Controller.Coins, Controller.VolumeMusic));
        play.Do("suspend");
        Assert.DoesNotContain("[exception]", play.Output);
    }
}
