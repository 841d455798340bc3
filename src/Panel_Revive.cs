/*
 * Revive countdown shown when a run ends. For three seconds the player can spend a heart to keep
 * playing, while a bar drains and the revive button pulses in a double heartbeat. Each opening
 * runs Reset, which runs Init again to restart the timers, set the GameOver state and fill the
 * level-time counter. Update stops once a revive has started. If the timer runs out, it follows
 * the same steps as Back and opens the level or endless score panel. A spent heart plays the
 * button's exit tweens, and Revive completes the revive.
 */
using UnityEngine;

public class Panel_Revive : Panel
{
    //INITIALIZATION
    private float popupDuration;

    //LOGIC
    private bool heartbeat;
    private bool secondBeat;
    private float sizeFactor;
    private float maximumSize;
    private float heartAlarm;
    public bool hasclicked;
    private float popupAlarm;
    private float relativeScale; 
    private bool reviveStarted;

    //COUNT_REVIVES
    public int TimesRevived;
    public int MaxRevives;
    
    //VISUALS
    private SpriteRenderer heartRenderer;
    [SerializeField]
    private UIProgressBar reviveBar;
    private Transform reviveButton;
    
    //LCOUNTER
    private UISprite fillBar;
    private UILabel timeLabel;
    private string levelDuration;
    private float levelTime;
    private float runDuration;

    void Start()
    {
        TimesRevived = 0;
        // The revive allowance is the upgrade value rounded to the nearest whole number;
        // TimesRevived starts at zero again whenever the component starts.
        MaxRevives = Mathf.RoundToInt(GameController.Instance.GetUpgradeValue(GameController.Upgradeable.Revive));
    }

    public void Awake()
    {
        Init();
    }

    public void Init()
    {
        //LOGIC
        sizeFactor = 1;
        maximumSize = 1.2f;
        // Wait of about two thirds of a second before the first heartbeat; later beats wait 0.65
        // seconds.
        heartAlarm = 0.6666667f;
        popupDuration = 3f;
        popupAlarm = popupDuration;
        relativeScale = 1;

        //VISUALS
        reviveButton = gameObject.transform.FindChild("Popup").FindChild("Button_Revive");

        GameController.Instance.SetState(GameController.GameState.GameOver);
        levelTime = GameController.Instance.GetLevelTime();
        // One second is added before formatting. For example, 74.3 seconds remaining gives 75.3,
        // shown as 01:15; SetLCounterTime takes the second off again for the bar.
        runDuration = GameController.Instance.GetRemainLevelTime() + 1;
        System.TimeSpan time = System.TimeSpan.FromSeconds(runDuration);
        levelDuration = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);

        fillBar = transform.FindChild("Popup/Counter_Time/FillBar").GetComponent<UISprite>();
        fillBar.fillAmount = 0;
        timeLabel = transform.FindChild("Popup/Counter_Time/Progress").GetComponent<UILabel>();
        GameController.Instance.CameraController.LerpVignetteAlpha(0.8f, popupDuration);

