/*
 * Drives a menu panel through opening and closing. Open resets both tween lists, calls the open
 * hook and plays the opening tweens, or finishes at once when that list is empty. It then
 * activates the GameObject and enables its colliders and gamepad focus; Close mirrors this and
 * ends in Deactivate via LastClosingTweenHasFinished. When the panel is on top of
 * PanelsController's stack, Enable also restores gamepad focus and schedules SetMenuHud through
 * Invoke. The sidebar methods find the LeftBar, RightBar and NavButtons children by name and track
 * them in sidebarsOpen, and the gamepad helpers pass elements to the shared GamepadController.
 */
using System.Collections.Generic;
using UnityEngine;
using galrerel;
using miberen;

/// <summary>
/// Base for menu panels. State runs Closed, Opening, Opened, Closing and back to Closed. Subclasses
/// react through the SDLPanel_ hooks; only Close may be overridden.
/// </summary>
public abstract class Panel : MonoBehaviour {
	/// <summary>
	/// GPSelectDefaultElement focuses this element; when it is null, the main menu's
	/// RefreshGPNavigation runs instead.
	/// </summary>
	[SerializeField]
	public GPSelectableElement DefaultSelectedButton;
	
	/// <summary>
	/// GPSetLastElement stores any element here, even one outside this panel, and
	/// GPSelectLastElement uses it only while it is active in the hierarchy.
	/// </summary>
	[SerializeField]
	protected GPSelectableElement LastSelectedElement;
	/// <summary>
	/// GPSetLastElement stores here only elements under this panel's transform, so
	/// SelectLastChildElement returns focus inside the panel.
	/// </summary>
	[SerializeField]
	protected GPSelectableElement LastSelectedChildElement;
    /// <summary>
    /// Targets for the four GPSelectButtonFrom methods; each method falls back to
    /// GPSelectDefaultElement when its target is null.
    /// </summary>
    [SerializeField]
	protected GPSelectableElement SelectedButtonFromPlayUp;
	[SerializeField]
	protected GPSelectableElement SelectedButtonFromPlayLeft;
	[SerializeField]
	protected GPSelectableElement SelectedButtonFromBackRight;
	[SerializeField]
	protected GPSelectableElement SelectedButtonFromBackUp;
	    
	[SerializeField]
	public bool DisableLowerPanels;
	/// <summary>
	/// In SetMenuHud, ShowMenuHud wins over RemoveMenuHud. MenuTitle, the Menu_ flags and the two
	/// Disable flags are passed to MenuHUD.SetMenuHud unchanged.
	/// </summary>
	[SerializeField]
	public bool ShowMenuHud;
	[SerializeField]
	public bool FullScreenPanel;
	/// <summary>
	/// Besides being passed on, this flag makes SetMenuHud call DisableHud and makes Close call
	/// EnableHud.
	/// </summary>
	[SerializeField]
	public bool DisableMenuHud;
	[SerializeField]
	public bool DisableCoinCounter;
	[SerializeField]
	public bool RemoveMenuHud;
	[SerializeField]
	public string MenuTitle;
	[SerializeField]
	public bool Menu_OptionsButtonAvailable;
	[SerializeField]
	public bool Menu_PlayButtonAvailable;
	[SerializeField]
	public bool Menu_BackstageButtonAvailable;
	[SerializeField]
	public bool Menu_BackButtonAvailable;
	[SerializeField]
	public bool useMissionsButtonForHud;
	
	/// <summary>
	/// Both lists are reset at the start of every Open and Close, so a transition that is
	/// interrupted stops. They must not be null, since foreach would throw on null; an empty list
	/// makes the transition finish at once.
	/// </summary>
	[SerializeField]
	protected List<UITweener> PanelOpeningTweens;
	[SerializeField]
	protected List<UITweener> PanelClosingTweens;

	public enum States
	{
	    Opened,
	    Closed,
	    Opening,
	    Closing
	}
	
	/// <summary>
	/// Guards re-entry: Open ignores calls while Opening and Close while Closing, and each
	/// tween-finished callback acts only in its matching state.
	/// </summary>
	public States currentState = States.Closed;
	
	/// <summary>
	/// Filled by LoadCollider just before each use; Enable clears it again afterwards.
	/// </summary>
	protected Collider[] colliders;
	
