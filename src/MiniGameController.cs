using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniGameController : MonoBehaviour
{
    const float defaultRotationTime = 0.35f;
    const float guitarRotationIntensity = 1.5f;
    const float maxRotation = 12.0f;
    const float guitarShakeTime = 0.5f;
    const float guitarShakeIntensity = 0.125f;
    const float scaleTime = 0.75f;
    const float scaledFrom = 0.25f;
    const float coinTravelTime = 1.2f;

    [SerializeField]
    GameObject[] strings = new GameObject[6];

    Queue<MiniGameCoin> coinQueue = new Queue<MiniGameCoin>();

    bool waitForInput = true;

    public enum GameState
    {
        Introduction,
        Menu,
        Game,
        GameOver,
    }
    public GameState gameState;

    Vector3 defaultCoinPosition = new Vector3(10.0f, 2.15f, 0.0f);
    public float volume = 1.0f;

    public MiniGamePatternManager patternManager;

    [SerializeField]
    Sprite counterFull;

    [SerializeField]
    Sprite coinGold;

    [SerializeField]
    Sprite coinSilver;

    float movementSpeed = 1.0f;

    [SerializeField]
    GameObject infoPanel;

    [SerializeField] 
    Animator guitarAnimator;

    GameObject coinObj;
    GameObject magnetObj;
    GameObject doubleCoinObj;
    GameObject brokenStringObj;
    GameObject guitar;
    GameObject neon;
    GameObject guitarNeckBegin;
    MiniGameHand hand;
    MiniGameGauge gauge;
    int brokenStringIndex;
    float timer;
    float neonRange;
    Vector2 targetPosition;
    float stringBendCounter;
    float stringBendTime;
    float stringBendYield;
    int stringIndex = 0;
    int maxCoins = 0;
    int coinCounter = 0;

    // Counts the coins already collected or missed
    int usedCoinCounter = 0;
    // Index into the spawn times
    int index;
    GameObject latestCoin;
    bool gameOver;
    float substractionTime;
    public bool magnetCollected = false;
    public bool doubleCoinCollected = false;
    bool magnetSpawned = false;
    bool doubleCoindSpawned = false;
    public int layers = 0;
    float inputOffset = 0.3f;
    float guitarRotation;
    [SerializeField]
    TweenRotation rotationTween;
    public List<float> spawnTimes = new List<float>();
    float guitarShake;
    Vector3 guitarDefaultPosition;
    float scaleCounter;
    public bool blockInput { get; private set; }

    Animator animatorLightning;

    UILabel coinHUDLabel;

    [SerializeField] MeshRenderer layerLabel_1;
    [SerializeField] MeshRenderer layerLabel_2;
    SpriteRenderer layerCounter1;
    SpriteRenderer layerCounter2;
    SpriteRenderer glow1;
    SpriteRenderer glow2;

    public static MiniGameController Instance = null;

    float lastFailTime = 0.0f;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        int levelId = 0;

        if (GameController.Instance.CurrentLevel == null)
        {
            levelId = GameController.Instance.GetSaveDataContainer().playerSaveData.lastPlayedLevel;
            GameController.Instance.CurrentLevel = DB.instance.GetCategory((uint)DB.Category.Levels).getItemsFromSubCategory(index).Find(x => x.code == 5001);

            if (levelId == 0)
            {
                levelId = 5001;
            }
        }
        Init();
    }

    public void Init()
    {
        if(GameController.Instance.CurrentLevel != null)
        {
            if (GameController.Instance.CurrentLevel.levelType.endlessLevel)
            {
                movementSpeed = 1.0f;
            }
            else
            {
                movementSpeed = 0.5f + (GameController.Instance.CurrentLevel.levelType.scrollSpeed - 8.0f) * 0.125f;
            }
        }
        else
        {
            movementSpeed = 1.0f;
        }

        if(Debug.isDebugBuild)
            Debug.Log("Speed: " + movementSpeed);

        // check if we need to open our minigame interface
        if (PanelsController.Instance.MiniGameUI.gameObject.activeInHierarchy)
        {
            PanelsController.Instance.AddToStack(PanelsController.Instance.MiniGameUI);
        }

        GameController.Instance.TrackView("MINI_GAME");

        GameController.Instance.miniGameCompleted = false;

        // Get Objects
        strings[0] = GameObject.Find("String E Low"); //E
        strings[1] = GameObject.Find("String A"); //A
        strings[2] = GameObject.Find("String D"); //D
        strings[3] = GameObject.Find("String G"); //G
        strings[4] = GameObject.Find("String B"); //B
        strings[5] = GameObject.Find("String E High"); //E High

        brokenStringIndex = 0;

        lastFailTime = 0.0f;

        // Load Prefabs
        coinObj = (GameObject)Resources.Load("MiniGame/Coin");
        magnetObj = (GameObject)Resources.Load("MiniGame/Magnet");
        doubleCoinObj = (GameObject)Resources.Load("MiniGame/DoubleCoin");
        brokenStringObj = (GameObject)Resources.Load("MiniGame/BrokenString");

        guitar = GameObject.Find("Guitar").gameObject;
        guitarDefaultPosition = guitar.transform.localPosition;
        neon = guitar.transform.Find("Neon").gameObject;
        guitarNeckBegin = guitar.transform.Find("GuitarNeckBegin").gameObject;
        hand = guitar.transform.Find("Hand").GetComponent<MiniGameHand>();
        gauge = guitar.transform.Find("Gauge/Radial Bar").GetComponent<MiniGameGauge>();

        stringBendTime = 0.2f;
        stringBendCounter = 0.0f;
        stringBendYield = 0.05f;
        scaleCounter = scaleTime;

        neonRange = 0.65f;

        if (neon != null)
            targetPosition = new Vector2(neon.transform.position.x + neonRange, neon.transform.position.x - neonRange);

        // Custom objects
        animatorLightning = GameObject.Find("Lightning").GetComponent<Animator>();

        SetSpawnTimes();
        UpdateCoinSpawnTime();
        
        ScaleGuitar();

        if(GameController.Instance.AudioController != null)
        {
            GameController.Instance.AudioController.Init();
        }

#if UNITY_WEBGL
        AudioController.Instance.SetBusVolume(AudioBus.MINIGAME_GUITAR, 1.0f, true);
#endif
        AudioController.Instance.SetBusVolume(AudioBus.MINIGAME_GUITAR, 0.0f);
        AudioController.Instance.PlayMusic(MusicPlaylist.MiniGame);
        AudioController.Instance.FadeMusic(1.0f, 0.05f);

        blockInput = GameController.Instance.GetSaveDataContainer().playerSaveData.miniGameFirstRun;

        layerLabel_1.sortingLayerName = "MiniGame";
        layerLabel_2.sortingLayerName = "MiniGame";

        layerLabel_1.sortingOrder = 4;
        layerLabel_2.sortingOrder = 4;

        layerCounter1 = GameObject.Find("LayerCounter_1").GetComponent<SpriteRenderer>();
        layerCounter2 = GameObject.Find("LayerCounter_2").GetComponent<SpriteRenderer>();

        glow1 = GameObject.Find("Glow1").GetComponent<SpriteRenderer>();
        glow2 = GameObject.Find("Glow2").GetComponent<SpriteRenderer>();

        glow1.enabled = false;
        glow2.enabled = false;

        //HOFController HOF
        HOFController.instance.SendInfo(new HOFInfo.HOFMiniGameInfo(HOFInfo.HOFMiniGameInfo.Target.Plays));

        GameController.Instance.AudioController.ResumeMusic();

        PanelsController.Instance.MiniGameUI.RefreshHUDButton(true);

        if (GameController.Instance.GetSaveDataContainer().playerSaveData.miniGameFirstRun)
        {
            gameState = GameState.Introduction;
            PanelsController.Instance.OpenPanel(infoPanel.GetComponent<Panel>());
        }
        else
        {
            gameState = GameState.Menu;
        }
    }

    void ScaleGuitar()
    {
        if (scaleCounter > 0.0f)
        {
            scaleCounter -= Time.deltaTime;

            if (scaleCounter < 0.0f)
            {
                scaleCounter = 0.0f;
            }

            guitar.transform.localScale = Vector3.Lerp(Vector3.one * scaledFrom, Vector3.one, 1.0f - scaleCounter / scaleTime);
        }
    }

    void Update()
    {
        if (!blockInput && scaleCounter <= 0.0f)
        {
            targetPosition = new Vector2(neon.transform.position.x + neonRange, neon.transform.position.x - neonRange);
            if (waitForInput)
            {
                if (InputController.JumpButtonDown() && PanelsController.Instance.PanelStack.Count < 2) //for touchController
                {
                    foreach (MiniGameCoin coin in coinQueue)
                    {
                        coin.StartMoving();
                    }

                    substractionTime = Time.time;
                    StartPatternMusic();
                    waitForInput = false;
                    PanelsController.Instance.MiniGameUI.RefreshHUDButton(true);
                    PanelsController.Instance.MiniGameUI.SetCoinCounter(false);
                    PanelsController.Instance.MiniGameUI.DisableInfo();
                    gameState = GameState.Game;
                }
                return;
            }

            CheckCoins();

            BendStrings();

            //Spawns coins in the line from default Gameplay timing successfully.
            if (Time.time - substractionTime > timer && coinCounter < maxCoins && !gameOver)
            {
                coinCounter++;
                if(coinCounter < maxCoins)
                    timer = spawnTimes[coinCounter];

                SpawnCoin(defaultCoinPosition, true);
            }
        }
    }

    void LateUpdate()
    {
        ScaleGuitar();
        GuitarShake();
    }

    /// <summary>
    /// Update the coin spawn timers based on the current speed.
    /// </summary>
    void UpdateCoinSpawnTime()
    {
        //Adjusting times with movementSpeed
        for (int i = 0; i < spawnTimes.Count; i++)
        {
            if (spawnTimes[i] * movementSpeed - coinTravelTime < 0)
            {
                spawnTimes[i] = spawnTimes[i] * movementSpeed - coinTravelTime;
            }
            else
            {
                spawnTimes[i] = spawnTimes[i] - (coinTravelTime + (0.1f * (1.0f - movementSpeed))) / movementSpeed;
            }
        }

        coinCounter = -1;

        //"Time offset for preparing all coins in the game"

        index = 0;

        while (coinCounter == -1)
        {
            if (spawnTimes[index] >= 0)
            {
                coinCounter = index;
                break;
            }

            float offset = (defaultCoinPosition.x - neon.transform.localPosition.x) * (Mathf.Abs(spawnTimes[index]) / coinTravelTime);

            SpawnCoin(defaultCoinPosition - Vector3.right * offset, false);

            index++;
        }

        substractionTime = Time.time;
        timer = spawnTimes[coinCounter];
        maxCoins = spawnTimes.Count;
        usedCoinCounter = coinCounter;
    }

    void BendStrings()
    {
        if (stringBendCounter > 0.0f)
        {
            stringBendCounter -= Time.deltaTime;

            if (stringBendCounter < 0.0f)
            {
                stringBendCounter = 0.0f;
            }
        }
        else
        {
            return;
        }

        if (stringBendCounter < stringBendTime - stringBendYield && stringIndex < strings.Length)
        {
            float stringOffset = (stringBendTime - stringBendYield) / 6;
            if (stringBendCounter < stringBendTime - stringBendYield - stringOffset * stringIndex)
            {
                if(strings[stringIndex] != null)
                    strings[stringIndex].GetComponent<MiniGameString>().StartBend();
             
                stringIndex++;
            }
        }
    }

    void CheckCoins()
    {
        if (coinCounter < maxCoins || coinQueue.Count > 0)
        {
            MiniGameCoin coin = null;

            if (coinQueue.Count > 0)
            {
                coin = coinQueue.Peek();
                if (coin != null)
                {
                    if (coin.transform.position.x < targetPosition.y)
                    {
                        coin.ExplodeCoin();
                        coinQueue.Dequeue();
                        usedCoinCounter++;
                    }
                }
            }

            if (InputController.JumpButtonDown() && !PanelsController.Instance.CountingDown) //for touch Controller
            {
                if(coin != null)
                {
                    if(coin.transform.position.x < targetPosition.x)
                    {
                        if(coin.transform.position.x > targetPosition.y)
                        {
                            // Player presses in the right time.
                            neon.GetComponent<MiniGameNeon>().StartPulse();

                            gauge.SetPercentage(gauge.GetPercentage() + (100.0f / (float)spawnTimes.Count));
                            
                            if(gauge.GetPercentage() >= 50 && layers == 0)
                            {
                                layerCounter1.sprite = counterFull;
                                glow1.enabled = true;
                                layers = 1;
                            }

                            if (gauge.GetPercentage() > 99.8f)
                            {
                                layerCounter2.sprite = counterFull;
                                glow2.enabled = true;
                                layers = 2;
                            }

                            volume = 1.0f;

                            HandStroke();

                            if (coin.tag == "DoubleCoin")
                            {
                                doubleCoinCollected = true;
                                PanelsController.Instance.MiniGameUI.Collected(StateSwitcher.PowerUps.DoubleCoin);
                            }
                            else if (coin.tag == "Magnet")
                            {
                                magnetCollected = true;
                                PanelsController.Instance.MiniGameUI.Collected(StateSwitcher.PowerUps.Magnet);
                            }
                            
                            coin.AbsorbCoin();
                            coinQueue.Dequeue();
                            usedCoinCounter++;
                            IncrementCoins();
                        }
                        else
                        {
                            if(gameState != GameState.GameOver)
                            {
                                // Input wasted. Break string and block the players from missing another coin
                                volume = 0.0f;

                                AudioController.Instance.PlaySound(SoundClip.StringBreak);
                                AudioController.Instance.PlaySound(SoundClip.CrowdDeath);

                                HandStroke();
                                BreakString();
                            }
                        }
                    }
                    else
                    {
                        // Input wasted. Break string and block the players from missing another coin 
                        if (gameState != GameState.GameOver)
                        {
                            volume = 0.0f;

                            AudioController.Instance.PlaySound(SoundClip.StringBreak);
                            AudioController.Instance.PlaySound(SoundClip.CrowdDeath);
                            
                            HandStroke();
                            BreakString();
                        }
                    }
                }
                else
                {
                    // Input wasted. Break string and block the players from missing another coin 
                    if (gameState != GameState.GameOver)
                    {
                        volume = 0.0f;

                        AudioController.Instance.PlaySound(SoundClip.StringBreak);
                        AudioController.Instance.PlaySound(SoundClip.CrowdDeath);
                        
                        HandStroke();
                        BreakString();
                    }
                }
            }
           
        }
        else if(!gameOver)
        {
            BlockInput(true);
            Invoke("GameOver", 0.7f);
        }

    }

    void HandStroke()
    {
        if (!gameOver)
        {
            hand.Stroke();

            stringBendCounter = stringBendTime;
            stringIndex = 0;
        }
    }

    void BreakString()
    {
        float gaugePercentage = gauge.GetPercentage() - (100.0f / (float)maxCoins);

        if (glow1.enabled && gaugePercentage > 50.0f || glow1.enabled == false)
        {
            gauge.SetPercentage(gaugePercentage);
        }

        if (brokenStringIndex < strings.Length && Time.time > lastFailTime + inputOffset)
        {
            lastFailTime = Time.time;
            animatorLightning.SetTrigger("LightningTrigger");

            Transform mGString = strings[brokenStringIndex].transform;
            Transform attachPoint = (brokenStringIndex > 2) ? mGString.Find("StringEndingPivot/StringEnding") : mGString.Find("StringEnding");
            GameObject brokenString = (GameObject)Instantiate(brokenStringObj, guitarNeckBegin.transform.position, Quaternion.identity);
            brokenString.transform.parent = mGString;

            brokenString.transform.localPosition = new Vector3(brokenString.transform.localPosition.x, 0.0f, 0.0f);
            brokenString.transform.localEulerAngles = Vector3.zero;
            attachPoint.GetComponent<Animator>().enabled = true;

            brokenString.transform.parent = attachPoint.GetComponent<MiniGameStringAttachPoint>().attach;

            if (brokenStringIndex > 2)
            {
                attachPoint.parent.Rotate(new Vector3(0.0f, 180.0f, 180.0f));
            }

            Destroy(mGString.Find("String").gameObject);

            brokenStringIndex++;

            guitarShake = guitarShakeTime;

            //HOF broken strings
            HOFController.instance.SendInfo(new HOFInfo.HOFMiniGameInfo(HOFInfo.HOFMiniGameInfo.Target.StringBreak));

            //Controller Vibration
            Utilities.PlayVibration(45, VibrationStrength.Strong);
            Utilities.PlayVibration(47, VibrationStrength.Medium);

            if (brokenStringIndex == strings.Length)
            {
                // Game Over
                BlockInput(true);
                MiniGameCoin[] coins = FindObjectsOfType<MiniGameCoin>();
                foreach (MiniGameCoin c in coins)
                {
                    Destroy(c.gameObject);
                }

                Invoke("GameOver", 0.7f);
            }
        }
    }

    void SpawnCoin(Vector3 pos, bool startMoving)
    {
        GameObject spawned;
        if (!doubleCoindSpawned && gauge.GetPercentage() > Random.Range(0, 50))
        {
            spawned = (GameObject)Instantiate(doubleCoinObj, Vector3.zero, Quaternion.identity);
            doubleCoindSpawned = true;
        }
        else if (!magnetSpawned && gauge.GetPercentage() > Random.Range(50, 100))
        {
            spawned = (GameObject)Instantiate(magnetObj, Vector3.zero, Quaternion.identity);
            magnetSpawned = true;
        }
        else
        {
            spawned = (GameObject)Instantiate(coinObj, Vector3.zero, Quaternion.identity);
        }

        MiniGameCoin coin = spawned.GetComponent<MiniGameCoin>();
        coin.SetSpeed(movementSpeed);

        if (layers > 0)
        {
            if (coin.transform.GetComponent<SpriteRenderer>().sprite == coinGold)
                coin.gameObject.GetComponent<SpriteRenderer>().sprite = coinSilver;
        }

        coinQueue.Enqueue(coin);

        spawned.transform.parent = guitar.transform;
        spawned.transform.localPosition = pos;

        if (startMoving)
        {
            coin.StartMoving();
        }

        latestCoin = spawned;
    }

    void GuitarShake()
    {
        if (guitarShake > 0.0f)
        {
            guitarShake -= Time.deltaTime;

            guitar.transform.localPosition = guitar.transform.localPosition + new Vector3(Random.value * guitarShakeIntensity, Random.value * guitarShakeIntensity, 0.0f);

            if (guitarShake < 0.0f)
            {
                guitarShake = 0.0f;
            }
        }
        else if (guitarShake != -1.0f)
        {
            guitar.transform.localPosition = Vector3.Lerp(guitar.transform.localPosition, guitarDefaultPosition, Time.deltaTime);

            if (Vector3.Distance(guitar.transform.localPosition, guitarDefaultPosition) < 0.1f)
            {
                guitarShake = -1.0f;
            }
        }
    }

    void GuitarRotation()
    {
        rotationTween.enabled = true;

        float rotation = rotationTween.to.z + guitarRotationIntensity;
        rotation = Mathf.Clamp(rotation, 0.0f, maxRotation);

        rotationTween.to = new Vector3(0.0f, 0.0f, rotation);
        rotationTween.duration = Random.Range(0.8f, 1.2f) * defaultRotationTime;

        rotationTween.PlayForward();
    }

    public void StopRotation()
    {
        rotationTween.PlayReverse();
    }

    public void StartPatternMusic()
    {
        AudioController.Instance.SetBusVolume(AudioBus.MINIGAME_GUITAR, 1.0f);
        AudioController.Instance.SetBusVolume(AudioBus.ATMO, 0.0f);
        
        if (AudioController.Instance.GetSoundVolume() > 0.005f)
        {
            AudioController.Instance.PauseMusic();
        }

        AudioController.Instance.PlaySound(patternManager.GetLeadGuitar(), null, 0.0f, 1.0f);
    }

    public void StopPatternMusic()
    {
        AudioController.Instance.FadeBusToVolume(AudioBus.MINIGAME_GUITAR, 0.0f, 1.0f);
        AudioController.Instance.SetBusVolume(AudioBus.ATMO, 1.0f);
#if UNITY_WEBGL
        if (WebGLLevelAtmo.Instance != null)
        {
            WebGLLevelAtmo.Instance.StopFade();
            WebGLLevelAtmo.Instance.FadeIn();
        }
#endif
        
        if (AudioController.Instance.GetSoundVolume() > 0.005f)
        {
            AudioController.Instance.ResumeMusic();
        }
    }

    public void PausePatternMusic()
    {
        AudioController.Instance.PauseSound(patternManager.GetLeadGuitar());
        MasterAudio.PauseBus(AudioBus.MINIGAME_GUITAR.ToString());
    }

    public void ResumePatternMusic()
    {
        MasterAudio.UnpauseBus(AudioBus.MINIGAME_GUITAR.ToString());
    }

    public void StartMiniGame()
    {
        Application.LoadLevel("MiniGame");
    }

    public void PauseGame()
    {
        if (GetGameStarted() && !gameOver)
        {
            PausePatternMusic();
            Time.timeScale = 0.0f;
        }

        BlockInput(true);
        gameState = GameState.Menu;
    }

    public void ContinueGame()
    {
        if (GetGameStarted() && gameState != GameState.GameOver && !PanelsController.Instance.MiniGameUI.Result.activeInHierarchy)
        {
            UIEffectsController.Instance.Countdown(3, 0.45f);
        }
        else
        {
            Time.timeScale = 1.0f;
        }

        BlockInput(false);

        if (GetGameStarted())
        {
            if (gameOver)
            {
                gameState = GameState.GameOver;
            }
            else
            {
                gameState = GameState.Game;
            }
        }
        else
        {
            gameState = GameState.Menu;
        }
    }

    public void GameOver()
    {
        CancelInvoke("GameOver");

        gameState = GameState.GameOver;

        float healthPercentage = gauge.GetPercentage();

        StopPatternMusic();

        StartCoroutine(GameController.Instance.AudioController.PlaySoundDelayed(SoundClip.CrowdAtmo, 0.0f, 0.75f));

        if (layers == 1)
        {
            StartCoroutine(GameController.Instance.AudioController.PlaySoundDelayed(SoundClip.CrowdCheer, 0.0f, healthPercentage));
            GameController.Instance.TrackEvent("MINIGAME", "SHIELD", "1");
        }
        else if (layers == 2)
        {
            StartCoroutine(GameController.Instance.AudioController.PlaySoundDelayed(SoundClip.CrowdCheer, 0.0f, healthPercentage));
            GameController.Instance.TrackEvent("MINIGAME", "SHIELD", "2");
        }
        else
        {
            GameController.Instance.TrackEvent("MINIGAME", "SHIELD", "0");
        }

        GameController.Instance.SetMiniGamePowerUps(layers, magnetCollected, doubleCoinCollected);

        PanelsController.Instance.MiniGameUI.ShowResult(layers);

        gameOver = true;
    }

    public void QuitMiniGame()
    {
        Time.timeScale = 1.0f;
        GameController.Instance.miniGameCompleted = true;
        GameController.Instance.lastScene = GameController.Scenes.MiniGame;
        GameController.Instance.PopTrackedView();
        GameController.Instance.LoadGameRoom();
    }

    public bool IsGameOver()
    {
        return gameOver;
    }

    public void Button_InfoOK()
    {
        if (blockInput)
        {
            GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        
            blockInput = false;
            GameController.Instance.GetSaveDataContainer().playerSaveData.miniGameFirstRun = false;
            PanelsController.Instance.ClosePanel(infoPanel.GetComponent<Panel>());
        }
    }

    public void Button_Quit()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        QuitMiniGame();
    }

    /// <summary>
    /// Increments player coins by 2 once a layer is filled, otherwise by 1
    /// </summary>
    public void IncrementCoins()
    {
        int coinsToIncrement = 1;

        if (layers > 0)
        {
            coinsToIncrement = 2;
        }

        GameController.Instance.IncrementPlayerCoins(coinsToIncrement);
        PanelsController.Instance.MiniGameUI.coinsLabel.text = GameController.Instance.GetPlayerCoins().ToString();
    }

    public void GPHighlightDefault()
    {
        if (blockInput)
        {
            infoPanel.GetComponent<Panel_Infotext>().GPSelectDefaultElement();
        }
    }

    void SetSpawnTimes()
    {
        spawnTimes.Clear();
        spawnTimes = patternManager.GetSpawnTimes();
    }

    public void BlockInput(bool state)
    {
        blockInput = state;
    }

    public bool GetGameStarted()
    {
        return !waitForInput;
    }

    public float GetPercentage()
    {
        return gauge.GetPercentage();
    }
}