        SetLCounterTime();
    }

    public void Reset()
    {
        // Init restores the timers and the counter text first. Clearing the flags and rewinding
        // and disabling the button tweens lets the pulse and the exit tweens play again on each
        // opening.
        Init();
        heartbeat = false;
        secondBeat = false;
        reviveStarted = false;

        transform.FindChild("Popup").FindChild("Button_Revive").GetComponent<TweenAlpha>().ResetToBeginning();
        transform.FindChild("Popup").FindChild("Button_Revive").GetComponent<TweenAlpha>().enabled = false;

        transform.FindChild("Popup").FindChild("Button_Revive").GetComponent<TweenScale>().ResetToBeginning();
        transform.FindChild("Popup").FindChild("Button_Revive").GetComponent<TweenScale>().enabled = false;
    }

    public void Update()
    {
        if (reviveStarted)
        {
            return;
        }
        
        //HANDLE COUNTER
        if(heartAlarm > 0)
        {
            // Counts down the wait before the next heartbeat; at zero the pulse starts.
            heartAlarm -= 1f * Time.deltaTime;
        }
        else
        {
            heartbeat = true;
        }

        // When the three-second timer runs out, the popup cancels itself with the same steps as
        // Back: mission results are allowed, the panel closes, the view is popped and the level or
        // endless score panel opens.
        if(popupAlarm > 0 && !reviveStarted)
        {
            popupAlarm -= 1f * Time.deltaTime;
        }
        else
        {
            // AUTO CANCEL
            heartbeat = false;

            GameController.Instance.showMissionResults = true;
            GameController.Instance.CameraController.LerpVignetteAlpha(0.8f, 0.6f);

            PanelsController.Instance.ClosePanel(this);

            GameController.Instance.PopTrackedView();
            if (!GameController.Instance.IsEndlessLevel())
            {
                PanelsController.Instance.OpenPanel(PanelsController.Instance.LevelScore, true);
            }
            else
            {
                PanelsController.Instance.OpenPanel(PanelsController.Instance.Score, true);
            }
        }

        maximumSize = 1.2f;

        // The bar drains from 1 to 0 with the timer; with 1.5 of the 3 seconds left it reads 0.5.
        reviveBar.value = popupAlarm / popupDuration;

        // Pulse sequence: the scale grows at 1 per second up to 1.2, shrinks back to 1.06, grows
        // to 1.2 again, then shrinks to 1 and waits 0.65 seconds. Only the first peak plays the
        // heartbeat sound, and a frame that turns the direction leaves the scale as it is.
        if (heartbeat)
        {
            if(relativeScale <= 1 && sizeFactor < 0)
            {
                //END OF HEARTBEAT
                heartbeat = false;
                secondBeat = false;
                relativeScale = 1f;
                sizeFactor = 1;
                heartAlarm = 0.65f;
            }
            else if(relativeScale >= maximumSize && sizeFactor > 0)
            {
                sizeFactor = -1;
                if (!secondBeat)
                {
                    //FIRST HEARTBEAT
                    GameController.Instance.AudioController.PlaySound(SoundClip.Heartbeat);
                }
            }
            else if (relativeScale <= 1.06f && sizeFactor < 0 && !secondBeat)
            {
                //SECOND HEARTBEAT
                sizeFactor = 1;
                secondBeat = true;
            }
            else
            {
                relativeScale += sizeFactor * Time.deltaTime;
                if(reviveButton.GetComponent<UIButton>().state == UIButtonColor.State.Pressed)
                {
                    // While the button is held down, it is drawn at 0.9 scale.
                    relativeScale = 0.9f;
                }
                reviveButton.localScale = new Vector3(relativeScale, relativeScale, relativeScale);
            }
        }
    }

    protected override void SDLPanel_OnClose()
    {
        // Only in the Game scene, and only while the level score panel is not active, does the
        // menu HUD give way to the in-game HUD again.
        if (GameController.Instance.sceneLoaded == GameController.Scenes.Game)
        {
            if (!PanelsController.Instance.LevelScore.gameObject.activeInHierarchy)
            {
                PanelsController.Instance.MenuHUD.Deactivate();
                PanelsController.Instance.HudPanel.Activate();
                PanelsController.Instance.HudPanel.Enable();
            }
        }
    }

    protected override void SDLPanel_OnOpen()
    {
        hasclicked = false;

        string tView = "REVIVE_POPUP";
        // The view is tracked only when it is not already the last one tracked, so reopening the
        // popup does not log it twice.
        if (GameController.Instance.GetLastView() != tView)
        {
            GameController.Instance.TrackView(tView);        
        }
        Reset();

        if (GameController.Instance.sceneLoaded == GameController.Scenes.Game)
        {
            PanelsController.Instance.HudPanel.Deactivate();
        }
    }

    public override void Back()
    {
        // Once a heart is spent the exit tweens revive the player, so back is ignored.
        if (reviveStarted) return;
        heartbeat = false;
        GameController.Instance.showMissionResults = true;
        PanelsController.Instance.ClosePanel(this);

        GameController.Instance.PopTrackedView();

        if (!GameController.Instance.IsEndlessLevel())
        {
            PanelsController.Instance.OpenPanel(PanelsController.Instance.LevelScore, true);
        }
        else
        {
            PanelsController.Instance.OpenPanel(PanelsController.Instance.Score, true);
        }
    }

    public void ExitPanel()
    {
        reviveButton.GetComponent<TweenAlpha>().enabled = true;
        reviveButton.GetComponent<TweenScale>().enabled = true;
    }

    public void Button_Revive()
    {
        // hasclicked keeps a second heart from being spent while the exit tweens play; it is
        // cleared each time the panel opens.
        if(hasclicked) return;
        // Only a count of exactly zero sends the player to the hearts offer, and the popup closes
        // before the offer opens.
        if (GameController.Instance.GetHearts() == 0)
        {
            AudioController.Instance.PlaySound(SoundClip.ButtonClick, null, 0, -1);
            PanelsController.Instance.ClosePanel(this);
            PanelsController.Instance.Offers.SetShownItems(Panel_Offers.Items.Hearts);
            PanelsController.Instance.OpenPanel(PanelsController.Instance.Offers, true);
        }
        else
        {
            hasclicked = true;
            GameController.Instance.DecrementHearts();
            PanelsController.Instance.MenuHUD.UpdateHeartLabel(true);
            GameController.Instance.TrackView("INGAME");
            GameController.Instance.CameraController.LerpVignetteAlpha(0.4f, 0.4f);
            // Setting reviveStarted freezes Update, so the timer cannot cancel the popup on its
            // own while the exit tweens play.
            reviveStarted = true;
            ExitPanel();
        }
    }

    public void Revive()
    {
        // Completes the revive: the game revives the player, the revive is counted, the popup
        // closes and play goes back to the Game state.
        GameController.Instance.DoRevive();
        TimesRevived++;
        PanelsController.Instance.ClosePanel(this);
        GameController.Instance.SetState(GameController.GameState.Game);
    }

    //LCOUNTER
    public void SetLCounterTime()
    {
        // Endless levels hide the time label. Otherwise the bar shows the share of level time
        // already used, since runDuration minus the added second is the time left. With 30 of 120
        // seconds left, the bar fills 0.75.
        if (GameController.Instance.IsEndlessLevel())
        {
            timeLabel.gameObject.SetActive(false);
        }
        else
        {
            timeLabel.text = levelDuration;
            fillBar.fillAmount = 1 - ((runDuration - 1) / levelTime);
        }
    }
}