	public GPSelectableElement[] navButtons = new GPSelectableElement[9];
	/// <summary>
	/// SetGPRightBar and SetGPLeftBar link these slots to a panel button, skipping null slots.
	/// </summary>
	public GPSelectableElement[] rightBar = new GPSelectableElement[3];
	public GPSelectableElement[] leftBar = new GPSelectableElement[3];
	
	/// <summary>
	/// Disable returns early when this is already false, so the disable hook runs at most once per
	/// Enable.
	/// </summary>
	public bool IsEnabled;
	
	/// <summary>
	/// OpenSideBars and CloseSidebars return at once when this already matches the requested state.
	/// </summary>
	public bool sidebarsOpen;
	
	protected virtual void SDLPanel_OnEnable(){}
	protected virtual void SDLPanel_OnDisable(){}
	protected virtual void SDLPanel_OnOpen(){}
	protected virtual void SDLPanel_OnOpenAndActive(){}
	protected virtual void SDLPanel_OnClose(){}
	protected virtual void SDLPanel_OnOpened(){}
	protected virtual void SDLPanel_OnClosed(){}

	protected void LoadCollider()
	{
		colliders = null;
		// Without includeInactive, GetComponentsInChildren only returns colliders on active
		// objects, so colliders on inactive children keep their state.
		colliders = GetComponentsInChildren<Collider>();
	}
	
	public void GPSelectDefaultElement()
    {
		// Drops any pending delayed GPSelectLastElement so it cannot replace this selection a
		// moment later.
		CancelInvoke("GPSelectLastElement");
        if (DefaultSelectedButton != null)
        {
            PanelsController.Instance.GamepadController.SelectElement(DefaultSelectedButton);
        }
        else if (PanelsController.Instance.MainMenu != null && PanelsController.Instance.MainMenu.gameObject.activeInHierarchy )
        {
            PanelsController.Instance.MainMenu.RefreshGPNavigation();
        }
        
    }

    public void GPSetLastElement(GPSelectableElement el)
    {
        LastSelectedElement = el;
		// IsChildOf is also true for the panel's own transform.
		if(el != null && el.transform.IsChildOf(transform)){
		    LastSelectedChildElement = el;
		}
    }

    public void GPSelectLastElement()
    {
		// Cancelled first so a queued Invoke of this method does not run a second time after a
		// direct call.
		CancelInvoke("GPSelectLastElement");
    	// An element that has been hidden since it was stored is skipped in favour of the default.
    	if (LastSelectedElement != null && LastSelectedElement.gameObject.activeInHierarchy)
    	{
			PanelsController.Instance.GamepadController.SelectElement(LastSelectedElement);
    	}
		else
        {
            GPSelectDefaultElement();
        }
    }

    public void GPSelectButtonFromPlayUp()
    {
        if (SelectedButtonFromPlayUp == null)
        {
            GPSelectDefaultElement();
        }
        else
        {
            PanelsController.Instance.GamepadController.SelectElement(SelectedButtonFromPlayUp);
        }
    }

    public void GPSelectButtonFromPlayLeft()
    {
        if (SelectedButtonFromPlayLeft == null)
        {
            GPSelectDefaultElement();
        }
        else
        {
            PanelsController.Instance.GamepadController.SelectElement(SelectedButtonFromPlayLeft);
        }
    }

    public void GPSelectButtonFromBackRight()
    {
        if (SelectedButtonFromBackRight == null)
        {
            GPSelectDefaultElement();
        }
        else
        {
            PanelsController.Instance.GamepadController.SelectElement(SelectedButtonFromBackRight);
        }
    }

    public void GPSelectButtonFromBackUp()
    {
        if (SelectedButtonFromBackUp == null)
        {
            GPSelectDefaultElement();
        }
        else
        {
            PanelsController.Instance.GamepadController.SelectElement(SelectedButtonFromBackUp);
        }
    }
    
    //  SIDEBARS

