/*
 * Keeps the game's persistent state in one surviving GameControllerScript, reached through the
 * static Controller field, and stores it with BinaryFormatter in PlayerData.dat in the persistent
 * data folder. Save copies the live properties into a private PlayerData snapshot and writes it.
 * Load reads the file through a binder that admits only PlayerData and bool[], then copies the
 * values onto Controller, using first-run defaults when the file is missing or unreadable. Awake
 * runs Load on every scene load and, when the saved IsRetry flag is set, clears it and starts play
 * at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using DG.Tweening;

public class GameControllerScript : MonoBehaviour
{
    public GameObject MainMenuPanel;
    public GameObject GamePanel;
    public GameObject LivesGroup;
    public GameObject LivePrefab;

    /// <summary>
    /// While InGame is true, Update keeps the game panel forced on; IsRetry also travels through
    /// the save so a retry carries across the scene reload.
    /// </summary>
    public bool InGame { get; set; }
    public bool IsDead { get; set; }
    public bool IsRetry { get; set; }

    [System.Serializable]
    private class PlayerData
    {
        /// <summary>
        /// First-run defaults: only ship 0 unlocked, full volume, nothing muted, 7 deaths to the
        /// first interstitial and 20 to the first ShowAd.
        /// </summary>
        public PlayerData()
        {
            highScore = 0;
            deathUntilAd = 7;
            deathUntilVideo = 20;
            VolumeMusic = 1;
            VolumeSound = 1;
            MutedMusic = false;
            MutedSound = false;
            IsRetry = false;
            coins = 0;
            currentShip = 0;
            unlockedShips = new bool[5];
            unlockedShips[0] = true;
        }

        public int highScore { get; set; }
        public int deathUntilAd { get; set; }
        public int deathUntilVideo { get; set; }
        public float VolumeMusic { get; set; }
        public float VolumeSound { get; set; }
        public bool MutedMusic { get; set; }
        public bool MutedSound { get; set; }
        public bool IsRetry { get; set; }
        public int currentShip { get; set; }  //ship number in our List of ships
        public int coins { get; set; }
        public bool[] unlockedShips { get; set; }

        /// <summary>
        /// Copies the live state from Controller, so UnlockedShips must hold at least 5 entries.
        /// The chosen ship is read from PlayerController and kept only if it is unlocked; otherwise
        /// ship 0 is stored.
        /// </summary>
        public void SetAll()
        {
            highScore = GameControllerScript.Controller.HighScore;
            deathUntilAd = GameControllerScript.Controller.DeathUntilAd;
            deathUntilVideo = GameControllerScript.Controller.DeathUntilVideo;
            VolumeMusic = GameControllerScript.Controller.VolumeMusic;
            VolumeSound = GameControllerScript.Controller.VolumeSound;
            MutedMusic = GameControllerScript.Controller.MutedMusic;
            MutedSound = GameControllerScript.Controller.MutedSound;
            IsRetry = GameControllerScript.Controller.IsRetry;
            coins = GameControllerScript.Controller.Coins;
            for (int i = 0; i < 5; i++)
            {
                unlockedShips[i] = GameControllerScript.Controller.UnlockedShips[i];
            }
            if (unlockedShips[PlayerController.Controller.CurrentShip])
            {
                currentShip = PlayerController.Controller.CurrentShip;
            }
            else
            {
                currentShip = 0;
            }

        }
        /// <summary>
        /// Writes the snapshot onto Controller, giving it a fresh 5-entry UnlockedShips array so it
        /// shares no array with the snapshot; a saved ship that is not unlocked resolves to ship 0.
        /// </summary>
        public void GetAll()
        {
            GameControllerScript.Controller.DeathUntilVideo = deathUntilVideo;
            GameControllerScript.Controller.HighScore = highScore;
            GameControllerScript.Controller.DeathUntilAd = deathUntilAd;
            GameControllerScript.Controller.VolumeMusic = VolumeMusic;
            GameControllerScript.Controller.VolumeSound = VolumeSound;
            GameControllerScript.Controller.MutedMusic = MutedMusic;
            GameControllerScript.Controller.MutedSound = MutedSound;
            GameControllerScript.Controller.IsRetry = IsRetry;
            GameControllerScript.Controller.Coins = coins;
            GameControllerScript.Controller.UnlockedShips = new bool[5];
            for (int i = 0; i < 5; i++)
            {
                GameControllerScript.Controller.UnlockedShips[i] = unlockedShips[i];
            }
            if (unlockedShips[currentShip])
            {
                GameControllerScript.Controller.CurrentShip = currentShip; //choosing currentShip
            }
            else
            {
                GameControllerScript.Controller.CurrentShip = 0;
            }

        }
    }

    /// <summary>
    /// Limits deserialization to the two types a save holds; any other type name raises
    /// SerializationException, which Load turns into default data.
    /// </summary>
    private sealed class PlayerDataBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(PlayerData).FullName)
            {
                return typeof(PlayerData);
            }
            if (typeName == typeof(bool[]).FullName)
            {
                return typeof(bool[]);
            }
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }

    /// <summary>
    /// Live state the rest of the game reads and writes through Controller. CurrentScore is never
    /// saved, and CurrentShip is filled from the save while Save takes the ship from
    /// PlayerController instead.
    /// </summary>
    public int HighScore { get; set; }
    public int CurrentScore { get; set; }
    public int DeathUntilAd { get; set; }
    public int DeathUntilVideo { get; set; }
    public float VolumeMusic { get; set; }
    public float VolumeSound { get; set; }
    public bool MutedMusic { get; set; }
    public bool MutedSound { get; set; }

    public int Coins { get; set; }
    public int CurrentShip { get; set; }

    public bool[] UnlockedShips { get; set; }

    public static GameControllerScript Controller;
    // Lets create our GameController singleton
    void Awake()
    {
        // The object is marked to survive scene loads before the duplicate check, so the first
        // instance lives on across reloads.
        DontDestroyOnLoad(transform.gameObject);
        Time.timeScale = 0; //Not sure, why this thing is here
        // And that there are no other GameController objects before we make ourselves
        if (Controller == null)
        {
            DontDestroyOnLoad(gameObject);
            Controller = this;
        }
        else if (Controller != this)
        {
            // Destroy is deferred to the end of the frame, so the rest of Awake still runs on the
            // duplicate. It resets and reloads the surviving Controller and switches this scene's
            // panels.
            Destroy(gameObject);
        }
        // Score and flags are reset on every scene load, including each retry reload.
        Controller.CurrentScore = 0;//Sets score to 0
        Controller.InGame = false;
        Controller.IsDead = false;

        // Load comes after the reset, so saved values, IsRetry among them, override what was just
        // set.
        Load();
        if (Controller.IsRetry) //If retry: play
        {
            // Cleared at once so that later saves store false.
            Controller.IsRetry = false;
            Time.timeScale = 1;
            Controller.IsDead = false;
            Controller.InGame = true;
            GamePanel.SetActive(true);
            MainMenuPanel.SetActive(false);
        }
    }

    void Start()
    {
        SoundManager.PlayMusic("BackgroundMusic");
        SoundManager.Instance.LoadSettings();
        // One life icon per maximum life of the chosen ship; after a retry this runs on the reloaded
        // duplicate, so the ship is read from the surviving Controller.
        for (int i = 0; i < PlayerController.Controller.Ships[Controller.CurrentShip].MaxLives; i++)
        {
            GameObject go = Instantiate(LivePrefab);
            go.SetActive(true);
            go.transform.SetParent(LivesGroup.transform);
            go.GetComponent<RectTransform>().localScale = Vector3.one;

        }
    }

    public void Update()
    {
        // GamePanel is looked up by name whenever the reference is lost; Find only returns active
        // objects.
        if (GamePanel == null)
        {
            GamePanel = GameObject.Find("GamePanel");
        }
        if (InGame && !GamePanel.activeInHierarchy) //Secret function. Needed, cause in game won't work until we move GamePanel up
        {
            GamePanel.SetActive(true);
            // Snaps the panel's anchored Y to 0 with a zero-length tween.
            GamePanel.GetComponent<RectTransform>().DOAnchorPosY(0, 0);
        }
    }
    //Save and Load again. Loading and Saving are similar, so I think, that explanaition of loading will be good
    public void OnDisable()
    {
        // Saves whenever this component is disabled, which also happens when a duplicate is
        // destroyed.
        Save();
    }
    public void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        PlayerData data = new PlayerData();
        data.SetAll();
        // Serialized in memory first, so the file is only replaced by a complete save.
        MemoryStream buffer = new MemoryStream();
        bf.Serialize(buffer, data);
        // The path is fixed, so each save overwrites the last one.
        File.WriteAllBytes(Application.persistentDataPath + "/PlayerData.dat", buffer.ToArray());
    }
    public void OnApplicationQuit()
    {
        Save();
    }
    /// <summary>
    /// Called with true when the app goes to the background and with false when it returns; both
    /// cases save.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        Save();
    }
    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/PlayerData.dat")) //Trying to find it in phone's inside memory
        {
            //If success, deserialise it into variables
            BinaryFormatter bf = new BinaryFormatter();
            // The binder must be set before Deserialize so that unexpected types are rejected.
            bf.Binder = new PlayerDataBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/PlayerData.dat", FileMode.Open);
            PlayerData data;
            try
            {
                data = (PlayerData)bf.Deserialize(file);
            }
            catch (SerializationException)
            {
                // A corrupt or half-written file, or one holding other types, gives the defaults
                // of a first run.
                data = new PlayerData();
            }
            // Only SerializationException falls back to defaults; any other exception from
            // Deserialize leaves Load.
            file.Close();
            data.GetAll();
        }
        else
        {
            // With no file yet, first-run defaults are applied through the same GetAll path.
            PlayerData data = new PlayerData();
            data.GetAll();
        }
    }

}
