/*
 * Runs the in-app shop panel. On open it hides or pauses what the current scene shows, asks the
 * plugin manager for the store items, and fills each matching row with a price label, a click
 * handler and a hidden spinner kept under the product id. Each buy button is renamed to its
 * product id, so Button_SelectItem uses the clicked object's name both as purchase id and spinner
 * key. On close the same scene checks restore the scene's UI. OpenWithRemoveAds sets a flag that
 * SDLPanel_OnOpened consumes to start the remove-ads purchase after opening.
 */
using galrerel;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Panel_InApp : Panel {
    /// <summary>
    /// This is the row and button name of the free-coins entry. It has no dot, so the row lookup
    /// uses it unchanged.
    /// </summary>
    private const string freeCoins = "freecoins";
    private const string restoreTransaction = "restoretransaction";

    private Transform ButtonBack;
    private PluginManager pluginManager;
    /// <summary>
    /// True when the store returned no items; purchase clicks then only show a failure notice.
    /// </summary>
    private bool inAppFailed;
    private bool DoRemoveAds;

    [SerializeField]
    private GameObject removeAds;

    // Store all Spinner
    private Dictionary<string, GameObject> spinners = new Dictionary<string, GameObject>();

    private void Awake() {
        if (pluginManager == null) {
            pluginManager = GameController.Instance.PluginManager;
        }
    }

    protected override void SDLPanel_OnClose() {
        Panel_MenuHUD menuHUD = PanelsController.Instance.MenuHUD;
        menuHUD.SwitchCoinLabel();
        // Revive was closed when the shop opened during a running game, so it is reopened here
        // unless a game-over or score panel is showing. When the level score is up, its time
        // counter child is switched back on instead.
        if (GameController.Instance.sceneLoaded == GameController.Scenes.Game
                && !PanelsController.Instance.GameOver.gameObject.activeInHierarchy
                && !PanelsController.Instance.LevelScore.gameObject.activeInHierarchy
                && !PanelsController.Instance.Score.gameObject.activeInHierarchy
                && GameController.Instance.GetGameStarted()) {
            PanelsController.Instance.OpenPanel(PanelsController.Instance.Revive, true, 0f);
        }
        else if (GameController.Instance.sceneLoaded == GameController.Scenes.Game && PanelsController.Instance.LevelScore.gameObject.activeInHierarchy) {
            PanelsController.Instance.LevelScore.gameObject.transform.FindChild("Counter_Time").gameObject.SetActive(true);
        }

        // The HUD was deactivated on open; before a game starts, the menu HUD is opened instead.
        if (GameController.Instance.sceneLoaded == GameController.Scenes.Game && PanelsController.Instance.MainMenu.gameObject.activeInHierarchy && GameController.Instance.GetGameStarted()) {
            PanelsController.Instance.HudPanel.Activate();
        }
        else if (GameController.Instance.sceneLoaded == GameController.Scenes.Game && !GameController.Instance.GetGameStarted()) {
            PanelsController.Instance.OpenPanel(menuHUD, false, 0f);
        }

        // This undoes the scene-specific steps of SDLPanel_OnOpen: world-map input is unblocked,
        // and the hidden main menu is shown again. In the minigame, the coin counter and HUD
        // button come back and ContinueGame runs.
        if (GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap) {
            menuHUD.SetMenuHud(true, Language.Get(WorldMapController.Instance.GetTourTitel()), true, false, true);
            if (GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap) {
                WorldMapController.Instance.blockInput = false;
            }
        }
        else if ((GameController.Instance.sceneLoaded == GameController.Scenes.Game) && (!GameController.Instance.GetGameStarted())) {
            PanelsController.Instance.MainMenu.UnHide();
            menuHUD.SetMenuHud(true, string.Empty, true, false, false, false, false, false, true);
        }
        else if (GameController.Instance.sceneLoaded == GameController.Scenes.MiniGame) {
            menuHUD.SetMenuHud(true, string.Empty, false, false, false, false, false, false);
            PanelsController.Instance.MiniGameUI.RefreshHUDButton(true);
            if (MiniGameController.Instance.gameState != MiniGameController.GameState.GameOver) {
                PanelsController.Instance.GamepadController.activeElement = null;
            }

            MiniGameController.Instance.ContinueGame();

            PanelsController.Instance.MiniGameUI.SetCoinCounter(true);
            if (!MiniGameController.Instance.GetGameStarted()) {
                PanelsController.Instance.MiniGameUI.ShowInfo();
            }
        }
        else if (GameController.Instance.sceneLoaded == GameController.Scenes.MapMenu) {
            // A room that faded to the shop stayed on the stack, deactivated: it comes back as a
            // fade close brings the panel beneath back.
            Panel room = PanelsController.Instance.getTopPanel();
            if (room != null && !room.gameObject.activeSelf) {
                room.Activate();
                room.Enable();
            }
        }
    }

    protected override void SDLPanel_OnOpen() {
        // VIEW FRAG
        GameController.Instance.TrackView("INAPP_SHOP");

        if ((PanelsController.Instance.Offers != null) && (PanelsController.Instance.Offers.gameObject.activeInHierarchy)) {
            PanelsController.Instance.ClosePanel(PanelsController.Instance.Offers);
        }

        // The dictionary is cleared because spinners.Add below throws on a key already present,
        // which would happen on the second open.
        spinners.Clear();

        if (GameController.Instance.sceneLoaded == GameController.Scenes.Game) {
            if (GameController.Instance.GetGameStarted()) {
                PanelsController.Instance.ClosePanel(PanelsController.Instance.Revive);
                PanelsController.Instance.HudPanel.Deactivate();
                PanelsController.Instance.MenuHUD.EnableOptionsButton(true);
                PanelsController.Instance.MenuHUD.EnableBackButton(false);
            }
            else {
                PanelsController.Instance.MainMenu.Hide();
            }
        }
        else if (GameController.Instance.sceneLoaded == GameController.Scenes.MiniGame) {
            PanelsController.Instance.MenuHUD.gameObject.SetActive(true);
            PanelsController.Instance.MenuHUD.EnableBackButton(true);
            PanelsController.Instance.MiniGameUI.SetCoinCounter(false);
        }
        else if (GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap) {
            WorldMapController.Instance.blockInput = true;
        }

        if (PanelsController.Instance.HudPanel && PanelsController.Instance.HudPanel.gameObject.activeInHierarchy) {
            PanelsController.Instance.HudPanel.Deactivate();
        }

        Panel_MenuHUD menuHud = PanelsController.Instance.MenuHUD;
        menuHud.SwitchCoinLabel();

        GameController.Instance.SetState(GameController.GameState.Menu);

        transform.Find("Content/Scroll View/restoretransaction").gameObject.SetActive(false);

        if (pluginManager == null) {
            pluginManager = GameController.Instance.PluginManager;
        }

        //Get Iap Items and create spinners
        Dictionary<string, BillingManager.PurchaseItem> items = pluginManager.GetIAPItems();
        // This is taken before the fallback adds entries, so it reflects only the store result.
        inAppFailed = items.Count == 0;

        // fallback if the items are not loaded
        if (items.Count == 0) {
            // The fallback adds every known name with a null item. Those rows still get buttons,
            // with the "get it" text as their price, and clicks on them reach the inAppFailed
            // notice.
            List<string> iapNameList = pluginManager.GetIAPNameList();
            foreach (string itemKey in iapNameList) {
                if (!items.ContainsKey(itemKey)) {
                    items.Add(itemKey, null);
                }
            }
        }

        // The free-coins row always gets an entry with a null item, even when the store failed.
        if (!items.ContainsKey(freeCoins)) {
            items.Add(freeCoins, null);
        }

        if (GameController.Instance.GetAdsAway()) {
            string remove_ads = "com.hg.sdl.removeads";
            // "com.hg.sdl.removeads" becomes "removeads", the row name; the item is removed under its
            // full id. The row is hidden so that a player who already has no ads cannot buy it
            // again.
            int index = remove_ads.LastIndexOf('.') + 1;
            remove_ads = remove_ads.Substring(index, remove_ads.Length - index);
            Transform ro = transform.Find("Content/Scroll View/" + remove_ads);
            ro.gameObject.SetActive(false);
            items.Remove("com.hg.sdl.removeads");
        }

        // Fill itembuttons
        foreach (KeyValuePair<string, BillingManager.PurchaseItem> kvp in items) {
            // The row name is the part after the last dot, so "a.b.c" gives "c". A key without a
            // dot gives LastIndexOf -1 and index 0, so the whole key is used.
            int index = kvp.Key.LastIndexOf('.') + 1;
            String shadow_id = kvp.Key.Substring(index, kvp.Key.Length - index);

            Transform currItem = transform.Find("Content/Scroll View/" + shadow_id);
            // Keys with no matching row are skipped and get no spinner.
            if (currItem != null) {
                // On the first open the button is still called "Buy_BG" and is renamed to the key.
                // Later opens no longer find "Buy_BG" and look the button up by the key instead,
                // and this rename is what makes go.name a product id in Button_SelectItem.
                Transform currButton = currItem.Find("Buy_BG");
                if (currButton == null) {
                    currButton = currItem.Find(kvp.Key);
                }
                else {
                    currButton.name = kvp.Key;
                }
                // The price falls back to the localized "get it" text when the item is null or its
                // price is empty.
                string itemPrice = kvp.Value != null ? kvp.Value.getItemPrice() : Language.Get("T_INAPP_GETIT");

                if (string.IsNullOrEmpty(itemPrice)) {
                    itemPrice = Language.Get("T_INAPP_GETIT");
                }

                currButton.Find("Label_Price").GetComponent<UILabel>().text = itemPrice;
                Transform spinner = currButton.Find("Spinner");
                spinner.gameObject.SetActive(false);
                spinners.Add(kvp.Key, spinner.gameObject);
                UIEventListener.Get(currButton.gameObject).onClick = Button_SelectItem;
            }
        }

        // The minigame is paused only in its Game state, and its info and HUD button are hidden.
        // SDLPanel_OnClose shows them again.
        if (GameController.Instance.sceneLoaded == GameController.Scenes.MiniGame) {
            if (MiniGameController.Instance.gameState == MiniGameController.GameState.Game) {
                MiniGameController.Instance.PauseGame();
            }
            PanelsController.Instance.MiniGameUI.DisableInfo();
            PanelsController.Instance.MiniGameUI.RefreshHUDButton(false);
        }

        base.SDLPanel_OnOpen();
    }

    protected override void SDLPanel_OnOpened() {
        // The flag is cleared before the request, so a later open does not repeat the purchase.
        if (DoRemoveAds) {
            DoRemoveAds = false;
            RequestRemoveAdsPurchase();
        }

        base.SDLPanel_OnOpened();
    }

    public override void Back() {
        Button_Back();
    }

    // Hide Spinner (waiting animation)
    public void RemoveSpinner(string id) {
        GameObject go;
        // Ids with no stored spinner are ignored.
        if (spinners.TryGetValue(id, out go)) {
            go.SetActive(false);
        }
    }

    //open transaction process with item id
    public void Button_SelectItem(GameObject go) {

        // use the gamepad's active element if no object was clicked
        if(go == null && PanelsController.Instance.GamepadController.activeElement != null  && PanelsController.Instance.InApp.gameObject.activeInHierarchy) {
            go = PanelsController.Instance.GamepadController.activeElement.gameObject;
        }

        // Free coins and restore are checked before inAppFailed, so they still send their requests
        // when the store returned nothing.
        if (go.name == freeCoins) {
            miberen.AbstractManager<VirtualCurrencyManager, miberen.VirtualCurrencyConnector, VirtualCurrencyManager.Delegate>.Instance.RequestOffers("DefaultVirtualCurrency");
        }
        else if (go.name == restoreTransaction) {
            miberen.AbstractManager<BillingManager, miberen.BillingConnector, BillingManager.Delegate>.Instance.RequestRestoreTransactions("MyBillingModule");
        }
        else {
            if (inAppFailed) {
                GameNotification.instance.Show(Language.Get("T_IAP_FAILED"));
            }
            else {
                // This needs the button renamed in SDLPanel_OnOpen; any other name throws
                // KeyNotFoundException. The spinner stays on until RemoveSpinner is called with
                // the same id.
                spinners[go.name].SetActive(true);
                miberen.AbstractManager<BillingManager, miberen.BillingConnector, BillingManager.Delegate>.Instance.RequestPurchase(go.name, "MyBillingModule");
            }
        }
    }

    public void SelectBackButton() {
        PanelsController.Instance.GamepadController.SelectElement(PanelsController.Instance.MenuHUD.GetBackButton());
    }

    public void Button_Back() {
        // This pops the view pushed by TrackView in SDLPanel_OnOpen.
        GameController.Instance.PopTrackedView();
        if (AudioController.Instance) {
            AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        }
        PanelsController.Instance.ClosePanel(this);
    }

    public void Button_Play() {
        // Clears every panel and switches to the Game state. It then shows the HUD unless the
        // level score is on screen, restores normal time with timeScale 1 and disables this panel.
        PanelsController.Instance.ClearPanels();
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        GameController.Instance.SetState(GameController.GameState.Game);
        if (!PanelsController.Instance.LevelScore.gameObject.activeInHierarchy) {
            PanelsController.Instance.HudPanel.Activate();
        }
        Time.timeScale = 1;
        Disable();
    }

    public void Button_BuyItem_Cheat_Money() {
    }

    public void Button_BuyItem_Cheat_ResetScore() {
    }

    public void OpenWithRemoveAds(bool open) {
        // Passing false only clears a pending request and opens nothing.
        DoRemoveAds = open;
        if (open) {
            PanelsController.Instance.OpenPanel(PanelsController.Instance.InApp, true, 0f);
        }
    }

    public void RequestRemoveAdsPurchase() {
        // This uses the full product id, the same key SDLPanel_OnOpen drops from the list when ads
        // are already removed.
        miberen.AbstractManager<BillingManager, miberen.BillingConnector, BillingManager.Delegate>.Instance.RequestPurchase("com.hg.sdl.removeads", "MyBillingModule");
    }
}
