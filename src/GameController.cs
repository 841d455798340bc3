using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using galrerel;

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

    public enum GameState
    {
        Menu,
        Game,
        GameOver
    }

    public enum Upgradeable
    {
        NULL,
        Balloon,
        Boat,
        Boost,
        Surf,
        Magnet,
        DoubleCoin,
        Stone,
        Jump,
        Revive
    }

    const string SaveFileName = "savegame.xml";
    const int FirstLevel = 5001;
    const int MiniGameHeartCost = 1;
    const int StartHearts = 3;

    // Upgrade value = base + step * bought level: jumps and revives count, power-ups last seconds.
    static readonly float[] upgradeBase = { 0f, 5f, 5f, 5f, 5f, 5f, 5f, 5f, 1f, 1f };
    static readonly float[] upgradeStep = { 0f, 2.5f, 2.5f, 2.5f, 2.5f, 2.5f, 2.5f, 2.5f, 1f, 1f };

    static readonly Dictionary<Scenes, MusicPlaylist> sceneMusic = new Dictionary<Scenes, MusicPlaylist>
    {
        { Scenes.MapMenu, MusicPlaylist.Menu },
        { Scenes.WorldMap, MusicPlaylist.Map },
        { Scenes.Game, MusicPlaylist.Game }
    };

    public static GameController Instance;

    /// <summary>The scene the game is in; still MoreGames while the game starts.</summary>
    public Scenes sceneLoaded = Scenes.MoreGames;
    /// <summary>The scene the game came from.</summary>
    public Scenes lastScene = Scenes.MoreGames;

    public RateMeFBController RateMeFBController;

    /// <summary>The level played or picked on the world map; null after flying to a continent.</summary>
    public DBItem CurrentLevel;

    public bool showMissionResults;
    public bool miniGameCompleted;

    SaveDataContainer saveDataContainer;
    Scenes nextScene = Scenes.Game;

    GameState state = GameState.Menu;
    bool gameStarted;
    int runCoins;
    float levelTimer;
    float adHeight;
    bool fadeMusic = true;
    float sessionTimeMark;
    readonly List<string> trackedViews = new List<string>();

    StateSwitcher.PowerUps? powerupOnStart;
    int miniGameShieldLayers;
    bool miniGameMagnet;
    bool miniGameDoubleCoin;

    ScrollController scrollController;
    CameraController cameraController;
    HeightColliders heightCollider;
    StateSwitcher playerStateSwitcher;
    PluginManager pluginManager;

    /// <summary>Finds a scene object the first time it is asked for, so it is there during the scene's Awake.</summary>
    static T SceneObject<T>(ref T cached) where T : UnityEngine.Object
    {
        if (!cached) cached = FindObjectOfType<T>();
        return cached;
    }

    public AudioController AudioController
    {
        get { return AudioController.Instance; }
    }

    public ScrollController ScrollController
    {
        get { return SceneObject(ref scrollController); }
    }

    public CameraController CameraController
    {
        get { return SceneObject(ref cameraController); }
    }

    public HeightColliders HeightCollider
    {
        get { return SceneObject(ref heightCollider); }
    }

    /// <summary>The player's StateSwitcher; it sits on the player object.</summary>
    public StateSwitcher stateSwitcher
    {
        get { return SceneObject(ref playerStateSwitcher); }
    }

    public GameObject Player
    {
        get { return stateSwitcher ? stateSwitcher.gameObject : null; }
    }

    public PluginManager PluginManager
    {
        get { return SceneObject(ref pluginManager); }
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

        sessionTimeMark = Time.realtimeSinceStartup;
        LoadSaveGame();
        EnsureCurrentLevel();

        RateMeFBController = gameObject.AddComponent<RateMeFBController>();
        RateMeFBController.Initialize();
        WriteSaveGame(false);
    }

    void Start()
    {
        // Banners and interstitials start with the game, unless they were bought away.
        if (PluginManager) PluginManager.InitializeAds();
        // A player who allowed analytics before is tracked from the start.
        if (PluginManager && AnalyticsAllowed()) PluginManager.InitAnalytics();
        Application.LoadLevel((int)Scenes.Loading);
    }

    void Update()
    {
        // The level's clock runs only while the runner runs, not while he lies dead.
        if (gameStarted && state == GameState.Game && stateSwitcher && !stateSwitcher.GetCurrentControl().playerDead)
        {
            levelTimer += Time.deltaTime;
            // A level with a time limit is completed when its time is up: the tour bus is reached.
            if (!IsEndlessLevel() && GetLevelTime() > 0f && levelTimer >= GetLevelTime())
            {
                ScrollController.SetScrollSpeed(0f);
                // Completed for the first time, the level's result screen shows its rewards.
                if (CompleteLevel(CurrentLevel.code, new bool[0], true))
                    PanelsController.Instance.LevelScore.SetRewards(CurrentLevel.levelType.rewards);
                PanelsController.Instance.OpenPanel(PanelsController.Instance.LevelScore);
            }
        }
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
            lastScene = sceneLoaded;
            sceneLoaded = (Scenes)level;
            ResetRun();
            if (sceneLoaded == Scenes.MiniGame)
            {
                PayMiniGame();
            }
            MusicPlaylist playlist;
            if (AudioController && sceneMusic.TryGetValue(sceneLoaded, out playlist))
            {
                AudioController.PlayMusic(playlist);
                AudioController.FadeMusic(1f, 0.5f);
            }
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
        EnsureCurrentLevel();
        LoadRoom(Scenes.Game);
    }

    /// <summary>Goes through the loading screen to the mini game; its loading pays for it.</summary>
    public void LoadMiniGameRoom()
    {
        LoadRoom(Scenes.MiniGame);
    }

    void LoadRoom(Scenes scene)
    {
        if (fadeMusic && AudioController)
        {
            AudioController.FadeMusic(0f, 0.1f);
        }
        fadeMusic = true;
        nextScene = scene;
        Application.LoadLevel((int)Scenes.Loading);
    }

    /// <summary>Whether the music fades out on the next room change; each room starts its own.</summary>
    public void SetFadeMusic(bool fade)
    {
        fadeMusic = fade;
    }

    /// <summary>
    /// Restarts the level in place after the screen has faded to black: the world, the player and
    /// the run's state back to the start, and the main menu again; between the runs the
    /// interstitial shows unless the ads were bought away.
    /// </summary>
    public IEnumerator RestartDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        ResetRun();
        ScrollController.Restart();
        FindObjectOfType<HighScoreSignSpawner>().Reset();
        FindObjectOfType<LevelSpawner>().Reset();
        HeightCollider.SetColliderActive(true);
        stateSwitcher.Restart();
        Player.GetComponent<PlayerControl>().Restart();
        CoinBar.Instance.Reset();
        CameraController.LerpVignetteAlpha(0f, 0f);
        PanelsController.Instance.Revive.TimesRevived = 0;
        PanelsController.Instance.Restart();
        if (!GetAdsAway())
        {
            ShowVideoInterstitial();
        }
    }

    /// <summary>True while the character has not been created yet.</summary>
    public bool GetCharacterCustomization()
    {
        return saveDataContainer.playerSaveData.characterCustomization;
    }

    /// <summary>The ad-free layout for narrow (4:3-like) screens.</summary>
    public bool UseAdjustedMenu()
    {
        return Screen.height > 0 && (float)Screen.width / Screen.height < 1.5f;
    }

    #endregion

    #region Game state

    public GameState State()
    {
        return state;
    }

    public void SetState(GameState newState)
    {
        state = newState;
        if (newState == GameState.Game && !gameStarted)
        {
            gameStarted = true;
            miniGameCompleted = false;
            // A level counts as played once its run starts, from the map or the backstage.
            GetCurrentLevelData().levelPlayed = true;
            GrantRunPowerUps();
        }
    }

    /// <summary>What the mini game won and the start power-up go to the player as the run starts, once.</summary>
    void GrantRunPowerUps()
    {
        StateSwitcher player = stateSwitcher;
        if (!player)
        {
            return;
        }
        player.SetShieldLayers(miniGameShieldLayers);
        if (miniGameMagnet) player.GetPowerup(StateSwitcher.PowerUps.Magnet);
        if (miniGameDoubleCoin) player.GetPowerup(StateSwitcher.PowerUps.DoubleCoin);
        if (powerupOnStart.HasValue) player.GetPowerup(powerupOnStart.Value);
        miniGameShieldLayers = 0;
        miniGameMagnet = miniGameDoubleCoin = false;
        powerupOnStart = null;
    }

    /// <summary>True from the start of a run until the scene changes, game over included.</summary>
    public bool GetGameStarted()
    {
        return gameStarted;
    }

    void ResetRun()
    {
        state = GameState.Menu;
        gameStarted = false;
        runCoins = 0;
        levelTimer = 0f;
    }

    public bool IsEndlessLevel()
    {
        return CurrentLevel != null && CurrentLevel.levelType != null && CurrentLevel.levelType.endlessLevel;
    }

    /// <summary>The first level is the tutorial until it has been completed.</summary>
    public bool IsTutorialRun()
    {
        return CurrentLevel != null && CurrentLevel.code == FirstLevel && !GetCurrentLevelData().completed;
    }

    public float GetLevelTime()
    {
        return CurrentLevel != null && CurrentLevel.levelType != null ? CurrentLevel.levelType.duration : 0f;
    }

    public float GetRemainLevelTime()
    {
        return Mathf.Max(0f, GetLevelTime() - levelTimer);
    }

    /// <summary>The player comes back and the world scrolls on at the level's speed.</summary>
    public void DoRevive()
    {
        Player.GetComponent<PlayerControl_Default>().Reanimate();
        ScrollController.SetScrollSpeed(CurrentLevel.levelType.scrollSpeed, true);
    }

    #endregion

    #region Economy

    public int GetPlayerCoins()
    {
        return saveDataContainer.playerSaveData.coins;
    }

    public void SetPlayerCoins(int coins)
    {
        saveDataContainer.playerSaveData.coins = coins;
    }

    /// <summary>Coins gained while a run is being played also count as coins of the run.</summary>
    public void IncrementPlayerCoins(int coins)
    {
        saveDataContainer.playerSaveData.coins += coins;
        if (gameStarted && state == GameState.Game)
        {
            runCoins += coins;
        }
    }

    public int GetPlayerGameCoins()
    {
        return runCoins;
    }

    public void DecrementPlayerInGameCoins(int coins)
    {
        runCoins = Mathf.Max(0, runCoins - coins);
    }

    public int GetHearts()
    {
        return saveDataContainer.playerSaveData.hearts;
    }

    public void IncrementHearts(int hearts)
    {
        saveDataContainer.playerSaveData.hearts += hearts;
    }

    public void DecrementHearts()
    {
        PlayerSaveData save = saveDataContainer.playerSaveData;
        save.hearts = Mathf.Max(0, save.hearts - 1);
    }

    #endregion

    #region Levels

    /// <summary>Falls back to the last played level, or the first one, when none is picked.</summary>
    void EnsureCurrentLevel()
    {
        if (CurrentLevel != null) return;
        DBItem last = DB.instance.GetItem(saveDataContainer.playerSaveData.lastPlayedLevel);
        CurrentLevel = last != null && last.levelType != null ? last : DB.instance.GetItem(FirstLevel);
    }

    /// <summary>The highscore in meters of a level; -1 is the current level, 0 none yet.</summary>
    public int GetPlayerHighscore(int level = -1)
    {
        if (level == -1)
        {
            level = CurrentLevel != null ? CurrentLevel.code : 0;
        }
        LevelSaveData data = GetLevelData(level);
        return data != null ? data.highscore : 0;
    }

    public void SetPlayerHighscore()
    {
        LevelSaveData data = GetCurrentLevelData();
        int meters = ScrollController.GetMeters();
        if (meters > data.highscore)
        {
            data.highscore = meters;
        }
    }

    /// <summary>Stars are the level missions done, over every level.</summary>
    public int GetStarCount()
    {
        int stars = 0;
        foreach (LevelSaveData data in saveDataContainer.levelSaveData)
        {
            foreach (LevelMission mission in data.missions)
            {
                if (mission != null && !mission.priority.availability) stars++;
            }
        }
        return stars;
    }

    /// <summary>The record of an unlocked level, or null.</summary>
    public LevelSaveData GetLevelData(int code)
    {
        return saveDataContainer.levelSaveData.Find(x => x.code == code);
    }

    /// <summary>The record of the current level, made when it has none yet.</summary>
    public LevelSaveData GetCurrentLevelData()
    {
        EnsureCurrentLevel();
        int code = CurrentLevel != null ? CurrentLevel.code : FirstLevel;
        return GetLevelData(code) ?? AddLevelData(code);
    }

    LevelSaveData AddLevelData(int code)
    {
        LevelSaveData data = LevelSaveData.Create(code);
        saveDataContainer.levelSaveData.Add(data);
        return data;
    }

    /// <summary>Picks a level of the world map; its ID counts from the first level's code.</summary>
    public void SetLevelInfo(string continent, int levelId)
    {
        int code = FirstLevel + levelId;
        CurrentLevel = DB.instance.GetItem(code);
        saveDataContainer.playerSaveData.lastPlayedLevel = code;
        (GetLevelData(code) ?? AddLevelData(code)).unlockAnimation = false;
    }

    /// <summary>
    /// Records the missions done in a run; each newly done one animates its star once. A completed
    /// level unlocks the levels that require it. True when the level was completed for the first time.
    /// </summary>
    public bool CompleteLevel(int code, bool[] missions, bool completed)
    {
        LevelSaveData data = GetLevelData(code) ?? AddLevelData(code);
        bool first = completed && !data.completed;
        if (data.starAnimation == null)
        {
            data.starAnimation = new bool[data.missions.Count];
        }
        for (int i = 0; i < missions.Length && i < data.missions.Count; i++)
        {
            if (missions[i] && data.missions[i].priority.availability)
            {
                data.missions[i].priority.availability = false;
                data.starAnimation[i] = true;
            }
        }
        data.completed |= completed;
        if (completed)
        {
            DoUnlockNextLevel(code);
        }
        return first;
    }

    /// <summary>Unlocks, with an unlock animation, every level that requires the given one.</summary>
    public void DoUnlockNextLevel(int code)
    {
        DBCategory levels = DB.instance.GetCategory((uint)DB.Category.Levels);
        if (levels == null) return;
        foreach (DBItem item in levels.items)
        {
            if (GetLevelData(item.code) != null) continue;
            foreach (string id in item.GetItemType().levelRequirement.Split(','))
            {
                int needed;
                if (int.TryParse(id, out needed) && needed == code)
                {
                    AddLevelData(item.code).unlockAnimation = true;
                    break;
                }
            }
        }
    }

    #endregion

    #region Customization

    public PlayerGender GetPlayerGender()
    {
        return (PlayerGender)saveDataContainer.playerSaveData.gender;
    }

    /// <summary>
    /// The outfit of a gender (null: the current one). Index 0 holds the gender; each slot an item
    /// code, its negated code once taken off, or -1 when empty.
    /// </summary>
    public int[] GetCustomizationValues(PlayerGender? gender = null)
    {
        PlayerSaveData save = saveDataContainer.playerSaveData;
        PlayerGender g = gender ?? GetPlayerGender();
        int[] values = g == PlayerGender.Female ? save.femaleCustomization : save.maleCustomization;
        values[0] = g == PlayerGender.Female ? (int)PlayerGender.Female : (int)PlayerGender.Male;
        return values;
    }

    /// <summary>Customizable.Gender sets the gender; any other slot one of the current outfit.</summary>
    public void SetCustomizationValues(Customizable slot, int code)
    {
        if (slot == Customizable.Gender)
        {
            saveDataContainer.playerSaveData.gender = code;
            return;
        }
        GetCustomizationValues()[SavedCustomizableToInt(slot)] = code;
    }

    public int SavedCustomizableToInt(Customizable c)
    {
        return (int)c;
    }

    static int CustomizationLength()
    {
        int max = 0;
        foreach (object value in Enum.GetValues(typeof(Customizable)))
        {
            max = Math.Max(max, Convert.ToInt32(value));
        }
        return max + 1;
    }

    /// <summary>The colour chosen for an item, else the item's own.</summary>
    public int GetSpriteColor(int itemCode)
    {
        CustomizationColors saved = saveDataContainer.playerSaveData.customizationColors.Find(x => x.code == itemCode);
        if (saved != null) return saved.color;
        DBItem item = DB.instance.GetItem(itemCode);
        return item != null ? item.GetItemType().spritecolor : 0;
    }

    public SkinColor GetPlayerSkinColor()
    {
        return (SkinColor)saveDataContainer.playerSaveData.skinColor;
    }

    public void SetPlayerSkinColor(SkinColor color)
    {
        saveDataContainer.playerSaveData.skinColor = (int)color;
    }

    public List<ShoppedItemClass> GetShoppedItems()
    {
        return saveDataContainer.playerSaveData.shoppedItems;
    }

    /// <summary>
    /// A bought item is owned (Equipped), a new one for sale; an item never drops to a lower state.
    /// </summary>
    public void AddShoppedItem(int code, ShopItemState itemState)
    {
        int status = itemState == ShopItemState.Bought ? (int)ShopItemState.Equipped : (int)itemState;
        List<ShoppedItemClass> items = GetShoppedItems();
        ShoppedItemClass item = items.Find(x => x.code == code);
        if (item == null)
        {
            items.Add(new ShoppedItemClass { code = code, status = status });
        }
        else
        {
            item.status = Math.Max(item.status, status);
        }
    }

    #endregion

    #region Upgrades and power-ups

    /// <summary>0 = locked, -1 = unlocked but not bought, 1.. = bought levels.</summary>
    public int GetPowerupUpgradeLevel(Upgradeable upgradeable)
    {
        return saveDataContainer.playerSaveData.upgradeLevels[(int)upgradeable];
    }

    public void SetPowerupUpgradeLevel(Upgradeable upgradeable, int level)
    {
        saveDataContainer.playerSaveData.upgradeLevels[(int)upgradeable] = level;
    }

    public float GetUpgradeValue(Upgradeable upgradeable)
    {
        int i = (int)upgradeable;
        return upgradeBase[i] + upgradeStep[i] * Mathf.Max(0, GetPowerupUpgradeLevel(upgradeable));
    }

    /// <summary>The next run starts with this power-up.</summary>
    public void SetPowerupOnStart(StateSwitcher.PowerUps powerup)
    {
        powerupOnStart = powerup;
    }

    /// <summary>What the mini game won for the next run.</summary>
    public void SetMiniGamePowerUps(int layers, bool magnet, bool doubleCoin)
    {
        miniGameShieldLayers = layers;
        miniGameMagnet = magnet;
        miniGameDoubleCoin = doubleCoin;
    }

    /// <summary>One mini game before each run, free or for a heart.</summary>
    public bool MiniGameIsEnabled()
    {
        return !miniGameCompleted && (MiniGameIsFree() || GetHearts() >= MiniGameHeartCost);
    }

    void PayMiniGame()
    {
        PlayerSaveData save = saveDataContainer.playerSaveData;
        if (save.freeMinigames > 0)
            save.freeMinigames--;
        else
            save.hearts = Mathf.Max(0, save.hearts - MiniGameHeartCost);
    }

    public bool MiniGameIsFree()
    {
        return saveDataContainer.playerSaveData.freeMinigames > 0;
    }

    public void IncrementFreeMinigames(int count)
    {
        saveDataContainer.playerSaveData.freeMinigames += count;
    }

    #endregion

    #region Ads and plugins

    /// <summary>Hides the banner once the ads are bought away.</summary>
    public static void OnAdsDisable()
    {
        AdManager.Instance.SetAdVisibility(false);
        if (Instance != null)
        {
            Instance.SetAdHeight(0f);
        }
    }

    public bool GetAdsAway()
    {
        return saveDataContainer.playerSaveData.adsAway;
    }

    public void SetAdsAway(bool away)
    {
        saveDataContainer.playerSaveData.adsAway = away;
    }

    /// <summary>Height in pixels of the banner at the top of the screen.</summary>
    public float GetAdHeight()
    {
        return GetAdsAway() ? 0f : adHeight;
    }

    public void SetAdHeight(float height)
    {
        adHeight = height;
    }

    public void ShowVideoInterstitial()
    {
        ShowInterstitial("DefaultInterstitial");
    }

    public void ShowRewardedInterstitial()
    {
        ShowInterstitial("SuperSonicInterstitial");
    }

    /// <summary>The music pauses while an interstitial is shown.</summary>
    void ShowInterstitial(string module)
    {
        if (!InterstitialManager.Instance.IsInterstitialReady(module)) return;
        if (AudioController) AudioController.PauseMusic();
        InterstitialManager.Instance.ShowInterstitial(module);
    }

    public void InterstitialDismissed()
    {
        if (AudioController) AudioController.ResumeMusic();
    }

    public void SetPublishActions(bool granted)
    {
        saveDataContainer.playerSaveData.publishActions = granted;
    }

    #endregion

    #region Analytics

    /// <summary>Opens a view: it is reported while the player allows analytics.</summary>
    public void TrackView(string view)
    {
        trackedViews.Add(view);
        if (AnalyticsAllowed())
        {
            AnalyticsManager.Instance.TrackView(view);
        }
    }

    public void PopTrackedView()
    {
        if (trackedViews.Count > 0)
        {
            trackedViews.RemoveAt(trackedViews.Count - 1);
        }
    }

    public string GetLastView()
    {
        return trackedViews.Count > 0 ? trackedViews[trackedViews.Count - 1] : string.Empty;
    }

    public void TrackEvent(string category, string action, string label)
    {
        if (AnalyticsAllowed())
        {
            AnalyticsManager.Instance.TrackEvent(category, action, label);
        }
    }

    bool AnalyticsAllowed()
    {
        return saveDataContainer.playerSaveData.analyticsEnabled == 1;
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
            NewSaveGame();
            Debug.Log("New save game created at " + SavePath());
        }
        FitSaveGame();
    }

    /// <summary>
    /// Lists are filled here, not in the save classes, because the XML reader adds to the lists
    /// they are constructed with: the first level is open, the free items are owned and worn.
    /// </summary>
    void NewSaveGame()
    {
        PlayerSaveData save = saveDataContainer.playerSaveData;
        save.hearts = StartHearts;
        AddLevelData(FirstLevel);
        FitSaveGame();

        DBCategory customizables = DB.instance.GetCategory((uint)DB.CategoryIndex.Customizable);
        if (customizables == null) return;
        foreach (DBItem item in customizables.items)
        {
            gamedatabase.DBItemType type = item.GetItemType();
            save.customizationColors.Add(new CustomizationColors { code = item.code, color = type.spritecolor });
            if (type.price > 0 || type.customizables.Count == 0) continue;
            save.shoppedItems.Add(new ShoppedItemClass { code = item.code, status = (int)ShopItemState.Equipped });
            int slot = SavedCustomizableToInt((Customizable)type.customizables[0].customizableType);
            if (type.gender != (int)PlayerGender.Female && save.maleCustomization[slot] == -1)
                save.maleCustomization[slot] = item.code;
            if (type.gender != (int)PlayerGender.Male && save.femaleCustomization[slot] == -1)
                save.femaleCustomization[slot] = item.code;
        }
    }

    /// <summary>Gives the arrays of the save their full length, new slots empty.</summary>
    void FitSaveGame()
    {
        PlayerSaveData save = saveDataContainer.playerSaveData;
        save.maleCustomization = Fit(save.maleCustomization, CustomizationLength(), -1);
        save.femaleCustomization = Fit(save.femaleCustomization, CustomizationLength(), -1);
        save.maleCustomization[0] = (int)PlayerGender.Male;
        save.femaleCustomization[0] = (int)PlayerGender.Female;
        if (save.upgradeLevels == null)
        {
            save.upgradeLevels = new int[Enum.GetValues(typeof(Upgradeable)).Length];
            save.upgradeLevels[(int)Upgradeable.Jump] = -1;
            save.upgradeLevels[(int)Upgradeable.Revive] = -1;
        }
        save.upgradeLevels = Fit(save.upgradeLevels, Enum.GetValues(typeof(Upgradeable)).Length, 0);
    }

    static int[] Fit(int[] values, int length, int empty)
    {
        if (values != null && values.Length >= length) return values;
        int[] fitted = new int[length];
        for (int i = 0; i < length; i++)
        {
            fitted[i] = values != null && i < values.Length ? values[i] : empty;
        }
        return fitted;
    }

    /// <summary>Adds the time played since the last call to the statistics.</summary>
    public void SaveGameTime()
    {
        float now = Time.realtimeSinceStartup;
        saveDataContainer.hallOfFameSaveData.time += Mathf.Max(0f, now - sessionTimeMark);
        sessionTimeMark = now;
    }

    /// <summary>
    /// Writes the save game as UTF-8 XML. The flag asks for a cloud upload as well, which this
    /// build has no service for, so both forms write the file.
    /// </summary>
    public void WriteSaveGame(bool upload)
    {
        SaveGameTime();
        using (var writer = new Utf8StringWriter())
        {
            new XmlSerializer(typeof(SaveDataContainer)).Serialize(writer, saveDataContainer);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(SavePath(), writer.ToString());
        }
    }

    #endregion
}