    public void OpenSideBars()
    {
        // Returns early so Expand and SetUpButtons are not repeated on bars that are already open.
        if(sidebarsOpen)
        {
            return;
        }
		Transform left = transform.Find("LeftBar");
		Transform right = transform.Find("RightBar");
		Transform navButt = transform.Find("NavButtons");
        
		// The flag turns true only if at least one of the three children exists and is active;
		// otherwise a later call tries again.
		if((left && left.gameObject.activeInHierarchy) || (right && right.gameObject.activeInHierarchy) || (navButt && navButt.gameObject.activeInHierarchy))
		{
			sidebarsOpen = true;
		}

			if(left && left.gameObject.activeInHierarchy) left.GetComponent<SideBar>().Expand();
			if(right && right.gameObject.activeInHierarchy) right.GetComponent<SideBar>().Expand();
			if(navButt && navButt.gameObject.activeInHierarchy)
            {
				// The buttons are set up before the nav bar expands.
				navButt.GetComponent<NavButtons>().SetUpButtons();
				navButt.GetComponent<NavButtons>().Expand();
			}
    }

    public void ActivateSidebars(bool activate)
    {
        // Unlike the other sidebar methods, this one expects both LeftBar and RightBar to exist
        // and leaves sidebarsOpen unchanged.
        Transform left = transform.Find("LeftBar");
		Transform right = transform.Find("RightBar");
        left.gameObject.SetActive(activate);
        right.gameObject.SetActive(activate);
    }

	public void CloseSidebars()
	{
        if(!sidebarsOpen)
        {
            return;
        }

        // Cleared even when none of the bars is active.
        sidebarsOpen = false;

		Transform left = transform.Find("LeftBar");
		Transform right = transform.Find("RightBar");
		Transform navButt = transform.Find("NavButtons");

			if(left && left.gameObject.activeInHierarchy) left.GetComponent<SideBar>().Close();
			if(right && right.gameObject.activeInHierarchy) right.GetComponent<SideBar>().Close();
			if(navButt && navButt.gameObject.activeInHierarchy) navButt.GetComponent<NavButtons>().Close();
	}

	public void SetSideBarsClosed()
	{
        // Unlike CloseSidebars, this runs whatever sidebarsOpen says and passes true to each
        // Close; Panel_Airport calls it from its open hook.
        sidebarsOpen = false;
		Transform left = transform.Find("LeftBar");
		Transform right = transform.Find("RightBar");
		Transform navButt = transform.Find("NavButtons");
        if(left && left.gameObject.activeInHierarchy) left.GetComponent<SideBar>().Close(true);
        if(right && right.gameObject.activeInHierarchy) right.GetComponent<SideBar>().Close(true);
        if(navButt && navButt.gameObject.activeInHierarchy) navButt.GetComponent<NavButtons>().Close(true);
	}

	/*
     *
     *
     * 		EN-DIS
     *
     *
     */

	public void Enable () {
		// Gamepad focus is restored only for the top panel of the stack: InApp and MainMenu start
		// from their default element, other panels from the last one.
		if (PanelsController.Instance.PanelStack.Count > 0 && this == PanelsController.Instance.PanelStack [PanelsController.Instance.PanelStack.Count - 1])
        {
            if(this == PanelsController.Instance.InApp || this == PanelsController.Instance.MainMenu)
			{
				GPSelectDefaultElement();
			}
			else
			{
				GPSelectLastElement();
			}
		}
		
		// The colliders are gathered again on each call, so children added since the last call are
		// included.
		LoadCollider();
		
			IsEnabled = true;
			foreach(Collider c in colliders)
			{
				c.enabled = true;
			}
			
			colliders = null;
			SDLPanel_OnEnable();

        // The menu HUD panel itself, and any panel not on top of the stack, never schedule
        // SetMenuHud.
        if (PanelsController.Instance.PanelStack.Count > 0
            && this != PanelsController.Instance.MenuHUD && this == PanelsController.Instance.PanelStack[PanelsController.Instance.PanelStack.Count - 1])
		{
            // Customization waits 0.15 s and other panels 0.05 s before the HUD is set.
            if(this == PanelsController.Instance.Customization)
            {
               Invoke("SetMenuHud", 0.15f); 
            }
            else if(this == PanelsController.Instance.HudPanel &&  ((PanelsController.Instance.Revive.gameObject.activeSelf && !PanelsController.Instance.Revive.hasclicked) || PanelsController.Instance.LevelScore.gameObject.activeInHierarchy || PanelsController.Instance.Score.gameObject.activeInHierarchy))
            {
                return;
            }
            else
            {
                Invoke("SetMenuHud", 0.05f);
            }

		}

	}


