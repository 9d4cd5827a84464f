/*
 * Drives the game's menus and end-of-run screen. It ties the settings and pause canvases to the
 * sound state, starts, pauses and resumes play through Time.timeScale, and reacts to the "Death"
 * event raised through EventManager. On death it freezes time, swaps the game panel for the death
 * panel, pays out coins, updates the high score, logs an analytics event and counts down to the
 * next ad. Retry sets IsRetry, saves through the game controller and reloads the scene, so play
 * starts again at once. Sharing captures the screen to a PNG and, outside the editor, hands it to
 * an Android send intent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class GUIController : MonoBehaviour
{

    public GameObject CanvasBackgroundFromSetting;
    public GameObject CanvasBackgroundFromPause;
    /// <summary>
    /// Static, so each GUIController Awake replaces them with the images of the current scene's
    /// canvases.
    /// </summary>
    public static Image MusicButtonBySetting;
    public static Image SoundButtonBySetting;
    public static Image MusicButtonByPause;
    public static Image SoundButtonByPause;

    public string MessageForShare;

	public Transform DeathPanel;
	public Transform GamePanel;


    private UnityAction deathListener;

    private Text _highScore;
    private Text _finalScore;

    private bool isProcessing;

    public void Awake()
    {
        // Found by name, so the scene must hold objects named FinalScore and HighScore with Text
        // components when Awake runs; GameObject.Find skips inactive objects.
        _finalScore = GameObject.Find("FinalScore").GetComponent<Text>();
        _highScore = GameObject.Find("HighScore").GetComponent<Text>();
        MusicButtonBySetting = CanvasBackgroundFromSetting.transform.FindChild("MusicButton").GetComponent<Image>();
        SoundButtonBySetting = CanvasBackgroundFromSetting.transform.FindChild("SoundButton").GetComponent<Image>();
        MusicButtonByPause = CanvasBackgroundFromPause.transform.FindChild("MusicButton").GetComponent<Image>();
        SoundButtonByPause = CanvasBackgroundFromPause.transform.FindChild("SoundButton").GetComponent<Image>();
    }

    public void Start()
    {
        // Settings are loaded before the sliders are set, so both canvases show the saved volumes.
        SoundManager.Instance.LoadSettings();
        CanvasBackgroundFromSetting.transform.FindChild("MusicSlider").GetComponent<Slider>().value = SoundManager.GetMusicVolume();
        CanvasBackgroundFromSetting.transform.FindChild("SoundSlider").GetComponent<Slider>().value = SoundManager.GetSoundVolume();
        CanvasBackgroundFromPause.transform.FindChild("MusicSlider").GetComponent<Slider>().value = SoundManager.GetMusicVolume();
        CanvasBackgroundFromPause.transform.FindChild("SoundSlider").GetComponent<Slider>().value = SoundManager.GetSoundVolume();
        SoundManagerComponent.SetIconMusic();
        SoundManagerComponent.SetIconSound();
    }

    public void Play()
    {
        // Clears the dead flag and restores normal time; it does not reset the score.
        GameControllerScript.Controller.IsDead = false;
        ContinueGame();
    }

    public void Retry()
    {
        // ResetGame writes IsRetry into the save, which is how the flag survives the scene reload.
        GameControllerScript.Controller.IsRetry = true;
        ResetGame();
    }

    /// <summary>
    /// A timeScale of 0 freezes physics and scaled time; tweens using SetUpdate(true), as in
    /// PanelAnimation, still run.
    /// </summary>
    public void PauseGame()
    {
        Time.timeScale = 0;
    }

    public void ContinueGame()
    {
        Time.timeScale = 1;
    }

    public void StopGame()
    {
        Time.timeScale = 0;
    }

    /// <summary>
    /// Keeps the high score and saves, then reloads the scene; the reloaded controller's Awake
    /// reads IsRetry back from the save to start straight into play.
    /// </summary>
    public void ResetGame()
    {
        if (GameControllerScript.Controller.CurrentScore > GameControllerScript.Controller.HighScore)
        {
            GameControllerScript.Controller.HighScore = GameControllerScript.Controller.CurrentScore;

        }
        GameControllerScript.Controller.CurrentScore = 0;
        // Time stays frozen across the reload until the reloaded controller's Awake decides
        // whether to start play.
        Time.timeScale = 0;
        // Saving must come before LoadLevel, so the new high score, the zero score and IsRetry are
        // on disk when the reloaded scene's controller calls Load.
        GameControllerScript.Controller.Save();

        Application.LoadLevel(Application.loadedLevelName);

    }

    public void OnEnable()
    {
        // The delegate is kept in a field so that one instance is what gets registered with
        // EventManager.
        deathListener = OnDeath;
        EventManager.StartListening("Death", deathListener);
    }

    public void SelectShip(int pNumberShip)
    {
        // Sets the ship on PlayerController; GameControllerScript.Save keeps it only if that ship
        // is unlocked and otherwise stores ship 0.
        PlayerController.Controller.CurrentShip = pNumberShip;
    }
    /// <summary>
    /// Runs when EventManager raises "Death" and builds the end-of-run screen; time is stopped
    /// first so play halts behind the death panel.
    /// </summary>
    void OnDeath()
    {
        StopGame();
        GamePanel.gameObject.SetActive(false);
        DeathPanel.gameObject.SetActive(true);
        _finalScore.text = "" + GameControllerScript.Controller.CurrentScore;

        // Coins earned are the score times the rounded square root of the score: a score of 10
        // gives 10 × round(3.16) = 30, and a score of 0 gives 0. The label below recomputes the
        // same formula.
        GameControllerScript.Controller.Coins += GameControllerScript.Controller.CurrentScore * Mathf.RoundToInt(Mathf.Sqrt(GameControllerScript.Controller.CurrentScore));
        GameObject.Find("DeathCoin").GetComponent<Text>().text = "  +" + (GameControllerScript.Controller.CurrentScore * Mathf.RoundToInt(Mathf.Sqrt(GameControllerScript.Controller.CurrentScore)));

        // This check comes after the payout, so coins use the run's score either way; a new record
        // replaces the final-score label with text.
        if (GameControllerScript.Controller.CurrentScore > GameControllerScript.Controller.HighScore)
        {
            GameControllerScript.Controller.HighScore = GameControllerScript.Controller.CurrentScore;
            _finalScore.text = "New Record!";

        }
        _highScore.text = "High score: " + GameControllerScript.Controller.HighScore;

        // Both counters drop by one per death. The video counter is checked first, so when both
        // reach zero only ShowAd runs, and it resets both.
        GameControllerScript.Controller.DeathUntilAd--;
        GameControllerScript.Controller.DeathUntilVideo--;

        Analytics.CustomEvent("gameOver", new Dictionary<string, object>
        {
            {"finalScore", GameControllerScript.Controller.CurrentScore },
            {"highScore", GameControllerScript.Controller.HighScore }
        });
        if (GameControllerScript.Controller.DeathUntilVideo <= 0)
        {
            GameObject.Find("AdManager").GetComponent<AdManager>().ShowAd();
            // After ShowAd the counters restart at 10 and 25 deaths.
            GameControllerScript.Controller.DeathUntilAd = 10;
            GameControllerScript.Controller.DeathUntilVideo = 25;
        }

        else if (GameControllerScript.Controller.DeathUntilAd <= 0)
        {
            GameObject.Find("AdManager").GetComponent<AdManager>().ShowInterstitial();
            // Players whose high score is below 7 wait 7 deaths for the next interstitial, others
            // wait 5; the first-run defaults are 7 and 20.
            if (GameControllerScript.Controller.HighScore < 7)
                GameControllerScript.Controller.DeathUntilAd = 7;
            else
                GameControllerScript.Controller.DeathUntilAd = 5;
        }
    }

    public void ShareButton()
    {
        // isProcessing keeps a second tap from starting another capture while one is running.
        if (!isProcessing)
        {
            StartCoroutine(ShareScreenshot());
        }
    }
    public IEnumerator ShareScreenshot()
    {
        // Set before yielding, so ShareButton refuses new requests from this point on.
        isProcessing = true;
        // Wait until the end of the frame
        yield return new WaitForEndOfFrame();

        // Create a texture the size of the screen, RGB24 format
        int width = Screen.width;
        int height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, true);

        // Read from screen buffer
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        // Apply uploads the read pixels and, because mipmaps were requested, rebuilds the smaller
        // levels.
        tex.Apply();

        // Encode to a PNG
        var bytes = tex.EncodeToPNG();
        // The texture is destroyed as soon as the PNG bytes exist, since only the bytes are
        // written out.
        Destroy(tex);

        // Named by local time down to the second, inside the app's persistent data folder.
        var savedPath = System.IO.Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        System.IO.File.WriteAllBytes(savedPath, bytes);

       
		// In the editor the PNG is still written but no share happens; the calls below reach
		// Android's Java classes through AndroidJavaClass and AndroidJavaObject.
		if (!Application.isEditor)
		{
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + savedPath);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            // The shared text is the current score, then MessageForShare, then the high score: a
            // score of 12 and a high score of 30 give "12" + MessageForShare + "30".
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "" + GameControllerScript.Controller.CurrentScore + MessageForShare + GameControllerScript.Controller.HighScore);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");
            // setType is called twice; this later image/png value is the one the intent carries.
            intentObject.Call<AndroidJavaObject>("setType", "image/png");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            // Starts the send intent from Unity's current activity, handing the image and text to
            // another app.
            currentActivity.Call("startActivity", intentObject);
		}
        // Cleared after the activity is started, so a new share can begin.
        isProcessing = false;
    }
    public void ArtistButton()
    {
        Application.OpenURL("http://www.artist-studio.example/");
    }

    public void FeedbackButton()
    {
        // Opens the store page for this app, built from its bundle identifier.
        Application.OpenURL("http://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
    }
}
