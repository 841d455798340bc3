/*
 * Runs the shop-offer panel that appears when coins or hearts run short. shownItems picks which
 * row group and title are visible. On open, it matches each purchase item to a row by the key text
 * after its last dot, fills in the price and wires the buy button to Button_SelectItem.
 * Button_SelectItem either requests free-currency offers or starts a purchase and shows that
 * item's spinner, which RemoveSpinner later hides using the same key. On close, it restores the
 * HUD, the Revive panel or the world-map header, depending on the loaded scene and game state.
 */
using UnityEngine;
using System.Collections.Generic;
using galrerel;

public class Panel_Offers : Panel
{

	public enum Items
	{
		Hearts,
		Coins
	}

	[SerializeField]	private UILabel		titel;
	[SerializeField]	private GameObject	coins;
	[SerializeField]	private GameObject	hearts;

	public	 Items						shownItems;
	/// <summary>
	/// Keyed by the full item key, which is also the buy button's name after SDLPanel_OnOpen
	/// renames it.
	/// </summary>
	public Dictionary<string, GameObject>	spinners	= new Dictionary<string, GameObject>();

	private PluginManager pluginManager;

	/// <summary>
	/// The title label is found before RefreshItems runs, because RefreshItems writes the title
	/// text.
	/// </summary>
	public void Awake()
	{
		if (pluginManager == null)
		{
			pluginManager = GameController.Instance.PluginManager;
		}
		titel = transform.Find("Background/Titel").GetComponent<UILabel>();

		transform.Find("Background/Button_Offers/Label").GetComponent<UILabel>().text = galrerel.Language.Get("T_MORE_OFFERS");

		RefreshItems();
	}

	protected override void SDLPanel_OnOpen()
	{
		GameController.Instance.TrackView("INAPP_SHOP_OFFER");
		// Cleared first so that the Add calls below do not throw on keys left over from the
		// previous open.
		spinners.Clear();
		// In a started game, the Revive panel and the in-game HUD give way to the shop.
		if (GameController.Instance.sceneLoaded == GameController.Scenes.Game && GameController.Instance.GetGameStarted())
		{
			PanelsController.Instance.ClosePanel(PanelsController.Instance.Revive);
			PanelsController.Instance.HudPanel.Deactivate();
            PanelsController.Instance.MenuHUD.EnableOptionsButton(true);
            PanelsController.Instance.MenuHUD.EnableBackButton(false);
		}
        else if (PanelsController.Instance.HudPanel && PanelsController.Instance.HudPanel.gameObject.activeInHierarchy)
        {
            PanelsController.Instance.HudPanel.Deactivate();
        }

		GameController.Instance.SetState(GameController.GameState.Menu);
		RefreshItems();
		
		if (pluginManager == null)
		{
			pluginManager = GameController.Instance.PluginManager;
		}
		Dictionary<string, BillingManager.PurchaseItem> items = pluginManager.GetIAPItems();

		// When the plugin returns no items, every name from GetIAPNameList is added with a null
		// item, so those rows show the localized fallback price.
		if (items.Count == 0)
		{
			List<string> iapNameList = pluginManager.GetIAPNameList();
			
			foreach (string name in iapNameList)
			{
				if (!items.ContainsKey(name))
				{
					items.Add(name, null);
				}
			}
		}

		// freecoins always gets an entry, with a null item, so its row is filled in as well.
		if (!items.ContainsKey("freecoins"))
		{
			items.Add("freecoins", null);
		}

		int i = 1;
		foreach (KeyValuePair<string, BillingManager.PurchaseItem> entry in items)
		{

			// For example, "com.a.hearts1" has its last dot at index 5, so index is 6 and the row
			// name is "hearts1". A key with no dot gives -1 + 1 = 0, so the whole key is used.
			int index = entry.Key.LastIndexOf('.')+1;
			
			string unprefixedKey = entry.Key.Substring(index, entry.Key.Length - index);
            
			Transform row = null;
			if (shownItems == Items.Coins) {
				row = coins.transform.Find(unprefixedKey);
			}
			else if (shownItems == Items.Hearts) {
				row = hearts.transform.Find(unprefixedKey);
			}

			
			// Keys with no matching row in the visible group are skipped.
			if (row != null)
			{
				// On the first open the button is still called "Buy_BG" and gets renamed to the
				// full key. Later opens find it by that key, and Button_SelectItem reads this
				// name.
				Transform buyButton = row.Find("Buy_BG");

				if (buyButton == null)
				{
					buyButton = row.Find(entry.Key);
				}
				else
				{
					buyButton.name = entry.Key;
				}
				buyButton.parent.name = unprefixedKey;

				// A null item or an empty price both fall back to the localized "get it" text.
				string price = entry.Value != null ? entry.Value.getItemPrice() : galrerel.Language.Get("T_INAPP_GETIT");
				if (string.IsNullOrEmpty(price))
				{
					price = galrerel.Language.Get("T_INAPP_GETIT");
				}
				buyButton.Find("Label_Price").GetComponent<UILabel>().text = price;
				
				Transform spinner = buyButton.Find("Spinner");
				spinner.gameObject.SetActive(false);
				spinners.Add(entry.Key, spinner.gameObject);
				
				UIEventListener.Get(buyButton.gameObject).onClick = Button_SelectItem;
				i++;
			}
		}
        // GetFirstItem's paths only resolve after the renaming above.
        DefaultSelectedButton = GetFirstItem();

        base.SDLPanel_OnOpen();
    }
    protected override void SDLPanel_OnOpened()
    {
        base.SDLPanel_OnOpened();
    }