	public virtual void CallbackFadeFinished(){}

	public virtual void CallbackUnFadeFinished(){}

	public virtual void SetMenuHud(){
		// Cancels a pending call, so a direct call and the delayed one from Enable do not both
		// run.
		CancelInvoke("SetMenuHud");
		// The MoreGames scene never touches the menu HUD.
		if(Application.loadedLevel == (int)GameController.Scenes.MoreGames)
		{
			return;
		}
		// If neither flag is set, the HUD is left unchanged, though DisableMenuHud below still
		// applies.
		if(ShowMenuHud)
			PanelsController.Instance.MenuHUD.SetMenuHud(true, MenuTitle, Menu_OptionsButtonAvailable, Menu_PlayButtonAvailable, Menu_BackstageButtonAvailable, Menu_BackButtonAvailable, DisableMenuHud, DisableCoinCounter, useMissionsButtonForHud);
		else if(RemoveMenuHud)
			PanelsController.Instance.MenuHUD.SetMenuHud(false, MenuTitle, Menu_OptionsButtonAvailable, Menu_PlayButtonAvailable, Menu_BackstageButtonAvailable, Menu_BackButtonAvailable, DisableMenuHud, DisableCoinCounter, useMissionsButtonForHud);
		
		if(DisableMenuHud){
			PanelsController.Instance.MenuHUD.DisableHud();
		}
	}
	
	public void AddToStack()
	{
		PanelsController.Instance.AddToStack(this);
	}

	/// <summary>
	/// Switches off the colliders only; gamepad focus and the menu HUD are left alone.
	/// </summary>
	public void Disable () {
		
		if(!IsEnabled)
		{
			return;
		}
		
		IsEnabled = false;
		
			LoadCollider();
			foreach(Collider c in colliders)
			{
				c.enabled = false;
			}
			
			SDLPanel_OnDisable();
	}

	public void Open(){
		if(currentState == States.Opening){
			return;
		}
		ResetTweens(PanelOpeningTweens);
		ResetTweens(PanelClosingTweens);
		
		SDLPanel_OnOpen();

        currentState = States.Opening;
		// With no opening tweens, LastOpeningTweenHasFinished runs before Activate, so
		// SDLPanel_OnOpened fires before SDLPanel_OnOpenAndActive and before the GameObject is
		// active. Calling Open on an opened panel replays the transition.
		if(PanelOpeningTweens.Count == 0)
		{
			LastOpeningTweenHasFinished();
		}
		else
		{
			PlayTweens(PanelOpeningTweens);
		}
		Activate();
		Enable();
	}

	/// <summary>
	/// Can interrupt an opening panel: the opening tweens are reset and the state moves straight to
	/// Closing.
	/// </summary>
	public virtual void Close(){
		if(currentState == States.Closing){
			return;
		}
		ResetTweens(PanelOpeningTweens);
		ResetTweens(PanelClosingTweens);
		
		SDLPanel_OnClose();

        currentState = States.Closing;
		// Turns back on the HUD that SetMenuHud disabled for this panel.
		if(DisableMenuHud){
			PanelsController.Instance.MenuHUD.EnableHud();
		}
		// With no closing tweens, the panel is deactivated inside this call.
		if(PanelClosingTweens.Count == 0)
		{
			LastClosingTweenHasFinished();
		}
		else
		{
			PlayTweens(PanelClosingTweens);
		}
	}

	public void Activate() {
		
        // The object is made active before the hook, so subclasses see it active.
        gameObject.SetActive(true);
        SDLPanel_OnOpenAndActive();

	}
    
	public void Deactivate(){
		
		// The closed hook runs while the object is still active, and the state is forced to Closed
		// even when Deactivate is called directly.
		SDLPanel_OnClosed();
		
        currentState = States.Closed;
		gameObject.SetActive(false);
	}


	/// <summary>
	/// Each tween is played, rewound with ResetToBeginning, then enabled and played again. This way
	/// it starts from its first frame in the chosen direction, wherever it stood before.
	/// </summary>
	protected void PlayTweens(List<UITweener> tweens, bool direction = true)
	{
        foreach(UITweener tweener in tweens)
        {
			if(direction)
			{
			tweener.tweenFactor = 0.5f;
            tweener.PlayForward();
            tweener.ResetToBeginning();
            tweener.enabled = true;
            tweener.PlayForward();
			}
			else
			{
			tweener.tweenFactor = 0.5f;
			tweener.enabled = false;
            tweener.PlayReverse();
            tweener.ResetToBeginning();
			tweener.enabled = true;
            tweener.PlayReverse();
			}
		}
	}

