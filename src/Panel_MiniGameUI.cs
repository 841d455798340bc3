/*
 * Drives the mini-game's on-screen layer: the info hint, the pause/settings HUD button, the
 * coin-and-heart counter, the power-up pickup popup and the end-of-run result screen. Start fills
 * the counter and chooses between a gamepad hint and a touch hint. Collected shows a pickup.
 * ShowResult closes overlapping panels, lays out bubbles for the collected power-ups and then
 * calls RefreshHUDButton, which checks whether Result is active before swapping the HUD button for
 * the continue button. Button_Pause and Button_Continue work as a pair: the first hides the hint,
 * the pause button and the counter and opens the options panel; the second closes overlays,
 * restores those elements and resumes the game, or quits once the game is over.
 */
using UnityEngine;
using System.Collections.Generic;
using galrerel;

public class Panel_MiniGameUI : Panel
{
	/// <summary>
	/// These tweens are replayed from their start every time ShowResult runs.
	/// </summary>
	[SerializeField] private List<UITweener> ResultTweens;
	[SerializeField] private UIButton		HUDButton;
	[SerializeField] private GameObject		PowerUp;
	[SerializeField] public GameObject		Result;
	[SerializeField] private GameObject		Pause;

	[SerializeField] private GameObject		btn_Continue;
	[SerializeField] private GameObject		btn_Pause;

	[SerializeField] private GameObject		collected1;
	[SerializeField] private GameObject		collected2;
	[SerializeField] private GameObject		collected3;
	[SerializeField] private GameObject		oneLayer;
	[SerializeField] private GameObject		twoLayer;
	[SerializeField] private UILabel		percentage;
	[SerializeField] private UILabel		info;

	[SerializeField] private GameObject		coinCounter;
	private UILabel heartsLabel;
	public UILabel coinsLabel;
	private UIButton						coinCounterSprite;
	[SerializeField] private List<UITweener> collectTweens;

	/// <summary>
	/// Finds the counter's labels by child name and its button, once. Start and SetCoinCounter
	/// depend on these references, so the child names "Label_Heart" and "Label" must exist under
	/// coinCounter.
	/// </summary>
	private void Awake()
	{
		heartsLabel = coinCounter.transform.FindChild("Label_Heart").GetComponent<UILabel>();
		coinsLabel = coinCounter.transform.FindChild("Label").GetComponent<UILabel>();
		coinCounterSprite = coinCounter.GetComponent<UIButton>();
	}
	private void Start()
	{
		Result.SetActive(false);
		PowerUp.SetActive(false);
		info.gameObject.SetActive(true);
		// Both flags must be true for the gamepad hint. A connected gamepad that is not in use
		// still gets the touch hint.
		if (InputController.gamepadConnected && InputController.useGamepad)
		{	
			info.text = galrerel.Language.Get("T_MINIGAME_GAMEPAD");
		}
		else
		{
			info.text = galrerel.Language.Get("T_MINIGAME_TOUCH");
		}
		heartsLabel.text = GameController.Instance.GetHearts().ToString();
		coinsLabel.text = GameController.Instance.GetPlayerCoins().ToString();
		coinCounter.SetActive(true);
		SetCoinCounter(true);
	}

	/// <summary>
	/// Handles the hardware back button. While the result screen is hidden, it pauses the game.
	/// Once the result screen is shown, it quits only in the GameOver state and otherwise does
	/// nothing.
	/// </summary>
	public override void Back()
	{
		if (!Result.activeInHierarchy)
		{
			Button_Pause();
		}
		else if (MiniGameController.Instance.gameState== MiniGameController.GameState.GameOver)
		{
			MiniGameController.Instance.Button_Quit();
		}
	}
	public void OnEnable()
	{
	}

	/// <summary>
	/// Shows the pickup popup with the Magnet or DoubleCoin icon. Any other power-up sets an empty
	/// sprite name, but the popup is still activated and collectTweens still replay.
	/// </summary>
	public void Collected(StateSwitcher.PowerUps collectedPU)
	{
		string spriteName;
		if (collectedPU == StateSwitcher.PowerUps.Magnet)
		{
			spriteName = "spr_CollectMagnet";
		}
		else if (collectedPU == StateSwitcher.PowerUps.DoubleCoin)
		{
			spriteName = "spr_CollectDoubleCoinl";
		}
		else
		{
			spriteName = string.Empty;
		}
		PowerUp.SetActive(true);
		PowerUp.GetComponent<UISprite>().spriteName = spriteName;

		StartTweens(collectTweens);
	}

