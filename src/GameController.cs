using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Root of the game, kept across scenes: scene flow, the save game and the controllers every
/// scene reaches through it.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Scenes by build index. Game and Gameplay name the same scene.
    /// </summary>
    public enum Scenes
    {
        MoreGames = 1,
        Loading = 2,
        MapMenu = 3,
        Game = 4,
        Gameplay = 4,
        WorldMap = 5,
        MiniGame = 6
    }

    const string SaveFileName = "savegame.xml";

    public static GameController Instance;

    /// <summary>The scene the game is in; still MoreGames while the game starts.</summary>
    public Scenes sceneLoaded = Scenes.MoreGames;

    public RateMeFBController RateMeFBController;

    SaveDataContainer saveDataContainer;
    Scenes nextScene = Scenes.Game;

    public AudioController AudioController
    {
        get { return AudioController.Instance; }
    }

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        LoadSaveGame();

        RateMeFBController = gameObject.AddComponent<RateMeFBController>();
        RateMeFBController.Initialize();
        WriteSaveGame(false);
    }

    void Start()
    {
        Application.LoadLevel((int)Scenes.Loading);
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            WriteSaveGame(false);
        }
    }

    void OnLevelWasLoaded(int level)
    {
        // The splash and loading scenes are no destination.
        if (level != (int)Scenes.Loading && System.Enum.IsDefined(typeof(Scenes), level))
        {
            sceneLoaded = (Scenes)level;
        }
    }

    #region Scene flow

    /// <summary>Build index of the scene the loading screen goes on to.</summary>
    public int GetNextScene()
    {
        return (int)nextScene;
    }

    public void LoadMenuRoom(bool fade)
    {
        LoadRoom(Scenes.MapMenu);
    }

    public void LoadWorldRoom()
    {
        LoadRoom(Scenes.WorldMap);
    }

    public void LoadGameRoom()
    {
        LoadRoom(Scenes.Game);
    }

    void LoadRoom(Scenes scene)
    {
        nextScene = scene;
        Application.LoadLevel((int)Scenes.Loading);
    }

    /// <summary>True while the character has not been created yet.</summary>
    public bool GetCharacterCustomization()
    {
        return saveDataContainer.playerSaveData.characterCustomization;
    }

    public PlayerGender GetPlayerGender()
    {
        return (PlayerGender)saveDataContainer.playerSaveData.gender;
    }

    #endregion

    #region Save game

    public SaveDataContainer GetSaveDataContainer()
    {
        return saveDataContainer;
    }

    string SavePath()
    {
        return Path.Combine(Application.persistentDataPath, SaveFileName);
    }

    /// <summary>Reads the save game, or creates a new one on the first start.</summary>
    void LoadSaveGame()
    {
        if (File.Exists(SavePath()))
        {
            using (var reader = new StringReader(File.ReadAllText(SavePath())))
            {
                saveDataContainer = (SaveDataContainer)new XmlSerializer(typeof(SaveDataContainer)).Deserialize(reader);
            }
            Debug.Log("Save game loaded from " + SavePath());
        }
        else
        {
            saveDataContainer = new SaveDataContainer();
            Debug.Log("New save game created at " + SavePath());
        }
    }

    /// <summary>
    /// Writes the save game as UTF-8 XML. The flag asks for a cloud upload as well, which this
    /// build has no service for, so both forms write the file.
    /// </summary>
    public void WriteSaveGame(bool upload)
    {
        using (var writer = new Utf8StringWriter())
        {
            new XmlSerializer(typeof(SaveDataContainer)).Serialize(writer, saveDataContainer);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(SavePath(), writer.ToString());
        }
    }

    #endregion
}
