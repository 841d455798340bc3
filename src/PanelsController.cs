/*
 * Drives the menu and in-game UI through a stack of Panel objects and a pair of full-screen fade
 * tweens. Opening a panel adds it to PanelStack, at once or through a delayed Invoke. Every push
 * or pop reruns RefreshPanels, which enables the top panel, disables the rest, re-enables lower
 * panels down to one with DisableLowerPanels set, and places the inactivity overlay just behind
 * the top panel. Fade requests store their targets in shared fields (FadeMode, From, To, OnTop,
 * Origin) before starting the Fade tween, and FullyFaded reads those fields to decide what to
 * close, open or restart, so a newer request replaces an earlier one. Init, run from Awake and
 * Restart, picks the starting panels for the loaded scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class PanelsController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance; FullyFaded and TriggerBack reach panels and state
    /// through it.
    /// </summary>
    public static PanelsController Instance = null;
    [SerializeField] public GamePadMenuController GamepadController;

	//Setupfields
	[SerializeField] bool SkipIntro;

	[SerializeField] UIPanel InactivityPanel;

	//Hud
	[SerializeField] UITweener Fade;
	[SerializeField] UITweener Unfade;
	[SerializeField] GameObject Logo;

	[SerializeField] public Panel_EndlessMissionScore EndlessMissionScorePanel;
	[SerializeField] public DebugWindow debugWindow;
	[SerializeField] public Panel MoreGames;
	[SerializeField] public Panel Intro;
	[SerializeField] public Panel_IngameMenu MainMenu;
	[SerializeField] public Panel_HUD HudPanel;
	[SerializeField] public Panel_CharacterCustomization CharacterCustomization;
	[SerializeField] public Panel HallOfFame;
	[SerializeField] public Panel_Backstage Backstage;
	[SerializeField] public Panel_MenuHUD MenuHUD;
    [SerializeField] public Panel_Pause PausePanel;
	[SerializeField] public Panel OptionsInMenu;
	[SerializeField] public Panel InfoPanel;
	[SerializeField] public Panel InfoMenu;
    [SerializeField] public Panel QuitPanel;
    [SerializeField] public Panel_Revive Revive;
    [SerializeField] public Panel_Score Score;
    [SerializeField] public Panel_LevelScore LevelScore;
    [SerializeField] public Panel_GameOver GameOver;
	[SerializeField] public Panel Consumables;
	[SerializeField] public Panel_Customization Customization;
    [SerializeField] public Panel InApp;
    [SerializeField] public Panel_Upgrade Upgrade;
    [SerializeField] public Panel PopUp;
    [SerializeField] public Panel_Tutorial Tutorial;
	[SerializeField] public Panel_Analytics Analytics;
    [SerializeField] public Panel_RateMe RateMe;
	[SerializeField] public Panel_LikeFacebook Facebook;
    [SerializeField] public Panel_Colorization Colorization;
    [SerializeField] public Panel_LevelSelection LevelSelection;
    [SerializeField] public Panel_MapMissions MapMissions;
    [SerializeField] public Panel_Airport Airport;
    [SerializeField] public CountdownEffect CountdownEffect;
    [SerializeField] public UnityEngine.GameObject MiniGame_Enabled;
    [SerializeField] public UnityEngine.GameObject MiniGame_Disabled;
    [SerializeField] public UnityEngine.GameObject MiniGameCost_Free;
    [SerializeField] public UnityEngine.GameObject MiniGameCost_Normal;
    [SerializeField] public Panel_VideoAd VideoAd;
    [SerializeField] public Panel_Daily Daily;
    [SerializeField] public Panel Sale;
    [SerializeField] public Panel_MiniGameUI MiniGameUI;
    [SerializeField] public Panel_Introduction IntroductionPanel;
    [SerializeField] public Panel_Offers Offers;



    /// <summary>
    /// Ordered bottom to top: the last element is the top panel, which receives Back and stays
    /// enabled. AddToStack keeps each panel at most once.
    /// </summary>
    public List<Panel> PanelStack;

    
    /// <summary>
    /// Source and target of the pending fade, read by StartFading and FullyFaded.
    /// </summary>
    private Panel From, To;
	/// <summary>
	/// Set by the last fade request; FullyFaded branches on it.
	/// </summary>
	private FadingMode FadeMode;
	public enum FadingMode
	{
		FadeOpen,
		FadeClose,
		Backstage,
		Callback,
		Reset,
        Minigame
	}

	/// <summary>
	/// First UI2DSprite found among the children in Awake; the fade requests tint it with their
	/// colour.
	/// </summary>
	private UI2DSprite Overlay;

    /// <summary>
    /// When false, a FadeOpen transition clears the whole stack before opening To.
    /// </summary>
    private bool OnTop;
	

	/// <summary>
	/// While true, TriggerBack ends the countdown instead of sending Back to the top panel; Init
	/// resets it to false.
	/// </summary>
	public bool CountingDown;

	/// <summary>
	/// Passed to Backstage.OpenBackStageFrom; the DIRECT value keeps the From panel in the stack.
	/// </summary>
	private Panel_Backstage.TransitionTarget Origin;


	/// <summary>
	/// Instance is assigned before Init so that Init and the panels it opens can already use it.
	/// </summary>
	void Awake()
	{
        Instance = this;

        if (debugWindow)
            debugWindow.Init();
        else
            Debug.LogError("DebugWindow reference is null");
	    Overlay = GetComponentInChildren<UI2DSprite>();
	    if (PanelStack == null)
	        PanelStack = new List<Panel>();
		
		Init();
	}

	/// <summary>
	/// Runs Init with reset set, which in the Gameplay scene delays the unfade to 0.7 s and fades
	/// the ATMO bus instead of playing the crowd sound.
	/// </summary>
	public void Restart()
	{
		Init(true);
	}

	/// <summary>
	/// The depth is written even when hiding, so a plain SetOverlay(false) leaves the inactivity
	/// panel at depth -1.
	/// </summary>
	public void SetOverlay(bool set,int depth = -1)
	{
        InactivityPanel.depth = depth;
	    if (set)
	        InactivityPanel.gameObject.SetActive(true);
	    else
	    {
	        InactivityPanel.gameObject.SetActive(false);
	    }
	}

	/// <summary>
	/// Chooses the starting panels by Application.loadedLevel; other scenes only reset CountingDown
	/// and schedule the gamepad icon refresh.
	/// </summary>
	private void Init(bool reset = false)
    {

        if (PanelStack == null)
            PanelStack = new List<Panel>();
        switch (Application.loadedLevel)
		{

			case (int)GameController.Scenes.MapMenu:
				// Unfade restarts from its first frame, and FadeReverse plays it 0.4 s later.
				Unfade.ResetToBeginning();

				Customization.PreloadItems();
				Invoke("FadeReverse", 0.4f);

				// The customization flag decides whether the menu scene starts on the
				// customization panel or the backstage.
				if (GameController.Instance.GetCharacterCustomization())
				{
					ClosePanel(Backstage);
					OpenPanel(CharacterCustomization, true, 0.05f);
				}
				else
				{
					OpenPanel(Backstage, true, 0.05f);
					// Coming back to the backstage is where a due rating or like prompt opens.
					if (GameController.Instance.RateMeFBController.Show(RateMeFBController.Style.RateMe))
						OpenPanel(RateMe, true, 0.1f);
					else if (GameController.Instance.RateMeFBController.Show(RateMeFBController.Style.FB))
						OpenPanel(Facebook, true, 0.1f);
				}

				break;

			case (int)GameController.Scenes.WorldMap:
				OpenPanel(MenuHUD, true, 0.05f);
				break;

			case (int)GameController.Scenes.Gameplay:
                

				if (GameController.Instance.GetCharacterCustomization())
					GameController.Instance.LoadMenuRoom(false);

				// Any non-null entry in the active mission list counts as having a mission; null
				// slots are skipped.
				List<Mission> Missions = MissionController.instance.GetActiveMissions();
				bool hasMission = false;

				for (int i = 0; i < Missions.Count; i++)
				{
					if (Missions[i] != null)
						hasMission = true;
				}
				// HudPanel is closed and popped explicitly, because ClosePanel on its own never
				// removes HudPanel from the stack.
				ClosePanel(HudPanel);
				RemoveFromStack(HudPanel);
				// With a mission outside a tutorial run, the menu HUD and main menu open;
				// otherwise the gameplay HUD, main menu and tutorial open, the tutorial without
				// being stacked.
				if (hasMission && !GameController.Instance.IsTutorialRun())
				{
					OpenPanel(MenuHUD, false, 0.05f);
					OpenPanel(MainMenu, true, 0.1f);
					MainMenu.UnHide();
				}
				else
				{
					ClosePanel(MenuHUD);
					OpenPanel(HudPanel, false, 0f);
					OpenPanel(MainMenu, true, 0.2f);
					OpenPanel(Tutorial, false);
					Tutorial.UnHide();
				}

				// Mathf.RoundToInt rounds halves to even, so an upgrade value of 2.5 gives 2
				// revives and 3.5 gives 4.
				Revive.MaxRevives = Mathf.RoundToInt(GameController.Instance.GetUpgradeValue(GameController.Upgradeable.Revive));
				// A value of -1 opens the analytics panel at 0.21 s, and the menu HUD is disabled
				// at 0.22 s, just after it.
				if (GameController.Instance.GetSaveDataContainer().playerSaveData.analyticsEnabled == -1)
				{
					OpenPanel(Analytics, true, 0.21f);
					MenuHUD.Invoke("DisableHud", 0.22f);
				}

				Unfade.ResetToBeginning();

				if (reset)
				{
					Invoke("LoadUnfadeFromBlack", 0.7f);
					FadeAtmo();
				}
				else
				{
					Invoke("LoadUnfadeFromBlack", 0.4f);
                    AudioController.Instance.PlaySound(SoundClip.CrowdAtmo, null, 0.4f);
				}

					// Runs on every Gameplay init, whether fresh or reset.
					RefreshMiniGamePanel();
                    AudioController.Instance.FadeMusic(1);
                    break;
		}
        CountingDown = false;

        // The refresh waits 0.23 s, which is later than every delayed panel open above.
        StartCoroutine(RefreshGPIcons());
	}

	/// <summary>
	/// Toggles by active state: if exactly one HUD is active, it is swapped for the other; if both
	/// are active or both inactive, both are closed.
	/// </summary>
	public void ChangeHUD()
	{
		if (MenuHUD.gameObject.activeInHierarchy && !HudPanel.gameObject.activeInHierarchy)
		{
			ClosePanel(MenuHUD);
			OpenPanel(HudPanel, true, 0);
		}
		else if (!MenuHUD.gameObject.activeInHierarchy && HudPanel.gameObject.activeInHierarchy)
		{
			ClosePanel(HudPanel);
			OpenPanel(MenuHUD, true, 0);
		}
		else
		{
			ClosePanel(HudPanel);
			ClosePanel(MenuHUD);
		}
	}
	
	/// <summary>
	/// With a positive delay, the panel's own AddToStack and Open methods are invoked by name after
	/// that delay, while the icon refresh coroutine starts now. The null check runs only in debug
	/// builds.
	/// </summary>
	public void OpenPanel(Panel panel, bool addToStack = true, float invoke = 0f)
	{
        if (panel == null && Debug.isDebugBuild == true)
        {
            Debug.LogWarning("Panel to be opened is null!");
            return;
        }

		if (invoke <= 0)
		{
		    if (addToStack)
                AddToStack(panel);
			panel.Open();
		}
		else
        {
            if (addToStack)
                panel.Invoke("AddToStack", invoke);
		    panel.Invoke("Open", invoke);
		}

        // Only with a connected gamepad in use does the panel select its default element, at the
        // same delay as the open.
        if (InputController.gamepadConnected && InputController.useGamepad)
        {
            panel.Invoke("GPSelectDefaultElement", invoke);
        }

        StartCoroutine(RefreshGPIcons());
	}

	/// <summary>
	/// HudPanel is closed but left in the stack. Other panels are removed first, which re-enables
	/// them and refreshes the stack, and only then does Close run.
	/// </summary>
	public void ClosePanel(Panel panel)
	{
        if(panel != HudPanel && panel != null)
            RemoveFromStack(panel);

        panel.Close();
	}

    /// <summary>
    /// Returns null both for an empty stack and for a disabled top panel.
    /// </summary>
    public Panel getTopPanel()
    {
        if (PanelStack.Count == 0)
            return null;

        if(PanelStack[PanelStack.Count-1].IsEnabled)
            return PanelStack[PanelStack.Count - 1];
        else
            return null;
    }

	/// <summary>
	/// Back goes to the top panel only while it is enabled and no countdown is running; in every
	/// other non-empty case the UI countdown is ended.
	/// </summary>
	public void TriggerBack()
	{
        if (PanelStack.Count == 0)
            return;

        if (PanelStack[PanelStack.Count - 1].IsEnabled && !Instance.CountingDown)
            PanelStack[PanelStack.Count - 1].Back();
        else
            UIEffectsController.Instance.EndCountdown();
	}

    /// <summary>
    /// A duplicate add is ignored, but RefreshPanels still runs.
    /// </summary>
    public void AddToStack(Panel panel)
    {
        if (PanelStack.Find(x => x == panel)==null)
        {
            PanelStack.Add(panel);            
        }
        RefreshPanels();
    }

    /// <summary>
    /// The removed panel is enabled again, since RefreshPanels only manages panels still in the
    /// stack; removing an absent panel just refreshes.
    /// </summary>
    public void RemoveFromStack(Panel panel)
    {
        if (PanelStack.Find(x => x == panel)!=null)
        {
            PanelStack.Remove(panel);
            panel.Enable();
        }
        RefreshPanels();
    }

    /// <summary>
    /// For example, with stack [A, B, C], where C allows lower panels and B does not: C is enabled,
    /// A and B are disabled, the loop then enables B and stops at B, so A stays disabled. An empty
    /// stack changes nothing.
    /// </summary>
    public void RefreshPanels()
    {

        if (PanelStack.Count > 0)
        {
            //ActivatePannel
            if (!PanelStack[PanelStack.Count - 1].IsEnabled)
            {
                PanelStack[PanelStack.Count - 1].Enable();
            }
            //Disabalepanels Outside
            foreach (var s in PanelStack)
            {
                if (s != PanelStack[PanelStack.Count - 1])
                    s.Disable();
            }
            //Enable lower Panels if its allowed
            for (int i = PanelStack.Count-1; !PanelStack[i].DisableLowerPanels && i >= 1; i--)
            {
                PanelStack[i - 1].Enable();
            }

            //Make Background blur if there are more than one panel enabled and change the depth behind
            if (PanelStack.Count > 1)
            {
                // With two or more panels, a full-screen top panel hides the overlay. In the
                // MiniGame scene with InApp on top, the overlay goes just below the menu HUD.
                // Otherwise it goes one step below the top panel, so a top depth of 20 puts it at
                // 19.
                if(PanelStack[PanelStack.Count-1].FullScreenPanel)
                    SetOverlay(false);
                else if(GameController.Instance.sceneLoaded==GameController.Scenes.MiniGame && getTopPanel() == InApp)
                    SetOverlay(true,MenuHUD.GetDepth() -1);    //depth of PanelHUD (need to be visible)
                else
                    SetOverlay(true, PanelStack[PanelStack.Count - 1].GetComponent<UIPanel>().depth - 1);
            }
            else
            {
                // A single panel hides the overlay.
                SetOverlay(false);
            }
        }
            
    }


    /// <summary>
    /// Waits 0.23 s, then refreshes the gamepad icon targets if a GPIconController exists.
    /// </summary>
    private IEnumerator RefreshGPIcons()
    {
        yield return new WaitForSeconds(0.23f);
        if (GPIconController.Instance != null)
        {
            GPIconController.Instance.RefreshTargets();
        }
    }

    /// <summary>
    /// Sorts by ascending panel depth, so the panel with the highest depth becomes the top.
    /// </summary>
    public void RefreshStackOrder()
    {
        PanelStack.Sort(delegate (Panel t1, Panel t2)
        {
            return t1.GetDepth().CompareTo(t2.GetDepth()); 
        });
    }
    //Clear the whole stack(used by level restart)
    public void ClearPanels()
    {
        // Each pass deactivates and removes the current top, so the loop ends when the list is
        // empty; RemoveFromStack refreshes the remaining panels on every pass.
        while (PanelStack.Count > 0)
        {
            PanelStack[PanelStack.Count-1].Deactivate();
            RemoveFromStack(PanelStack[PanelStack.Count - 1]);
        }
    }


    public bool PanelIsInStack(Panel panel)
    {
        return (PanelStack.Find(x => x == panel) != null);
    }

    public void ResumeMusic()
    {
		// The music calls are skipped when GameController has no AudioController.
		if(GameController.Instance.AudioController)
    	    GameController.Instance.AudioController.ResumeMusic();
    }

	public void SwitchMusic()
	{
		if(GameController.Instance.AudioController)
			GameController.Instance.AudioController.PlayNextClip();
	}

	public void FadeAtmo()
	{
		// Brings the ATMO bus to volume 1 when an audio controller is present.
		if(GameController.Instance.AudioController)
			AudioController.Instance.FadeBusToVolume(AudioBus.ATMO,1);
	}

	//Hud
	public void LoadFadeToBlack()
	{
		// Cancelling pending delayed calls of itself keeps only this run. Reset mode makes
		// FullyFaded rebuild the HUD and restart the level, with the logo shown.
		CancelInvoke("LoadFadeToBlack");
		FadeMode = FadingMode.Reset;
		Logo.SetActive(true);
		Fade.ResetToBeginning();
		Fade.PlayForward();
	}

    public void LoadMinigameFadeToBlack()
    {
        CancelInvoke("LoadMinigameFadeToBlack");
        // Minigame mode makes FullyFaded return with the screen still covered, with no unfade
        // afterwards.
        FadeMode = FadingMode.Minigame;
        Logo.SetActive(true);
        Fade.ResetToBeginning();
        Fade.PlayForward();
    }

    /// <summary>
    /// Schedules the matching fade-to-black method by name after the given time.
    /// </summary>
    public void LoadFadeToBlack(float time, bool minigame = false)
    {
        if (minigame)
            Invoke("LoadMinigameFadeToBlack", time);
        else
            Invoke("LoadFadeToBlack", time);      
    }

	public void LoadUnfadeFromBlack()
	{
		CancelInvoke("LoadUnfadeFromBlack");
		// Restores the OBSTACLES bus to full volume, then plays the Unfade tween from its start.
		AudioController.Instance.FadeBusToVolume(AudioBus.OBSTACLES, 1);
		FadeMode = FadingMode.Reset;
		Unfade.ResetToBeginning();
		Unfade.PlayForward();
	}
	public void LoadUnfadeFromBlack(float time)
	{
		Invoke("LoadUnfadeFromBlack", time);
	}

	/// <summary>
	/// Once covered, FullyFaded calls CallbackFadeFinished on the receiver and plays no unfade.
	/// StartFading disables the receiver when the fade begins.
	/// </summary>
	public void CallbackFade(Panel receiver, Color fadeColor)
	{
		CancelInvoke("CallbackFade");
		FadeMode = FadingMode.Callback;
		Logo.SetActive(false);
		From = receiver;
		StartFading();
		Overlay.color = fadeColor;
	}

	/// <summary>
	/// The colour and targets are stored at once, even when the start is delayed; only a delay of
	/// exactly 0 starts immediately.
	/// </summary>
	public void FadeToPanel(Panel from, Panel to, Color fadeColor, bool onTop = true, float delay = 0f)
	{
		CancelInvoke("FadeToPanel");
		FadeMode = FadingMode.FadeOpen;
		Logo.SetActive(false);
		Overlay.color = fadeColor;
		From = from;
		To = to;
		OnTop = onTop;

		if (delay == 0)
			StartFading();
		else
			Invoke("StartFading", delay);
	}

    /// <summary>
    /// Tweens the main camera from where it is now to 2 units lower on z and 1 higher on y than the
    /// object named Player, so a player at (0,0,10) gives (0,1,8).
    /// </summary>
    public void FadeToPlayer()
    {
        var cameraTween = Camera.main.GetComponent<TweenPosition>();
        CancelInvoke("FadeToPlayer");
        cameraTween.from = Camera.main.transform.position;
        cameraTween.to = GameObject.Find("Player").transform.position;
        cameraTween.to.z -= 2;
        cameraTween.to.y += 1;
        cameraTween.ResetToBeginning();
        cameraTween.PlayForward();
    }

	/// <summary>
	/// After the fade, From is deactivated and popped, and the new top panel, if any, is activated
	/// and enabled.
	/// </summary>
	public void FadeClosePanel(Panel from, Color fadeColor, float delay = 0f)
	{
		CancelInvoke("FadeClosePanel");
		FadeMode = FadingMode.FadeClose;
		Logo.SetActive(false);
		Overlay.color = fadeColor;
		From = from;
		
		if (delay == 0)
			StartFading();
		else
			Invoke("StartFading", delay);
	}

	/// <summary>
	/// After the fade, From is deactivated and popped unless the origin is DIRECT, and Backstage is
	/// pushed and opened from that origin.
	/// </summary>
	public void FadeToBackstage(Panel from, Color fadeColor, Panel_Backstage.TransitionTarget origin, float delay = 0f)
	{
		CancelInvoke("FadeToBackstage");
		FadeMode = FadingMode.Backstage;
		Logo.SetActive(false);
		Overlay.color = fadeColor;
		Origin = origin;
		From = from;

		if(delay==0)
			StartFading();
		else
			Invoke("StartFading",delay);

	}

	/// <summary>
	/// True whenever the Fade panel's alpha is not exactly 0, so a fully covered screen also counts
	/// as fading.
	/// </summary>
	public bool IsFading()
	{
		return !(Fade.gameObject.GetComponent<UIPanel>().alpha==0);
	}
	
	/// <summary>
	/// Disables From as the fade begins, so From has to have been set by an earlier fade request.
	/// </summary>
	private void StartFading()
	{
		CancelInvoke("StartFading");
		Logo.SetActive(false);
		Fade.ResetToBeginning();
		Fade.PlayForward();
		 From.Disable(); 
	}

	/// <summary>
	/// Plays Unfade without changing FadeMode.
	/// </summary>
	public void FadeReverse()
	{
		CancelInvoke("FadeReverse");
		Logo.SetActive(false);
		Unfade.ResetToBeginning();
		Unfade.PlayForward();
	}

	/// <summary>
	/// Reset, Callback and Minigame modes return before any unfade. The remaining modes play Unfade
	/// first, then rearrange the panels underneath while it runs.
	/// </summary>
	public void FullyFaded()
	{
		CancelInvoke("FullyFaded");
		if (FadeMode == FadingMode.Reset)
		{
			Logo.SetActive(true);
			// A tweenFactor of 1 holds the Fade tween at its end, keeping the screen covered.
			Fade.tweenFactor = 1;
			if (Instance.Score != null && Instance.Score.gameObject.activeInHierarchy)
			{
				Instance.ClosePanel(Instance.Score);
				Instance.Score.Deactivate();
			}

			if (Instance.LevelScore != null && Instance.LevelScore.gameObject.activeInHierarchy)
			{
				Instance.ClosePanel(Instance.LevelScore);
				Instance.LevelScore.Deactivate();
			}

			Instance.OpenPanel(Instance.HudPanel);
			// OpenPanel already stacked HudPanel, so this AddToStack only reruns RefreshPanels.
			Instance.AddToStack(Instance.HudPanel);
			GameController.Instance.CameraController.LerpVignetteAlpha(0.4f, 0);
			StartCoroutine(GameController.Instance.RestartDelayed(0.05f));
			return;
		}
		if (FadeMode == FadingMode.Callback)
		{
			From.CallbackFadeFinished();
			return;
		}

        if (FadeMode == FadingMode.Minigame)
            return;
		
		Unfade.ResetToBeginning();
		Unfade.PlayForward();

		switch (FadeMode)
		{
			case FadingMode.Backstage:
				From.Deactivate();
                if(Origin != Panel_Backstage.TransitionTarget.DIRECT)
				    RemoveFromStack(From);
                AddToStack(Backstage);
				// Opened once on top of the stack, so its Enable sets up the menu bar again.
				Instance.Backstage.OpenBackStageFrom(Origin);
				break;
			
			case FadingMode.FadeOpen:
				// From is deactivated but stays in the stack unless OnTop is false, in which case
				// the whole stack is cleared before To opens.
				From.Deactivate();
                if(!OnTop)
				    ClearPanels();
                Instance.OpenPanel(To);
				break;
			
			case FadingMode.FadeClose:
				From.Deactivate();
                RemoveFromStack(From);
                // If the stack is empty after the pop, nothing is activated.
                if(PanelStack.Count >= 1)
                {
                    PanelStack[PanelStack.Count - 1].Activate();
                    PanelStack[PanelStack.Count - 1].Enable();
                }
                break;
		}
	}

    /// <summary>
    /// The free and normal cost objects are always set to opposite states. The main menu's gamepad
    /// navigation is refreshed after these changes.
    /// </summary>
    public void RefreshMiniGamePanel()
    {
        bool enabled = GameController.Instance.MiniGameIsEnabled();

        MiniGame_Enabled.SetActive(enabled);
        MiniGameCost_Free.SetActive(GameController.Instance.MiniGameIsFree());
        MiniGameCost_Normal.SetActive(!GameController.Instance.MiniGameIsFree());
        MainMenu.RefreshGPNavigation();
    }

    #region Sprite Switch
    /// <summary>
    /// Completion comes from the active world map level in the WorldMap scene, otherwise from the
    /// current level data.
    /// </summary>
    public void SetButtonSprite(NavButtons.ButtonType btn, UIButton button)
    {
        bool completed = false;

        if (GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap && WorldMapController.Instance.GetActiveLevel() != null)
            completed = WorldMapController.Instance.GetActiveLevel().GetComponent<WorldMapLevel>().levelSaveData.completed;
        else
            completed = GameController.Instance.GetCurrentLevelData().completed;

        // Each button type switches between two sprite pairs by completion. A change happens only
        // when the normal sprite matches the other pair's name, so unknown sprites are left alone
        // and repeated calls change nothing.
        if (btn == NavButtons.ButtonType.Map)
        {
            if (completed)
            {
                if (button.normalSprite == "spr_ButtonMapStandard02")
                {
                    button.normalSprite = "spr_ButtonMapStandard04";
                    button.pressedSprite = "spr_ButtonMapPressed04";
                }
            }
            else
            {
                if (button.normalSprite == "spr_ButtonMapStandard04")
                {
                    button.normalSprite = "spr_ButtonMapStandard02";
                    button.pressedSprite = "spr_ButtonMapPressed02";
                }
            }
        }
        else if (btn == NavButtons.ButtonType.Play)
        {
            if (completed)
            {
                if (button.normalSprite == "spr_ButtonPlayStandard03")
                {
                    button.normalSprite = "spr_ButtonPlayStandard01";
                    button.pressedSprite = "spr_ButtonPlayPressed01";
                }
            }
            else
            {
                if (button.normalSprite == "spr_ButtonPlayStandard01")
                {
                    button.normalSprite = "spr_ButtonPlayStandard03";
                    button.pressedSprite = "spr_ButtonPlayPressed03";
                }
            }
        }
        else if (btn == NavButtons.ButtonType.Restart)
        {
            if (completed)
            {
                if (button.normalSprite == "spr_ButtonRestartStandard03")
                {
                    button.normalSprite = "spr_ButtonRestartStandard01";
                    button.pressedSprite = "spr_ButtonRestartPressed01";
                }
            }
            else
            {
                if (button.normalSprite == "spr_ButtonRestartStandard01")
                {
                    button.normalSprite = "spr_ButtonRestartStandard03";
                    button.pressedSprite = "spr_ButtonRestartPressed03";
                }
            }
        }
    }
    #endregion
}