	/// <summary>
	/// The layer argument picks the bubble layout. A value of 1 or 2 turns on the matching layer
	/// object. Any value above zero uses collected1/collected2, and 0 uses collected1/collected3. A
	/// negative layer shows neither layer object and leaves the bubbles as they were.
	/// </summary>
	public void ShowResult(int layer = 0)
	{
		AudioController.Instance.PlaySound(SoundClip.MissionAccomplished);
		AudioController.Instance.FadeSound(MiniGameController.Instance.patternManager.GetLeadGuitar(), 0f, 0.5f);
		// Music resumes only when the sound volume is above 0.005, so a muted setting stays
		// silent.
		if (AudioController.Instance.GetSoundVolume() > 0.005f)
		{
			GameController.Instance.AudioController.ResumeMusic();
		}
		// Panels that would overlap the result screen are closed first, each only if it exists and
		// is currently active.
		if (PanelsController.Instance.InApp != null)
		{
			if (PanelsController.Instance.InApp.gameObject.activeInHierarchy)
			{
				PanelsController.Instance.ClosePanel(PanelsController.Instance.InApp);
			}
		}
		if (PanelsController.Instance.OptionsInMenu != null)
		{
			if (PanelsController.Instance.OptionsInMenu.gameObject.activeInHierarchy)
			{
				PanelsController.Instance.ClosePanel(PanelsController.Instance.OptionsInMenu);
			}
		}
		// The continue button becomes the default gamepad target before Result is shown.
		// RefreshHUDButton selects it again at the end.
		DefaultSelectedButton = btn_Continue.GetComponent<GPSelectableElement>();
		DefaultSelectedButton.gameObject.SetActive(true);
		coinCounter.SetActive(true);
		SetCoinCounter(true);
		GPSelectDefaultElement();
		Result.SetActive(true);

		oneLayer.SetActive(layer == 1);
		twoLayer.SetActive(layer == 2);

		if (layer > 0)
		{
			collected3.SetActive(false);
			// With a layer shown, having both power-ups uses the single combined collected2
			// bubble. Otherwise collected1 takes the icon of whichever one was picked up, and
			// keeps its previous icon when neither was.
			if (MiniGameController.Instance.magnetCollected && MiniGameController.Instance.doubleCoinCollected)
			{
				collected1.SetActive(false);
				collected2.SetActive(true);
			}
			else
			{
				collected1.SetActive(true);
				collected2.SetActive(false);
				if (MiniGameController.Instance.magnetCollected)
				{
					collected1.transform.FindChild("Bubble1/Sprite").GetComponent<UISprite>().spriteName = "spr_CollectMagnet";
				}
				else if (MiniGameController.Instance.doubleCoinCollected)
				{
					collected1.transform.FindChild("Bubble1/Sprite").GetComponent<UISprite>().spriteName = "spr_CollectDoubleCoinl";
				}
			}
		}
		else if (layer == 0)
		{
			collected2.SetActive(false);
			// Without a layer, both power-ups get two bubbles. A single power-up changes only
			// collected3's icon and hides collected1, so collected3's visibility in those cases is
			// whatever it already was.
			if (MiniGameController.Instance.magnetCollected && MiniGameController.Instance.doubleCoinCollected)
			{
				collected1.SetActive(true);
				collected3.SetActive(true);
				collected1.transform.FindChild("Bubble1/Sprite").GetComponent<UISprite>().spriteName = "spr_CollectMagnet";
				collected3.transform.GetComponent<UISprite>().spriteName = "spr_CollectDoubleCoinl";
			}
			else if (MiniGameController.Instance.doubleCoinCollected)
			{
				collected3.transform.GetComponent<UISprite>().spriteName = "spr_CollectDoubleCoinl";
				collected1.SetActive(false);
			}
			else if (MiniGameController.Instance.magnetCollected)
			{
				collected3.transform.GetComponent<UISprite>().spriteName = "spr_CollectMagnet";
				collected1.SetActive(false);
			}
		}

		// The percentage is rounded to a whole number, for example 83.4 becomes "83%".
		percentage.text = Mathf.RoundToInt(MiniGameController.Instance.GetPercentage()).ToString() + "%";
		StartTweens(ResultTweens);
		// Must run after Result.SetActive(true), because it reads Result to hide the HUD button
		// and show the continue button.
		RefreshHUDButton();
	}

