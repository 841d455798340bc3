/*
 * Shows a scrolling list of upgradeable items and handles back, in-app purchase and gamepad
 * navigation for it. Every frame the list table is repositioned and the scroll view's x position
 * is pinned to a fixed offset. Opening the panel collapses every item, then after short delays
 * resets the scroll position and rebuilds ChildList. ChildList is the ordered set of upgrade
 * elements the gamepad moves through as a single column. The neighbour handlers move the selection
 * along that list and recentre the scroll view on it.
 */
using UnityEngine;


public class Panel_Upgrade : Panel
{
    const float buttonOffset = 50;

    UnityEngine.GameObject unfoldedItem;

    [SerializeField]
    HG_UITable_SortY table;
    [SerializeField]
    UpgradeableItem[] Upgrades;
    Transform scrollView;

    private void LateUpdate()
    {
        table.Reposition();
        // Only y follows scrolling; x is reset to the same value every frame.
        scrollView.localPosition = new Vector3(-145.9888f, scrollView.localPosition.y, 0);
    }

    void Start()
    {
        scrollView = transform.Find("Background/BG/Scroll View");
    }

	protected override void SDLPanel_OnOpen () {
        GameController.Instance.TrackView("UPGRADES");
        GameController.Instance.SetState(GameController.GameState.Menu);
        // OnOpen can run before Start, so the lookup is repeated here.
        if (scrollView == null)
        {
            scrollView = transform.Find("Background/BG/Scroll View");
        }
        // Both run by name after a delay, and the scroll reset comes before the navigation list is
        // rebuilt.
        Invoke("RepositionScrollview", 0.05f);
        Invoke("RefreshGPNavigation", 0.1f);
        FoldOthers(null);
    }

    void RepositionScrollview() {
        scrollView.GetComponent<UIScrollView>().ResetPosition();
    }

    public override void Back()
    {
        Button_Back();
    }

    /// <summary>
    /// Counts the items whose savegame upgrade level is -1; an argument of -1 is first replaced by
    /// the player's coin count.
    /// </summary>
    public int GetAmountOfBuyableUpgrades(int comparevalue = -1)
    {
        if (comparevalue == -1)
        {
            comparevalue = GameController.Instance.GetPlayerCoins();
        }

        int amount = 0;
        foreach(UpgradeableItem o in Upgrades)
        {
            if(o.GetUpgradeLevelFromSavegame() == -1)
                amount++;
        }
        return amount;
    }

    
    public void Button_Back()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        // Needs at least two panels on the stack. The panel below this one decides between fading
        // back to the backstage with the upgrade target and simply fading this panel closed.
        if (PanelsController.Instance.PanelStack[PanelsController.Instance.PanelStack.Count - 2] == PanelsController.Instance.Backstage)
        {
            PanelsController.Instance.FadeToBackstage(this, Color.black, Panel_Backstage.TransitionTarget.Upgrade);
        }
        else {
            PanelsController.Instance.FadeClosePanel(this, Color.black);
        }
    }

    public void Button_InApp()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.FadeToPanel(this, PanelsController.Instance.InApp, Color.black, true);
    }

    /// <summary>
    /// Passing null collapses every expanded item.
    /// </summary>
    public void FoldOthers(UpgradeableItem notme)
    {
        foreach (UpgradeableItem o in Upgrades)
        {
            if (o.isExpanded && o != notme)
            {
                o.ToogleText(false);
            }
        }
    }

    /// <summary>
    /// Upgrade elements in the order GetComponentsInChildren returns them, with index 0 at the top
    /// of the list.
    /// </summary>
    BetterList<GPSelectableElement> ChildList = new BetterList<GPSelectableElement>();
    
    public override void RefreshGPNavigation()
    {
        ChildList.Clear();
        foreach (GPSelectableElement o in scrollView.GetComponentsInChildren<GPSelectableElement>())
        {
            if (o.GetComponent<UpgradeableItem>() != null)
            {
                ChildList.Add(o);
            }
        }
        // Expects at least one upgrade element; the first one becomes the target when moving right
        // from the default button.
        DefaultSelectedButton.RIGHT = ChildList[0];
    }

    public void SelectFirstItemInGrid()
    {
        PanelsController.Instance.GamepadController.SelectElement(ChildList[0]);
        UICenterOnChild co = GetComponentInChildren<UICenterOnChild>();
        // The centring component is switched on only for the CenterOn call and off again right
        // after, here and in the neighbour handler.
        co.enabled = true;
        co.CenterOn(PanelsController.Instance.GamepadController.activeElement.transform);
        co.enabled = false;
    }

    public void SelectGridItemNeighbour_Left()
    {
        SelectGridItemNeighbour(GPSelectableElement.Neighbour.Left);
    }

    public void SelectGridItemNeighbour_Right()
    {
        SelectGridItemNeighbour(GPSelectableElement.Neighbour.Right);
    }

    public void SelectGridItemNeighbour_Up()
    {
        SelectGridItemNeighbour(GPSelectableElement.Neighbour.Up);
    }

    public void SelectGridItemNeighbour_Down()
    {
        SelectGridItemNeighbour(GPSelectableElement.Neighbour.Down);
    }

    private void SelectGridItemNeighbour(GPSelectableElement.Neighbour neighbour)
    {
        int index = ChildList.IndexOf(PanelsController.Instance.GamepadController.activeElement);
        int newIndex = index;

        UICenterOnChild co = GetComponentInChildren<UICenterOnChild>();

        // Up stops at the first element and Down stops at the last, so the selection never wraps.
        switch (neighbour)
        {
            case GPSelectableElement.Neighbour.Up:
                if (index < 1)
                {
                    return;
                }
                else {
                    newIndex--;
                }
                break;
            case GPSelectableElement.Neighbour.Down:
                if (index >= ChildList.size-1)
                {
                    return;
                }
                else
                {
                    newIndex++;
                }
                break;
            case GPSelectableElement.Neighbour.Left:
                if (index % 1 == 0)
                {
                    //change to alpha button back
                    PanelsController.Instance.GamepadController.SelectElement(DefaultSelectedButton);
                    // Leaving the list collapses all items and scrolls back to the first one.
                    FoldOthers(null);
                    co.enabled = true;
                    co.CenterOn(ChildList[0].transform);
                    co.enabled = false;
                    return;
                }
                else
                {
                    if (index != 0)
                    {
                        newIndex--;
                    }
                }
                break;
            case GPSelectableElement.Neighbour.Right:
                // A single column has no right neighbour, so newIndex stays equal to index and the
                // method returns below.
                break;
        }
        if (newIndex == index)
        {
            return;
        }
        PanelsController.Instance.GamepadController.SelectElement(ChildList[newIndex]);
        co.enabled = true;
        // Sets how quickly the scroll view springs onto the newly selected item.
        co.springStrength = 3;
        co.CenterOn(PanelsController.Instance.GamepadController.activeElement.transform);
        co.enabled = false;
    }
}
