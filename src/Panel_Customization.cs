/*
 * Runs a character customization shop in which five item grids (Hats, Hair, Faces, Cloths, Pants)
 * sit side by side in one horizontal strip, and a UICenterOnChild brings one grid into view at a
 * time. Category buttons, the shift keys and swipes change the centered grid, and gamepad moves
 * inside a grid are worked out from item indices and the grid's maxPerLine. Picking an owned item
 * equips or removes it. Picking a purchasable item previews it and opens a confirmation popup,
 * which answers through PopupResult; that method either calls Buy or puts back the slot value
 * saved in currentItemCode before the preview. Initialize runs first, then SeedLists builds the
 * grids, then AdjustCategorySizes lays them out and fills the child-list caches that GetChildList
 * and gamepad navigation read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class Panel_Customization : Panel_CustomizationBase
{
	/// <summary>
	/// Centers the horizontal strip on one category; Button_Left and Button_Right read the name of
	/// its centeredObject to find the neighbouring category.
	/// </summary>
	UICenterOnChild ItemScrollviewCenterer;
	
    /// <summary>
    /// PanelActive is set true when the panel is enabled and false when it is disabled.
    /// </summary>
    [SerializeField]private SwipeDetect swipeDetector;

	[SerializeField]
	private Transform ItemScrollview;
	[SerializeField]
	private Transform CategoryCloths;
	[SerializeField]
	private Transform CategoryFaces;
	[SerializeField]
	private Transform CategoryHair;
	[SerializeField]
	private Transform CategoryHats;
	[SerializeField]
	private Transform CategoryPants;
	
	[SerializeField]
	private UIScrollBar Scrollbar;
	
	/// <summary>
	/// Every counter is reset by UpdateCategoryCounters; SwitchButtonHighlight also scans them for
	/// one that is already tweening, so it can copy its phase.
	/// </summary>
	[SerializeField]
	private ShowBuyableCount[] counters;

	/// <summary>
	/// Category that gamepad navigation and GetChildList work on; set by CenterCategory and by the
	/// Button_ category handlers.
	/// </summary>
	private Button currentCategory;
	/// <summary>
	/// Values match each grid's horizontal slot in AdjustCategorySizes: Hats sits at the origin and
	/// Pants four panel widths to the right, and Button_Left/Button_Right cycle in the same order.
	/// </summary>
	public enum Button
	{
		Hats = 0,
		Hair = 1,
		Faces = 2,
		Cloths = 3,
		Pants = 4
	}
    
	/// <summary>
	/// Category buttons found by child name in InitButtons; SwitchButtonHighlight indexes into
	/// this, so InitButtons must run before it.
	/// </summary>
	Dictionary<Button, Transform> buttons;
	
	/// <summary>
	/// Category whose button is drawn as pressed; SwitchButtonHighlight changes it.
	/// </summary>
	Button activeButton;
	/// <summary>
	/// Normal sprite of the active button, saved so it can be put back; an empty value means no
	/// button has been highlighted yet, so the first highlight skips the restore and the counter
	/// swap.
	/// </summary>
	string oldBtnSprite = string.Empty;

    /// <summary>
    /// Set by SDLPanel_OnOpen and cleared by the next SDLPanel_OnEnable, so the opening tweens play
    /// once per open.
    /// </summary>
    bool freshOpen = false;

    bool ShakeHats;
    bool ShakeHair;
    bool ShakeFaces;
    bool ShakeCloths;
    bool ShakePants;

	/// <summary>
	/// Code of the item previewed for purchase; PopupResult prices it and passes it to Buy.
	/// </summary>
	int selectedItem;

	/// <summary>
	/// Taken from ItemScrollview in Initialize, separate from swipeDetector; the purchase popup
	/// cancels its swipe and PopupResult turns it back on.
	/// </summary>
	SwipeDetect swipeDetect;

	// available customizables
	DBCategory customizableCategory;
	
	// have the lists been made?
	bool listSeeded = false;
	
	// required for the popup result.
	int currentItemCode;
	Customizable currentItemCustomizable;
	
	/// <summary>
	/// Cached children of each grid, filled by AdjustCategorySizes and ResetGrid; GetChildList
	/// returns one of these according to currentCategory.
	/// </summary>
	BetterList<Transform> childListCloths;
	BetterList<Transform> childListFaces;
	BetterList<Transform> childListHair;
	BetterList<Transform> childListPants;
	BetterList<Transform> childListHats;
	
	/// <summary>
	/// TweenScale used for the last bump animation on a locked item.
	/// </summary>
	TweenScale tweenScale = null;
	
	//NGUI gamepad support
	public Transform GetTransform(Button category)
	{
		switch(category)
		{
		case Button.Cloths:
			return CategoryCloths;
			
		case Button.Faces:
			return CategoryFaces;
			
		case Button.Hair:
			return CategoryHair;
			
		case Button.Hats:
			return CategoryHats;
			
		case Button.Pants:
			return CategoryPants;
		// An unmatched category falls back to the Cloths grid.
		default:
			return CategoryCloths;
		}
	}
	
	public void SelectFirstItemInGrid() // NGUI/GAMEPAD SUPPORT
	{
		Transform grid = GetTransform(currentCategory);
		// Assumes the current category's cached child list has been filled and holds at least one
		// item.
		PanelsController.Instance.GamepadController.SelectElement(GetChildList()[0].GetComponent<GPSelectableElement>());
		
		UICenterOnChild cenerizer = grid.GetComponentInChildren<UICenterOnChild>();
		
		// The centerer is switched on only for the CenterOn call and switched off again, so it
		// does not stay active on the grid.
		cenerizer.enabled = true;
		cenerizer.CenterOn(PanelsController.Instance.GamepadController.activeElement.transform);
		cenerizer.enabled = false;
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
	
	
	/// <summary>
	/// Moves gamepad focus inside the current grid by index arithmetic on uiGrid.maxPerLine, and
	/// leaves the grid for the category button (up from the first row) or for Button_Random (left
	/// from a row start).
	/// </summary>
	private void SelectGridItemNeighbour(GPSelectableElement.Neighbour neighbour)
	{
		Transform grid = GetTransform(currentCategory);
		UIGrid uiGrid = grid.GetComponentInChildren<UIGrid>();
		// Index of the focused element among the grid's children; every case below works from it.
		int currentIndex = GetChildList().IndexOf(PanelsController.Instance.GamepadController.activeElement.transform);
		int nextIndex = currentIndex;
		
		UICenterOnChild cenerizer = grid.GetComponentInChildren<UICenterOnChild>();
		
		switch(neighbour)
		{
		case GPSelectableElement.Neighbour.Up:
			
			// if in first row, then skip everything in this panel, and go to the panel below.
			if(currentIndex < uiGrid.maxPerLine)
			{
				PanelsController.Instance.GamepadController.SelectElement(buttons[activeButton].GetComponent<GPSelectableElement>());
				return;
			}
			else
			{
				// Example with maxPerLine 3: index 4 moves up to 1, while indices 0 to 2 hand
				// focus to the active category button instead.
				nextIndex -= uiGrid.maxPerLine;
			}
			break;
		case GPSelectableElement.Neighbour.Down:
			// Example with 8 items and maxPerLine 3: index 4 moves to 7, while index 5 stays put
			// because 8 is not below 8.
			if(currentIndex+uiGrid.maxPerLine < GetChildList().size)
			{
				nextIndex += uiGrid.maxPerLine;
			}
			break;
		case GPSelectableElement.Neighbour.Left:
			
			// Example with maxPerLine 3: indices 0, 3 and 6 start a row, so focus moves to
			// Button_Random and the grid recenters on its first item; index 4 moves to 3.
			if(currentIndex % uiGrid.maxPerLine == 0) // always in first index of row? then break.
			{
				PanelsController.Instance.GamepadController.SelectElement(transform.Find("Button_Random").GetComponent<GPSelectableElement>());
				cenerizer.enabled = true;
				cenerizer.CenterOn(GetChildList()[0]);
				cenerizer.enabled = false;
				return;
			}
			else
			{
				if(currentIndex != 0) nextIndex-=1;
			}
			
			break;
		case GPSelectableElement.Neighbour.Right:
			// Pressing right on the last column wraps to the start of the same row. Example with
			// maxPerLine 3: index 5 drops to 2 here, and the +1 below makes it 3.
			if(currentIndex % uiGrid.maxPerLine == uiGrid.maxPerLine-1)
			{
				nextIndex-=uiGrid.maxPerLine;
			}
			// The +1 applies after a wrap, or when another item exists after currentIndex; on a
			// last item that ends a short row the selection stays where it is.
			if(nextIndex < currentIndex || currentIndex+1 < GetChildList().size)
			{
				nextIndex+=1;
			}
			break;
		}
		// Assumes nextIndex is inside the list; every branch above keeps it within the current
		// rows.
		PanelsController.Instance.GamepadController.SelectElement(GetChildList()[nextIndex].GetComponent<GPSelectableElement>()); // should never be null
		
		cenerizer.enabled = true;
		// Spring strength is set before the CenterOn call, which uses it.
		cenerizer.springStrength = 3;
		cenerizer.CenterOn(PanelsController.Instance.GamepadController.activeElement.transform);
		cenerizer.enabled = false;
	}
	
	// NGUI diff
	protected override void Initialize()
	{
		// Awake runs this and so does PreloadItems, and SDLPanel_OnEnable calls Awake again, so
		// the setup below must be skipped once the base reports it is done.
		if(initialized) return;
		
		base.Initialize();

		// SeedDictionaryDB reads this category, so Initialize must run before SeedLists.
		customizableCategory = DB.instance.GetCategory((int)DB.CategoryIndex.Customizable);
		ItemScrollviewCenterer = ItemScrollview.GetComponent<UICenterOnChild>();
		
		shopPlayer = transform.Find("Background/ShopPlayer/ShopPlayer").GetComponent<PlayerCustomization>();

        swipeDetect = ItemScrollview.GetComponent<SwipeDetect>();
		
		
		// Each category's grid lives in a child named "Item Scroll View", which is registered with
		// the base panel.
		RegisterScrollView(CategoryHair.Find("Item Scroll View"));
		RegisterScrollView(CategoryHats.Find("Item Scroll View"));
		RegisterScrollView(CategoryFaces.Find("Item Scroll View"));
		RegisterScrollView(CategoryCloths.Find("Item Scroll View"));
		RegisterScrollView(CategoryPants.Find("Item Scroll View"));
	    
	    SetAllInfo();
	
		// Runs after SetAllInfo; it builds the buttons dictionary and highlights Hats.
		InitButtons();
	} 
	
	/// <summary>
	/// Runs through Invoke after the panel opens. Each grid is made as wide as the panel
	/// background, its column count is set from that width, and the categories are placed one width
	/// apart so that centering shows a single grid.
	/// </summary>
	void AdjustCategorySizes()
	{
		float width = CategoryCloths.parent.parent.GetComponent<UISprite>().GetDimensions().x;
		UIWidget[] categoryScrollviews = new UIWidget[]{CategoryCloths.GetComponent<UIWidget>(),CategoryFaces.GetComponent<UIWidget>(),CategoryHair.GetComponent<UIWidget>(),CategoryHats.GetComponent<UIWidget>(),CategoryPants.GetComponent<UIWidget>()};
		foreach(UIWidget scrollview in categoryScrollviews)
		{
			scrollview.SetDimensions((int)width, (int)scrollview.GetDimensions().y);
			
			Transform grid = scrollview.transform.Find("Item Scroll View");
			
			UIGrid UIgrid = grid.GetComponent<UIGrid>();
			// Example: a width of 1280 gives floor(3.66 - 0.5) = 3 columns at 350; a width of 1000
			// gives floor(2.86 - 0.5) = 2 columns, so the narrower 320 cell is used.
			UIgrid.maxPerLine = Mathf.FloorToInt( width / 350f - 0.5f );
			if(UIgrid.maxPerLine<3) // central items are lost off screen. 
				UIgrid.cellWidth = 320f; 
			else
				UIgrid.cellWidth = 350f;
			grid.GetComponent<UIGrid>().Reposition();
			
			// After Reposition the grid is set back to a fixed local position inside its category.
			grid.localPosition = new Vector3(0f, 225f,0f);
		}
		
		// Relative placement of categories
		Vector3 origin = CategoryHats.transform.localPosition;
		// Hats is the anchor; each other category is moved by its enum value times the panel
		// width.
		CategoryHair.transform.localPosition = origin + new Vector3(width* 1, 0, 0);
		CategoryFaces.transform.localPosition = origin + new Vector3(width* 2, 0, 0);
		CategoryCloths.transform.localPosition = origin + new Vector3(width* 3, 0, 0);
		CategoryPants.transform.localPosition = origin + new Vector3(width* 4, 0, 0);
		
		// Caches are taken after Reposition, in the order the grid now holds its children, because
		// gamepad navigation indexes these lists.
		childListCloths = GetTransform(Button.Cloths).GetComponentInChildren<UIGrid>().GetChildList();
		childListFaces = GetTransform(Button.Faces).GetComponentInChildren<UIGrid>().GetChildList();
		childListHair = GetTransform(Button.Hair).GetComponentInChildren<UIGrid>().GetChildList();
		childListPants = GetTransform(Button.Pants).GetComponentInChildren<UIGrid>().GetChildList();
		childListHats = GetTransform(Button.Hats).GetComponentInChildren<UIGrid>().GetChildList();
	}

    #region Have to fake-init the menu like this, because we need the things to actually be there...	
    /// <summary>
    /// Loads all the items, so that we can at least clean the enabled-ness...
    /// </summary>
    public void PreloadItems()
    {
    	// Runs the same setup as a normal open outside the open path: Initialize, SeedLists, then
    	// Start to reset the highlight to Hats.
    	Initialize();
		SeedLists();
		Start();
		// Customization value 0 holds the gender; the items of the other gender are hidden.
		PlayerGender otherGender =  (GameController.Instance.GetCustomizationValues()[0] == (int)PlayerGender.Male)? PlayerGender.Female : PlayerGender.Male;
		// Second argument false is the same value SDLPanel_OnOpen uses for the gender it hides.
		SwitchItems(otherGender, false);
		
		// Here the method group Sort resolves to the two-argument comparison overload, so each
		// grid orders its items by shop state and then by price.
		CategoryCloths.Find("Item Scroll View").GetComponent<UIGrid>().onCustomSort += Sort;
		CategoryFaces.Find("Item Scroll View").GetComponent<UIGrid>().onCustomSort += Sort;
		CategoryHair.Find("Item Scroll View").GetComponent<UIGrid>().onCustomSort += Sort;
		CategoryHats.Find("Item Scroll View").GetComponent<UIGrid>().onCustomSort += Sort;
		CategoryPants.Find("Item Scroll View").GetComponent<UIGrid>().onCustomSort += Sort;
		CenterCategory(activeButton);
	}
	
	/// <summary>
	/// Flags the category's grid to reposition, so it sorts and lays out its items again on a later
	/// update.
	/// </summary>
	public void Sort(Transform t)
	{
		t.Find("Item Scroll View").GetComponent<UIGrid>().repositionNow = true;
	}
	
	#endregion
	
	void Awake()
	{
        // Initialize returns early once it has run, so the extra calls to Awake from
        // SDLPanel_OnEnable repeat no setup.
        Initialize();
	}
	
	void Start()
	{
		activeButton = Button.Hats;
		SwitchButtonHighlight(Button.Hats);
	}
	
	void Update()
	{
		// Shift keys step through the categories like Button_Right and Button_Left, then put
		// gamepad focus on the first item of the new grid.
		if(InputController.RightShiftDown())
		{
			Button_Right();SelectFirstItemInGrid();
			
		}
		else if(InputController.LeftShiftDown())
		{
			Button_Left();SelectFirstItemInGrid();
		}
	}
	
	/// <summary>
	/// Invoked with the same delay as AdjustCategorySizes and scheduled after it; it highlights,
	/// centers and re-sorts Hats.
	/// </summary>
	void GoToFirstCategory()
	{
		SwitchButtonHighlight(Button.Hats);
		CenterCategory(Button.Hats);
		Sort(CategoryHats);
	}
	
    // NGUI diff
    public int GetAmountOfBuyableItemsInCategory(Button category, int compareValue = -1, bool SetToSeen = false)
    {
        if (compareValue == -1)
        {
            compareValue = GameController.Instance.GetPlayerCoins();

        }
        // Counts the CustomizationItem components under the category whose shopped record has
        // status Available; items without a record are skipped. Example: 5 items, 3 with records,
        // 2 of them Available, gives 2.
        int count = 0;

        List<ShoppedItemClass> shopped = GameController.Instance.GetSaveDataContainer().playerSaveData.shoppedItems;

        // get all items from category
        foreach (CustomizationItem item in GetTransform(category).GetComponentsInChildren<CustomizationItem>())
        {
            ShoppedItemClass itemClass = shopped.Find(x =>
            x.code == item.itemCode);
            if (itemClass == null)
                continue;
            if (itemClass.status == (int)ShopItemState.Available) // notseen
            {
                count++;
            }
        }
        return count;
    }

    // NGUI diff
    public int GetAmountOfBuyableItems(int compareValue = -1)
    {
        if (compareValue == -1)
        {
            compareValue = GameController.Instance.GetPlayerCoins();

        }
        // Counts the same way over the base itemDictionary, for the player's gender plus the Uni
        // list, so items shared by both genders are included.
        PlayerGender itemGender = GameController.Instance.GetPlayerGender();
        int count = 0;

        List<ShoppedItemClass> shopped = GameController.Instance.GetSaveDataContainer().playerSaveData.shoppedItems;
        // Each item runs a linear Find over the shopped list.
        for (int i = 0; i < itemDictionary[itemGender].Count; i++)
        {
            DBItem myitem = itemDictionary[itemGender][i].dbItem;


            ShoppedItemClass itemClass = shopped.Find(x =>
            x.code == myitem.code);
            if (itemClass == null)
                continue;
            if (itemClass.status == (int)ShopItemState.Available) // notseen
            {
                count++;
            }
        }
        for (int i = 0; i < itemDictionary[PlayerGender.Uni].Count; i++)
        {
            DBItem myitem = itemDictionary[PlayerGender.Uni][i].dbItem;


            ShoppedItemClass itemClass = shopped.Find(x =>
            x.code == myitem.code);
            if (itemClass == null)
                continue;
            if (itemClass.status == (int)ShopItemState.Available) // notseen
            {
                count++;
            }
        }
        return count;
    }
	
	void InitButtons()
	{
		buttons = new Dictionary<Button, Transform>();
		
		buttons.Add(Button.Hats, transform.Find("Button_Hats"));
		buttons.Add(Button.Hair, transform.Find("Button_Hair"));
		buttons.Add(Button.Faces, transform.Find("Button_Faces"));
		buttons.Add(Button.Cloths, transform.Find("Button_Cloths"));
		buttons.Add(Button.Pants, transform.Find("Button_Pants"));
		
		activeButton = Button.Hats;
		SwitchButtonHighlight(Button.Hats);
	}
	
	// NGUI diff
	void SeedLists()
	{
		// Grids are built once per panel lifetime; later opens only refresh them through
		// SetAllInfo.
		if(listSeeded) return;
		
        // load the categories-dictionary	
		SeedDictionaryDB(FacesObj, CategoryFaces.Find("Item Scroll View"), new int[]{(int)ItemSubCategories.Eyebrows});
		SeedDictionaryDB(HairObj, CategoryHair.Find("Item Scroll View"), new int[]{(int)ItemSubCategories.Hair, (int)ItemSubCategories.Ponytail, (int)ItemSubCategories.Beard});
		SeedDictionaryDB(HatsObj, CategoryHats.Find("Item Scroll View"), new int[]{(int)ItemSubCategories.Hat});
		SeedDictionaryDB(ShirtObj, CategoryCloths.Find("Item Scroll View"), new int[]{(int)ItemSubCategories.Chest, (int)ItemSubCategories.Backpack});
		SeedDictionaryDB(PantsObj, CategoryPants.Find("Item Scroll View"), new int[]{(int)ItemSubCategories.Pants, (int)ItemSubCategories.Shoes});
        


        // Items of all three gender groups are spawned up front, so a gender change only switches
        // which ones are shown.
        SpawnItems(PlayerGender.Uni, true);
		SpawnItems(PlayerGender.Male, true);
		SpawnItems(PlayerGender.Female, true);
		
		listSeeded = true;
	}
	
	// NGUI diff
    void SeedDictionaryDB(UnityEngine.Object itemObj, Transform parent, int[] items)
    {
        // Seeds every database item of each listed subcategory into the given grid, using the
        // given item object for each one.
        for (int i = 0; i < items.Length; i++)
        {
            foreach (DBItem item in customizableCategory.getItemsFromSubCategory((items[i])))
			{
				SeedDictionary(itemObj, parent, item);
			}
        }
    }
	
	// NGUI diff
	void SetInfo(Button currentPanel)
    {
        // Refreshes every slot of one category from the database entry for its itemCode; every
        // child of the grid must carry a CustomizationItem. The counters are reset afterwards.
        switch (currentPanel)
        {
            case Button.Cloths:
			foreach(Transform slot in CategoryCloths.Find("Item Scroll View"))
			{
				SetItemInfo(slot.gameObject,DB.instance.GetItem(slot.GetComponent<CustomizationItem>().itemCode));
			}
				break;
            case Button.Faces:
			foreach(Transform slot in CategoryFaces.Find("Item Scroll View"))
			{
				SetItemInfo(slot.gameObject,DB.instance.GetItem(slot.GetComponent<CustomizationItem>().itemCode));
			}
				break;
            case Button.Hair:
			foreach(Transform slot in CategoryHair.Find("Item Scroll View"))
			{
				SetItemInfo(slot.gameObject,DB.instance.GetItem(slot.GetComponent<CustomizationItem>().itemCode));
			}
				break;
            case Button.Hats:
			foreach(Transform slot in CategoryHats.Find("Item Scroll View"))
			{
				SetItemInfo(slot.gameObject,DB.instance.GetItem(slot.GetComponent<CustomizationItem>().itemCode));
			}
				break;
            case Button.Pants:
			foreach(Transform slot in CategoryPants.Find("Item Scroll View"))
			{
				SetItemInfo(slot.gameObject,DB.instance.GetItem(slot.GetComponent<CustomizationItem>().itemCode));
			}
				break;
        }
        UpdateCategoryCounters();

    }
	
	protected override void ResetGrid()
	{
		// The base reset can change the grid children, so the cached child lists are taken again.
		base.ResetGrid();
		childListCloths = GetTransform(Button.Cloths).GetComponentInChildren<UIGrid>().GetChildList();
		childListFaces = GetTransform(Button.Faces).GetComponentInChildren<UIGrid>().GetChildList();
		childListHair = GetTransform(Button.Hair).GetComponentInChildren<UIGrid>().GetChildList();
		childListPants = GetTransform(Button.Pants).GetComponentInChildren<UIGrid>().GetChildList();
		childListHats = GetTransform(Button.Hats).GetComponentInChildren<UIGrid>().GetChildList();
	}
	
	/// <summary>
	/// Comparison for the grids: a lower return value sorts first. Items with a shopped record come
	/// before items without one, records are ordered Available, Bought, Equipped, Lock, and ties go
	/// to the lower price.
	/// </summary>
	int Sort(Transform a, Transform b)
    {
        //check if a is less than b
		
		CustomizationItem itemA = a.GetComponent<CustomizationItem>();
		CustomizationItem itemB = b.GetComponent<CustomizationItem>();
		
		int priceA = DB.instance.GetItem(itemA.itemCode).GetItemType().price;
		int priceB = DB.instance.GetItem(itemB.itemCode).GetItemType().price;
		
		List<ShoppedItemClass> shoppedItems = GameController.Instance.GetShoppedItems();
		ShoppedItemClass sA = shoppedItems.Find(x => x.code == itemA.itemCode);
		ShoppedItemClass sB = shoppedItems.Find(x => x.code == itemB.itemCode);
		
		// Status is used as an index into this array, so it must lie in 0..3; a higher weight
		// sorts first.
		int[] equalBySortzOrder = new int[4];
		equalBySortzOrder[(int)ShopItemState.Available] = 3;
		equalBySortzOrder[(int)ShopItemState.Bought] = 2;
		equalBySortzOrder[(int)ShopItemState.Equipped] = 1;
		equalBySortzOrder[(int)ShopItemState.Lock] = 0;
		
		// Example: A is Available (3) and B is Bought (2), so the result is -1 and A comes first
		// whatever the prices.
		if(sA!=null&&sB!=null)
		{
			if(equalBySortzOrder[sA.status]>equalBySortzOrder[sB.status])
			{
				return -1;
			}
			else if(equalBySortzOrder[sA.status]==equalBySortzOrder[sB.status])
			{
				// do nothing
			}
			else
			{
				return 1;
			}
		}
		else
		{
			// Exactly one record is missing: the item that has a record sorts first. When both are
			// missing, only the price decides.
			if( (sA==null) != (sB==null))
			{
				if(sA!=null)
					return -1;
				else
					return 1;
			}
		}
		
		// Example: both items Bought at prices 10 and 50 gives -1.
		if (priceA < priceB)
			return -1;
		else if (priceA > priceB)
			return 1;
		
       return 0;
    }
    
	void AdjustMenu()
	{
		if(!GameController.Instance.UseAdjustedMenu())
			return;
	}


    // NGUI diff
    protected override void SDLPanel_OnEnable()
    {
		// Calling Awake makes sure Initialize has run before the swipe detector and counters are
		// used.
		Awake();
		swipeDetector.PanelActive = true;
        if (freshOpen)
            PanelsController.Instance.MenuHUD.PlayOpeningTweens();
        freshOpen = false;

        UpdateCategoryCounters();
    }

    protected override void SDLPanel_OnOpen()
    {
        // Seeds the grids on the first open and refreshes their info on later opens, shows only
        // the current gender's items, then lays out and centers Hats after a short delay.
        GameController.Instance.TrackView("CUSTOMIZATION");

        freshOpen = true;
        GameController.Instance.SetState(GameController.GameState.Menu);
		if(!listSeeded) SeedLists(); else SetAllInfo();
		// Character creation may have changed the gender since the items were loaded.
		SwitchItems((PlayerGender)(1 - (int)GameController.Instance.GetPlayerGender()), false);
		// The opposite gender is worked out as 1 minus the gender value, which holds only while
		// the two genders are stored as 0 and 1.
		SwitchItems(GameController.Instance.GetPlayerGender(), true);
        
        customizableCategory = DB.instance.GetCategory((int)DB.CategoryIndex.Customizable);
		AdjustMenu();
        // Nothing in this open path fills the child-list caches used by gamepad navigation until
        // this delayed call runs.
        Invoke("AdjustCategorySizes", 0.01f);
        Invoke("GoToFirstCategory", 0.01f);
    }

    protected override void SDLPanel_OnDisable()
    {
        swipeDetector.PanelActive = false;
    }

    protected override void SDLPanel_OnClose()
    {
        base.SDLPanel_OnClose();
    }

    /// <summary>
    /// Answer from the purchase popup. A confirmed purchase that succeeds keeps the preview on the
    /// character; a refusal, a shortage of coins or a failed Buy undoes the preview.
    /// </summary>
    public void PopupResult(bool result)
    {
        GameController.Instance.PopTrackedView();
        bool resetColor = true;

        if(result == true)
        {
            int price = DB.instance.GetItem(selectedItem).GetItemType().price;
            // Not enough coins: the offers panel opens on coins and resetColor stays true, so the
            // preview is undone below.
            if (GameController.Instance.GetPlayerCoins() < price)
            {
                PanelsController.Instance.Offers.SetShownItems(Panel_Offers.Items.Coins);
                PanelsController.Instance.OpenPanel(PanelsController.Instance.Offers, true, 0);
            }
            else
            {
                if (Buy(selectedItem) == true)
                {
                    resetColor = false;
                }
            }
        }
        
        if( resetColor == true)
        {
            // reset the previous item
            if (currentItemCode > 0)
            {
                shopPlayer.SetSprite(currentItemCode, GameController.Instance.GetSpriteColor(currentItemCode));
                shopPlayer.SetSkinColor(GameController.Instance.GetPlayerSkinColor());
            }
            else if (currentItemCode == -1)
            {
                shopPlayer.UnsetSprite(selectedItem);
            }
            else
            {
                shopPlayer.UnsetSprite(Mathf.Abs(currentItemCode));
            }
        }

        // Undoes the depth raise and the swipe cancel made when the popup opened.
        shopPlayer.SetDepth(0);

        swipeDetect.PanelActive = true;
    }

    public void Button_Gender()
    {
        AudioController.Instance.PlaySound(SoundClip.Equip);
        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        // After the gender switch the item info, the centered category and the counters are
        // refreshed.
        SwitchGender();
        SetAllInfo();
		CenterCategory(activeButton);
        UpdateCategoryCounters();
    }

    public void Button_Color()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        // The character preview's depth is raised while the colorization panel opens; PopupResult
        // sets it back to 0.
        shopPlayer.SetDepth(1);
        PanelsController.Instance.OpenPanel(PanelsController.Instance.Colorization, true, 0);
    }
	
	public override void Button_SelectItem(GameObject go = null)
    {
		// Ignored while the base reports the panel is not enabled.
		if(!IsEnabled)
		{
			return;
		}
		
        // A gamepad press arrives without a GameObject, so the focused element is used.
        if(go == null && PanelsController.Instance.GamepadController.activeElement!=null)
        {
            go = PanelsController.Instance.GamepadController.activeElement.gameObject;
        }
        int itemCode = go.GetComponent<CustomizationItem>().itemCode;
		int itemSubCategory = go.GetComponent<CustomizationItem>().subcategory;
		
        // seeded, check if purchased
        ShoppedItemClass item = GameController.Instance.GetShoppedItems().Find(x => x.code == itemCode);

        // Equipped status: if the item is not worn it is worn; if it is worn and not from Chest,
        // Pants, Shoes or Backpack it is taken off. Example: worn hat 37 is stored as -37 and its
        // sprite is removed. Pressing a worn item from those four subcategories does nothing.
        if (item != null && item.status == (int)ShopItemState.Equipped)
        {
            AudioController.Instance.PlaySound(SoundClip.Equip);
            if (!IsEquiped(itemCode))
            {
                GameController.Instance.SetCustomizationValues((Customizable)DB.instance.GetItem(itemCode).GetItemType().customizables[0].customizableType, itemCode);
                shopPlayer.SetSprite(itemCode, GameController.Instance.GetSpriteColor(itemCode));
                shopPlayer.SetSkinColor(GameController.Instance.GetPlayerSkinColor());
            }
            else if (itemSubCategory!=(int)ItemSubCategories.Chest && itemSubCategory!=(int)ItemSubCategories.Pants && itemSubCategory!=(int)ItemSubCategories.Shoes && itemSubCategory!=(int)ItemSubCategories.Backpack)
            {
                GameController.Instance.SetCustomizationValues((Customizable)DB.instance.GetItem(itemCode).GetItemType().customizables[0].customizableType, -itemCode);
                shopPlayer.UnsetSprite(itemCode);
            }
        }
        else
        {
            // Purchasable item: an Available status becomes Bought, the item is previewed on the
            // character and the confirmation popup opens.
            if (item != null && (item.status == (int)ShopItemState.Bought || item.status == (int)ShopItemState.Available))
            {
				AudioController.Instance.PlaySound(SoundClip.Equip);
                if (item.status == (int)ShopItemState.Available)
                {
                    item.status = (int)ShopItemState.Bought;
                }

                selectedItem = itemCode;
                PanelsController.Instance.OpenPanel(PanelsController.Instance.PopUp, true,0);

                // get the info first 
                currentItemCustomizable = (Customizable)DB.instance.GetItem(selectedItem).GetItemType().customizables[0].customizableType;
                // The slot's value is read before the preview overwrites the sprite, so
                // PopupResult can restore it.
                currentItemCode = GameController.Instance.GetCustomizationValues()[GameController.Instance.SavedCustomizableToInt(currentItemCustomizable)];
                shopPlayer.SetSprite(selectedItem, DB.instance.GetItem(itemCode).GetItemType().spritecolor);
                shopPlayer.SetSkinColor(GameController.Instance.GetPlayerSkinColor());

                Panel_Popup popUpPanel = (Panel_Popup)PanelsController.Instance.PopUp;

                // PopupResult is passed in as the callback that receives the popup's answer.
                popUpPanel.Init(PopupResult, galrerel.Language.Get("T_CONFIRMATION"));

                GameController.Instance.TrackView("CUSTOMIZATION_PURCHASE_POPUP");

                shopPlayer.SetDepth(1);
                swipeDetect.CancelSwipe();
            }
            else if (item != null && item.status == (int)ShopItemState.Available)
            {
                AudioController.Instance.PlaySound(SoundClip.Equip);

                if (item.status == (int)ShopItemState.Available)
                {
                    item.status = (int)ShopItemState.Bought;
                }
            }
            else
            {
				// Locked item or no shopped record: the first press adds a TweenScale from 1 to
				// 1.2 over 0.2 seconds that plays in reverse when it finishes, and later presses
				// replay it forward.
				AudioController.Instance.PlaySound(SoundClip.ItemLocked);
				if(go.GetComponent<TweenScale>() == null)
				{
					go.AddComponent<TweenScale>();
					tweenScale = go.GetComponent<TweenScale>();
					tweenScale.from = Vector3.one;
					tweenScale.to = new Vector3(1.2f,1.2f,1f);
					tweenScale.duration = 0.2f;
					List<EventDelegate> delegates = new List<EventDelegate>();
					delegates.Add(new EventDelegate(tweenScale,"PlayReverse"));
					tweenScale.onFinished = delegates;
				}
				else
				{
					tweenScale = go.GetComponent<TweenScale>();
					tweenScale.PlayForward();
				}
            }
        }
        SetAllInfo();
    }

    bool Buy(int itemCode)
    {
        // Returns false and changes nothing when coins are below the price. Otherwise it deducts
        // the price (120 coins with a price of 80 leaves 40), records the item, reports the
        // purchase, equips it and refreshes the active category.
        int price = DB.instance.GetItem(itemCode).GetItemType().price;
        // check if can buy
        if (GameController.Instance.GetPlayerCoins() >= price)
        {
            GameController.Instance.SetPlayerCoins(
                GameController.Instance.GetPlayerCoins() - price);
            GameController.Instance.AddShoppedItem(itemCode, ShopItemState.Bought);

            PanelsController.Instance.MenuHUD.UpdateCoinLabel();

            GameController.Instance.TrackEvent("PURCHASE", "CUSTOMIZATION", DB.instance.GetItem(itemCode).name.ToUpper());
			
			Customizable customizableType = (Customizable) DB.instance.GetItem(itemCode).GetItemType().customizables[0].customizableType;
			
			// The achievement target is chosen from the item's first customizable type; types not
			// listed here send no achievement.
			if (customizableType == Customizable.Top || customizableType == Customizable.Pelvis)
			{
				AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.Cloth, null));
			}
			else
			if (customizableType == Customizable.Glasses)
			{
				AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.Mask, null));				
			}
			else
			if (customizableType == Customizable.Beard)
			{
				AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.Beard, null));				
			}
			else
			if (customizableType == Customizable.Nose || customizableType == Customizable.EarLeft)
			{
				AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.Piercing, null));				
			}
			else
			if (customizableType == Customizable.HairFront)
			{
				AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.Hair, null));				
			}
			
			// Each purchase adds its price to the Expenses entry.
			HOFController.instance.SendInfo(new HOFInfo.HOFGameInfo( HOFInfo.HOFGameInfo.Target.Expenses, new object [] { price } ));
			
            GameController.Instance.SetCustomizationValues((Customizable)DB.instance.GetItem(itemCode).GetItemType().customizables[0].customizableType, itemCode);
            shopPlayer.SetSprite(itemCode, DB.instance.GetItem(itemCode).GetItemType().spritecolor);
            shopPlayer.SetSkinColor(GameController.Instance.GetPlayerSkinColor());
			
			SetInfo(activeButton);
            return true;
        }

        return false;
    }

    public void UpdateCategoryCounters()
    {
        foreach (ShowBuyableCount category in counters)
        {
            category.SetCount(-1);
        }
    }

    public void Button_Randomize()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        Randomize();
    }

    public void Button_Left()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        // Steps to the category on the left by the centered object's name and wraps from Hats to
        // Pants; a name that is not listed does nothing, so the category object names must match
        // these strings.
        switch (ItemScrollviewCenterer.centeredObject.name)
        {
            case "Hair":
                Button_Hats();
                break;
            case "Faces":
                Button_Hair();
                break;
            case "Cloths":
                Button_Faces();
                break;
            case "Pants":
                Button_Cloths();
                break;
            case "Hats":
                Button_Pants();
                break;
        }
    }

    public void Button_Right()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        // Mirror of Button_Left, wrapping from Pants to Hats.
        switch (ItemScrollviewCenterer.centeredObject.transform.name)
        {
            case "Hats":
                Button_Hair();
                break;
            case "Hair":
                Button_Faces();
                break;
            case "Faces":
                Button_Cloths();
                break;
            case "Cloths":
                Button_Pants();
                break;
            case "Pants":
                Button_Hats();
                break;
        }
    }
	
	void CenterCategory(Button btn)
	{
		// Centers a category and points the shared scrollbar at it without changing the button
		// highlight.
		currentCategory = btn;
		switch (btn)
		{
		case Button.Cloths:
			ItemScrollviewCenterer.CenterOn(CategoryCloths);
			SetScrollbar(CategoryCloths);
		break;
		case Button.Faces:
			ItemScrollviewCenterer.CenterOn(CategoryFaces);
			SetScrollbar(CategoryFaces);
		break;
		case Button.Hair:
			ItemScrollviewCenterer.CenterOn(CategoryHair);
			SetScrollbar(CategoryHair);
		break;
		case Button.Hats:
			ItemScrollviewCenterer.CenterOn(CategoryHats);
			SetScrollbar(CategoryHats);
		break;
		case Button.Pants:
			ItemScrollviewCenterer.CenterOn(CategoryPants);
			SetScrollbar(CategoryPants);
		break;
		}
	}
	
	void SetScrollbar(Transform t)
	{
		// The one scrollbar is detached from all five views, then attached to the chosen view
		// only.
		CategoryCloths.GetComponent<UIDragScrollView>().scrollView.verticalScrollBar=null;
		CategoryFaces.GetComponent<UIDragScrollView>().scrollView.verticalScrollBar=null;
		CategoryHair.GetComponent<UIDragScrollView>().scrollView.verticalScrollBar=null;
		CategoryHats.GetComponent<UIDragScrollView>().scrollView.verticalScrollBar=null;
		CategoryPants.GetComponent<UIDragScrollView>().scrollView.verticalScrollBar=null;
			
		UIScrollView view = t.GetComponent<UIDragScrollView>().scrollView;
		
		view.verticalScrollBar = Scrollbar;
		
		// Clearing onChange first stops the bar from also driving the view it was attached to
		// before.
		Scrollbar.onChange.Clear();
		Scrollbar.onChange.Add(new EventDelegate(view,"OnScrollBar"));
		view.UpdateScrollbars();
		// The newly shown view scrolls back to its start.
		view.ResetPosition();
		
	}
	
	void SetButton()
	{
	}
	
	void UnSetButton()
	{
	}
	
	
	public void Button_Cloths()
	{
		// Each category handler follows the same steps: record the category, refresh info, re-sort
		// the grid, center the strip, highlight the button and take over the scrollbar.
		currentCategory = Button.Cloths;
		int buyableItems = GetAmountOfBuyableItemsInCategory(currentCategory);
		SetInfo(activeButton);
		Sort(CategoryCloths);
		AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
		ItemScrollviewCenterer.CenterOn(CategoryCloths);
		
		SwitchButtonHighlight(Button.Cloths);
		SetScrollbar(CategoryCloths);
	}

	public void Button_Faces()
	{
		currentCategory = Button.Faces;
		int buyableItems = GetAmountOfBuyableItemsInCategory(currentCategory);
		SetInfo(activeButton);
		Sort(CategoryFaces);
		AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
		ItemScrollviewCenterer.CenterOn(CategoryFaces);
		SwitchButtonHighlight(Button.Faces);
		SetScrollbar(CategoryFaces);
	}
	
	public void Button_Hair()
	{
		currentCategory = Button.Hair;
		int buyableItems = GetAmountOfBuyableItemsInCategory(currentCategory);
		SetInfo(activeButton);
		Sort(CategoryHair);
		AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
		ItemScrollviewCenterer.CenterOn(CategoryHair);
		SwitchButtonHighlight(Button.Hair);
		SetScrollbar(CategoryHair);
	}
	
	public void Button_Hats()
	{
		
		currentCategory = Button.Hats;
		int buyableItems = GetAmountOfBuyableItemsInCategory(currentCategory);
		SetInfo(activeButton);
		Sort(CategoryHats);
		AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
		ItemScrollviewCenterer.CenterOn(CategoryHats);
		SwitchButtonHighlight(Button.Hats);
		SetScrollbar(CategoryHats);
	}
	
	public void Button_Pants()
	{
		currentCategory = Button.Pants;
		int buyableItems = GetAmountOfBuyableItemsInCategory(currentCategory);
		SetInfo(activeButton);
		Sort(CategoryPants);
		AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
		ItemScrollviewCenterer.CenterOn(CategoryPants);
		SwitchButtonHighlight(Button.Pants);
		SetScrollbar(CategoryPants);
	}

    
	// NGUI diff
	void SwitchButtonHighlight(Button newBtn)
    {
        // Gives the old button back its normal sprite and input, then disables the new one and
        // draws it with its pressed sprite so it looks held down.
        int oldButton=-1;
        //get the category before

	    if(oldBtnSprite!=string.Empty)
		{
			buttons[activeButton].GetComponent<UIButton>().normalSprite = oldBtnSprite;
			oldButton = (int)activeButton;
		}
		buttons[activeButton].GetComponent<UIButton>().enabled = true;
		activeButton = newBtn;
        
        ShowBuyableCount newCounter = buttons[activeButton].Find("ShoppingCounter").GetComponent<ShowBuyableCount>();
        // The counter on the button being left takes up the tween phase of the new button's
        // counter, or of any counter that is tweening, so the counters pulse in step; the active
        // button's counter stops tweening.
        if(oldButton !=-1)
        {
            ShowBuyableCount oldCounter = buttons[(Button)oldButton].Find("ShoppingCounter").GetComponent<ShowBuyableCount>();
			
			if(newCounter.IsTweening())
			{
				oldCounter.SetTweenFactor(newCounter.GetTweenFactor());
			}
			else
			{
                foreach(ShowBuyableCount counter in counters)
                {
                    if (counter.IsTweening())
                    {
                        oldCounter.SetTweenFactor(counter.GetTweenFactor());
                        break;
                    }
                }
			}
			oldCounter.AllowTween(true);
            newCounter.AllowTween(false);
        }

		// Saved before the sprite below is changed, so the next switch can put it back.
		oldBtnSprite = buttons[activeButton].GetComponent<UIButton>().normalSprite;
		buttons[activeButton].GetComponent<UIButton>().enabled=false;
		buttons[activeButton].GetComponent<UISprite>().spriteName = buttons[activeButton].GetComponent<UIButton>().pressedSprite;
		
    }

    public override void Back()
    {
        Button_Back();
    }
    public override void Button_Back()
    {
        // Resets the character's animator, then goes back to Backstage with a fade when that panel
        // sits just below this one in the stack, or fades this panel closed otherwise. With fewer
        // than two panels in the stack only the animator reset happens.
        shopPlayer.transform.Find("Player_Rig").GetComponent<Animator>().SetTrigger("Reset");

        if (PanelsController.Instance.PanelStack.Count - 2 >= 0)
        {
            if (PanelsController.Instance.PanelStack[PanelsController.Instance.PanelStack.Count - 2] == PanelsController.Instance.Backstage)
            {
                PanelsController.Instance.FadeToBackstage(this, Color.black, Panel_Backstage.TransitionTarget.Customization, 0);
            }
            else
            {
                PanelsController.Instance.FadeClosePanel(this, Color.black, 0);
            }
        }
    }
    
    public void Button_InApp()
    {
        PanelsController.Instance.FadeToPanel(this, PanelsController.Instance.InApp, Color.black, true, 0);
    }

    public BetterList<Transform> GetChildList()
    {
        // Returns the cached grid children for currentCategory; a list is not filled until
        // AdjustCategorySizes or ResetGrid has run.
        switch (currentCategory)
        {
            case Button.Cloths:
                return childListCloths;
            case Button.Faces:
                return childListFaces;
            case Button.Hair:
                return childListHair;
            case Button.Hats:
                return childListHats;
            case Button.Pants:
                return childListPants;
        }
        return childListCloths;
    }
}