	/// <summary>
	/// ResetToBeginning comes before PlayForward so that a tween which already finished replays
	/// from its start.
	/// </summary>
	public void StartTweens(List<UITweener> tweens)
	{
		foreach (var tween in tweens)
		{
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

    /// <summary>
    /// Ignored while the introduction panel is showing or while MiniGameController blocks input.
    /// Otherwise it hides the hint, the pause button and the counter, then opens options with an
    /// overlay before pausing.
    /// </summary>
    public void Button_Pause()
    {
        if (PanelsController.Instance.IntroductionPanel.gameObject.activeInHierarchy)
        {
            return;
        }
		if (!MiniGameController.Instance.blockInput)
        {
            DisableInfo();
            btn_Pause.SetActive(false);
            coinCounter.SetActive(false);
            PanelsController.Instance.OpenPanel(PanelsController.Instance.OptionsInMenu, true, 0);
            PanelsController.Instance.SetOverlay(true, 0);
            GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
            MiniGameController.Instance.PauseGame();
        }
    }

	
	public void Button_Continue()
	{
		GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
		// Once the game has started and reached GameOver, this button quits instead of resuming.
		if (MiniGameController.Instance.GetGameStarted() && MiniGameController.Instance.gameState== MiniGameController.GameState.GameOver)
		{
			MiniGameController.Instance.Button_Quit();
			return;
		}
		PanelsController.Instance.SetOverlay(false, -1);
        // Before the game has started, the info hint that Button_Pause hid is shown again.
        if (!MiniGameController.Instance.GetGameStarted())
        {
            ShowInfo();
        }
        if (PanelsController.Instance.OptionsInMenu != null)
        {
            if (PanelsController.Instance.OptionsInMenu.gameObject.activeInHierarchy)
            {
                PanelsController.Instance.ClosePanel(PanelsController.Instance.OptionsInMenu);
            }
        }
        if (PanelsController.Instance.InApp != null)
        {
            if (PanelsController.Instance.InApp.gameObject.activeInHierarchy)
            {
                PanelsController.Instance.ClosePanel(PanelsController.Instance.InApp);
            }
        }
        // Clears the gamepad focus that was left on the panels just closed.
        PanelsController.Instance.GamepadController.activeElement = null;
		btn_Pause.SetActive(true);
        coinCounter.SetActive(true);
		MiniGameController.Instance.ContinueGame();
	}

	/// <summary>
	/// Uses pause sprites while a started game is still running, and settings sprites before the
	/// start or after GameOver. When active is false, both the HUD button and the continue button
	/// are hidden.
	/// </summary>
	public void RefreshHUDButton(bool active = true)
	{
		if (MiniGameController.Instance.GetGameStarted() && MiniGameController.Instance.gameState != MiniGameController.GameState.GameOver)
		{
			HUDButton.normalSprite = "spr_ButtonPause01";
			HUDButton.hoverSprite = "spr_ButtonPausePressed01";
			HUDButton.pressedSprite = "spr_ButtonPausePressed01";
		}
		else
		{
			HUDButton.normalSprite = "spr_ButtonSettings01";
			HUDButton.hoverSprite = "spr_ButtonSettingsPressed01";
			HUDButton.pressedSprite = "spr_ButtonSettingsPressed01";
		}
		HUDButton.gameObject.SetActive(active && !Result.activeInHierarchy);

		if (active && Result.activeInHierarchy)
		{
			btn_Continue.SetActive(true);
            PanelsController.Instance.GamepadController.SelectElement(DefaultSelectedButton);
		}
		else
		{
			btn_Continue.SetActive(false);
		}
	}
    /// <summary>
    /// Switches between two fixed layouts. The clickable layout enables the collider, moves the
    /// counter and sets all label anchors. The non-clickable layout changes the sprite, moves the
    /// counter and disables the collider, but leaves the label anchors untouched.
    /// </summary>
    public void SetCoinCounter(bool clickable)
    {
        BoxCollider col = coinCounter.GetComponent<BoxCollider>();
        //don't change anything when InApp is open
        if (PanelsController.Instance.InApp.gameObject.activeInHierarchy || (PanelsController.Instance.Offers != null && PanelsController.Instance.Offers.gameObject.activeInHierarchy))
        {
			// Returns early only when the collider exists and is already disabled. If the collider
			// is enabled, the layout still changes even while a shop panel is open.
			if (col != null && !col.enabled ) {
				return;
			}
        }
        if (!clickable)
        {
			coinCounterSprite.normalSprite = "spr_CounterVinylTotalShop03";
			coinCounter.transform.position = new Vector3(668, coinCounter.transform.position.y, coinCounter.transform.position.z);
			coinCounter.GetComponent<UIRect>().rightAnchor.absolute = -181;
			if (col !=null )
                col.enabled = false;
        }
        else
        {
            if (col != null)
                col.enabled = true;
			coinCounterSprite.normalSprite = "spr_CounterVinylTotalShopStandard02";
			coinCounter.transform.position = new Vector3(456, coinCounter.transform.position.y, coinCounter.transform.position.z);
			coinCounter.GetComponent<UIRect>().rightAnchor.absolute = -369;

			coinsLabel.rightAnchor.absolute = -236;
			coinsLabel.leftAnchor.absolute = -491;

			heartsLabel.rightAnchor.absolute = 171;
			heartsLabel.leftAnchor.absolute = 36;

			
        }
		// Gamepad icon targets are refreshed after the counter moves or its collider changes. This
		// is skipped when no GPIconController exists.
		if (GPIconController.Instance != null)
		{
			GPIconController.Instance.RefreshTargets();
		}
    }

    /// <summary>
    /// Pause calls this to hide the hint. ShowInfo brings the hint back when play continues before
    /// the game has started.
    /// </summary>
    public void DisableInfo()
    {
        info.gameObject.SetActive(false);
    }
    public void ShowInfo()
    {
        info.gameObject.SetActive(true);
    }
}