	protected override void SDLPanel_OnClose ()
	{
		Panel_MenuHUD hudPanel = PanelsController.Instance.MenuHUD;
		GameController.Instance.PopTrackedView();

		// Revive is reopened only in a started game when none of the GameOver, LevelScore or Score
		// panels is showing.
		if (GameController.Instance.sceneLoaded == GameController.Scenes.Game &&
		    !PanelsController.Instance.GameOver.gameObject.activeInHierarchy &&
		    !PanelsController.Instance.LevelScore.gameObject.activeInHierarchy &&
		    !PanelsController.Instance.Score.gameObject.activeInHierarchy 
		    && GameController.Instance.GetGameStarted())
		{
            PanelsController.Instance.OpenPanel(PanelsController.Instance.Revive, true, 0);
		}
        // With the main menu active in a started game, the in-game HUD is reactivated. Before the
        // game has started, the menu HUD panel is reopened instead.
        if (GameController.Instance.sceneLoaded == GameController.Scenes.Game &&
            PanelsController.Instance.MainMenu.gameObject.activeInHierarchy 
            && GameController.Instance.GetGameStarted())
        {
            PanelsController.Instance.HudPanel.Activate();
        }
        else if (GameController.Instance.sceneLoaded == GameController.Scenes.Game && !GameController.Instance.GetGameStarted())
        {
			PanelsController.Instance.OpenPanel(hudPanel, false, 0);
        }
        
		
		if (GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap)
		{
			hudPanel.SetMenuHud(true, Language.Get(WorldMapController.Instance.GetTourTitel()), true, false, true, false, false, false, false);
		}
        else if (GameController.Instance.sceneLoaded == GameController.Scenes.Game && !GameController.Instance.GetGameStarted())
        {
            hudPanel.SetMenuHud(true, string.Empty , true, false, false, false, false, false, true);
        }

        base.SDLPanel_OnClose();
	}

	public override void SetMenuHud()
	{
		PanelsController.Instance.MenuHUD.SetMenuHud(true, galrerel.Language.Get("T_INAPP"), true, false, false, false, false, false, false);
	}

    public void SelectFirstItem()
    {
        PanelsController.Instance.GamepadController.SelectElement(GetFirstItem());
    }

    /// <summary>
    /// Returns null if shownItems matches neither group. The paths include button names that
    /// SDLPanel_OnOpen sets.
    /// </summary>
    public GPSelectableElement GetFirstItem()
    {
        if (shownItems == Items.Coins)
        {
            return coins.transform.FindChild("freecoins/freecoins").GetComponent<GPSelectableElement>();
        }
        else
            if (shownItems == Items.Hearts)
            {
                return hearts.transform.FindChild("hearts1/com.hg.sdl.hearts1").GetComponent<GPSelectableElement>();
            }
        return null;
    }
	public void SetShownItems(Items itemsToShow)
	{
		shownItems = itemsToShow;
		RefreshItems();
	}

	private void RefreshItems()
	{
		coins	.SetActive(shownItems == Items.Coins);
		hearts	.SetActive(shownItems == Items.Hearts);

		if (shownItems == Items.Coins)
		{
			titel.text = galrerel.Language.Get("T_NOT_ENOUGH_COINS");
		}
		else if (shownItems == Items.Hearts)
		{
			titel.text = galrerel.Language.Get("T_NOT_ENOUGH_HEARTS");
		}
	}

	/// <summary>
	/// The id must be a key registered on the most recent open; otherwise the dictionary lookup
	/// throws.
	/// </summary>
	public void RemoveSpinner(string id)
	{
		spinners[id].SetActive(false);
	}

	public void Button_SelectItem(GameObject go)
	{
		// A null argument comes from a gamepad press. In that case the active gamepad element is
		// used, but only while this shop is showing.
		if (go == null && PanelsController.Instance.GamepadController.activeElement != null && PanelsController.Instance.Offers.gameObject.activeInHierarchy)
		{
			go = PanelsController.Instance.GamepadController.activeElement.gameObject;
		}
		// freecoins requests offers and shows no spinner. Any other name starts a purchase and
		// shows the spinner stored under that same name.
		if (go.name == "freecoins")
		{	
			miberen.AbstractManager<VirtualCurrencyManager, miberen.VirtualCurrencyConnector, VirtualCurrencyManager.Delegate>.Instance.RequestOffers("DefaultVirtualCurrency");
		}
		else
		{
			miberen.AbstractManager<BillingManager, miberen.BillingConnector, BillingManager.Delegate>.Instance.RequestPurchase(go.name, "MyBillingModule");
			spinners[go.name].SetActive(true);
		}

	}

	public override void Back()
	{
		Button_Close();
	}

	public void Button_Close()
	{
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
		PanelsController.Instance.ClosePanel(this);
	}

	/// <summary>
	/// Closes this panel first, then opens the full in-app shop panel.
	/// </summary>
	public void Button_MoreOffers()
	{
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
		PanelsController.Instance.ClosePanel(this);
		PanelsController.Instance.OpenPanel(PanelsController.Instance.InApp, true, 0);
	}
}