	/// <summary>
	/// Sets every tween to factor 1.
	/// </summary>
	protected void SetTweensOnFinish(List<UITweener> tweens)
	{
		foreach(UITweener tweener in tweens)
        {
		    tweener.tweenFactor = 1f;
		}
	}

	/// <summary>
	/// Disabling stops each tween from advancing, and the factor waits at 0.5 until PlayTweens
	/// rewinds it.
	/// </summary>
	protected void ResetTweens(List<UITweener> tweens)
	{
        foreach(UITweener tweener in tweens)
        {
		    tweener.enabled = false;
		    tweener.tweenFactor = 0.5f;
		}
	}


	public virtual void LastOpeningTweenHasFinished()
	{
        // Ignores a late finish once a Close has begun.
        if(currentState != States.Opening)
        {
            return;
        }
		
        currentState = States.Opened;
		// Only buttons that have a tweenTarget are forced back to the Normal state.
		UIButton[] buttons = GetComponentsInChildren<UIButton>();
		foreach(UIButton button in buttons)
        {
			if (button.tweenTarget != null)
			{
				// on pause screen buttons dont scale after transition
				button.state = UIButtonColor.State.Normal;
			}
		}
		
		SDLPanel_OnOpened();
    }

    public virtual void LastClosingTweenHasFinished()
	{
        // Ignores a finished closing tween once a new Open has begun.
        if(currentState != States.Closing)
        {
            return;
        }
		
        currentState = States.Closed;

        // Deactivate sets Closed again and hides the GameObject.
        Deactivate();
    }
	
	public virtual void OnNavButtonClicked(NavButtons.ButtonType buttonType) {
		
	}
	
	public virtual NavButtons.ButtonType[] GetNavBarButtons() {
		// By default the nav bar holds only ButtonType.Null.
		return new NavButtons.ButtonType[] { NavButtons.ButtonType.Null };
	}
	
	public virtual void RefreshGPNavigation()
	{
		
	}
	
	/// <summary>
	/// Links the bar to btn in both directions: btn.LEFT goes to the first slot, and each non-null
	/// slot's RIGHT points back to btn. For example, slots a, null and c give btn.LEFT = a, and
	/// a.RIGHT = c.RIGHT = btn.
	/// </summary>
	public void SetGPLeftBar(GPSelectableElement btn)
	{
		
		if(leftBar.Length > 1) {
			btn.LEFT = leftBar[0];
		}
		
		foreach(GPSelectableElement el in leftBar)
		{
			if(el != null)
			{
				el.RIGHT = btn;	
			}
		}

	}
	
	/// <summary>
	/// btn.RIGHT goes to the middle slot, rightBar[1], only when the array has three or more slots;
	/// each non-null slot's LEFT points back to btn.
	/// </summary>
	public void SetGPRightBar(GPSelectableElement btn)
	{
		
		if(rightBar.Length > 2) {
			btn.RIGHT = rightBar[1];
		}
		
		foreach(GPSelectableElement el in rightBar)
		{
			if(el != null) {
				el.LEFT = btn;
			}
		}

	}
	
	public int GetDepth() {
		// Reads the depth of the UIPanel on this GameObject when there is one.
		if(GetComponent<UIPanel>() != null) {
			return GetComponent<UIPanel>().depth;
		}
		return -Mathf.RoundToInt(float.PositiveInfinity);
	}
	
	public virtual void SelectDefaultHUDElement()
	{
		
	}
	
	/// <summary>
	/// Each concrete panel defines its back action; the two panels that follow route it to their
	/// close and decline buttons.
	/// </summary>
	public abstract void Back();
	
	public virtual void SelectLastChildElement()
	{
        // Falls back to the default element when no child element has been recorded.
        if (LastSelectedChildElement != null)
        {
            PanelsController.Instance.GamepadController.SelectElement(LastSelectedChildElement);
        }
        else 
        {
            GPSelectDefaultElement();
        }
	}
}
