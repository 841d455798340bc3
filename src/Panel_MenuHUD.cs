using UnityEngine;
using galrerel;

/// <summary>
/// The menu top bar: title, options, play, backstage, back and missions buttons, and the coin and
/// heart counters. Each panel sets it up for itself through SetMenuHud.
/// </summary>
public class Panel_MenuHUD : Panel
{
    [SerializeField]
    private UILabel Title;
    [SerializeField]
    private GameObject OptionsButton;
    [SerializeField]
    private GameObject PlayButton;
    [SerializeField]
    private GameObject BackstageButton;
    [SerializeField]
    private GameObject BackButton;
    [SerializeField]
    private GameObject MissionsButton;
    [SerializeField]
    private GameObject CoinCounter;
    /// <summary>Holds the bare coin count, so it can be read back as a number.</summary>
    [SerializeField]
    public UILabel coinCounterLabel;
    /// <summary>The "+" on the coin counter that leads to the shop; hidden while the shop is open.</summary>
    [SerializeField]
    private GameObject CoinShopSign;
    [SerializeField]
    private UILabel heartCounterLabel;
    [SerializeField]
    private UITweener heartPulse;
    /// <summary>Invisible button over the whole screen.</summary>
    [SerializeField]
    public GameObject WholeScreenButton;
    /// <summary>Seconds a StartCounting run takes from the old to the new coin count.</summary>
    [SerializeField]
    private float countingTime = 1f;

    private bool counting;
    private float countFrom;
    private float countTo;
    private float countTimer;

    protected override void SDLPanel_OnOpen()
    {
        UpdateCoinLabel();
        UpdateHeartLabel();
    }

    void Update()
    {
        if (!counting)
        {
            return;
        }
        countTimer += Time.unscaledDeltaTime;
        if (countTimer >= countingTime)
        {
            UpdateCoinLabel();
            AudioController.Instance.PlaySound(SoundClip.CounterEnd);
            return;
        }
        int shown = Mathf.RoundToInt(Mathf.Lerp(countFrom, countTo, countTimer / countingTime));
        if (coinCounterLabel.text != shown.ToString())
        {
            coinCounterLabel.text = shown.ToString();
        }
    }

    /// <summary>
    /// Sets the bar up for a panel; show false hides it. The title may be a text key or a text.
    /// </summary>
    public void SetMenuHud(bool show, string title, bool optionsButton, bool playButton, bool backstageButton, bool backButton = false, bool disableHud = false, bool disableCoinCounter = false, bool useMissionsButton = false)
    {
        if (!show)
        {
            if (gameObject.activeSelf)
            {
                Close();
            }
            return;
        }
        if (!gameObject.activeSelf || currentState == States.Closing)
        {
            Open();
        }
        SetTitle(title);
        EnableOptionsButton(optionsButton);
        SetActive(PlayButton, playButton);
        SetActive(BackstageButton, backstageButton && !useMissionsButton);
        SetActive(MissionsButton, useMissionsButton);
        EnableBackButton(backButton);
        SetActive(CoinCounter, !disableCoinCounter);
        UpdateCoinLabel();
        UpdateHeartLabel();
        if (disableHud)
        {
            DisableHud();
        }
    }

    public void SetTitle(string title)
    {
        if (Title != null)
        {
            Title.text = string.IsNullOrEmpty(title) ? string.Empty : Language.Get(title);
        }
    }

    /// <summary>The bar stays visible but takes no input.</summary>
    public void DisableHud()
    {
        CancelInvoke("DisableHud");
        Disable();
    }

    public void EnableHud()
    {
        Enable();
    }

    public void PlayOpeningTweens()
    {
        PlayTweens(PanelOpeningTweens);
    }

    public void UpdateCoinLabel()
    {
        counting = false;
        coinCounterLabel.text = GameController.Instance.GetPlayerCoins().ToString();
    }

    /// <summary>Shows the heart count; animate pulses the counter after a change.</summary>
    public void UpdateHeartLabel(bool animate = false)
    {
        if (heartCounterLabel != null)
        {
            heartCounterLabel.text = GameController.Instance.GetHearts().ToString();
        }
        if (animate && heartPulse != null)
        {
            heartPulse.ResetToBeginning();
            heartPulse.PlayForward();
        }
    }

    /// <summary>Counts the coin label up from fromValue to the player's coins.</summary>
    public void StartCounting(int fromValue)
    {
        countFrom = fromValue;
        countTo = GameController.Instance.GetPlayerCoins();
        countTimer = 0f;
        counting = true;
        coinCounterLabel.text = fromValue.ToString();
        AudioController.Instance.PlaySound(SoundClip.CounterIncrease);
    }

    /// <summary>Switches the coin counter between its menu look and its look inside the shop.</summary>
    public void SwitchCoinLabel()
    {
        if (CoinShopSign != null)
        {
            CoinShopSign.SetActive(!CoinShopSign.activeSelf);
        }
    }

    public void EnableOptionsButton(bool enable)
    {
        SetActive(OptionsButton, enable);
    }

    public void EnableBackButton(bool enable)
    {
        SetActive(BackButton, enable);
    }

    public GPSelectableElement GetBackButton()
    {
        return BackButton.GetComponent<GPSelectableElement>();
    }

    public void Button_Options()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.OpenPanel(PanelsController.Instance.OptionsInMenu, true, 0f);
    }

    public void Button_InApp()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.OpenPanel(PanelsController.Instance.InApp, true, 0f);
    }

    /// <summary>Goes through the loading screen to the run.</summary>
    public void Button_Play()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        GameController.Instance.LoadGameRoom();
    }

    /// <summary>The bar is only the top panel on the world map; back there asks to quit.</summary>
    public override void Back()
    {
        PanelsController.Instance.OpenPanel(PanelsController.Instance.QuitPanel, true, 0f);
    }

    private static void SetActive(GameObject go, bool active)
    {
        if (go != null)
        {
            go.SetActive(active);
        }
    }
}
