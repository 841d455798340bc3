/*
 * Drives the backstage's customization, colour and upgrade rooms through clicks and checks what
 * the save and the shown figures hold afterwards. Most tests open a fresh save through
 * Backstage.OpenRoom. It sets the coins, marks the given item codes as new in the shop, walks
 * through a door and runs for a second. Helpers find shop items by code and read their price
 * label. Assertions compare that label's text ("Equipped", "Take off", a price) and the sprite
 * each figure wears. A purchase is a click on the item followed by the pop-up's yes button.
 */
using InControl;
using UnityEngine;
using Xunit;

/// <summary>Character creation, the customization shop, colours, upgrades and the backstage player.</summary>
public class CustomizationTests
{
	/// <summary>
	/// Item code of the cap hat, priced at 100; OpenShop passes it to OpenRoom so it starts
	/// unlocked and new.
	/// </summary>
	const int Cap = 3001;

	/// <summary>
	/// The panel on top of the controller's stack; tests compare it with Assert.Same to see which
	/// panel is showing.
	/// </summary>
	static Panel Top { get { return PanelsController.Instance.getTopPanel(); } }

	/// <summary>
	/// Searches inactive children too, so items of a hidden category are still found; returns null
	/// when no item has the code.
	/// </summary>
	static GameObject Item(Panel_Customization shop, int code)
	{
		foreach (CustomizationItem item in shop.GetComponentsInChildren<CustomizationItem>(true))
			if (item.itemCode == code) return item.gameObject;
		return null;
	}

	/// <summary>
	/// The label under the item's child named Price, which shows either a price or a state such as
	/// Equipped, Take off or Equip.
	/// </summary>
	static string Label(GameObject item)
	{
		return item.transform.Find("Price").GetComponent<UILabel>().text;
	}

	/// <summary>Opens the shop with the cap unlocked and the coins.</summary>
	static Panel_Customization OpenShop(int coins)
	{
		return Backstage.OpenRoom("Door_Customization", coins, Cap).Customization;
	}

	/// <summary>
	/// Clicking the cap opens a pop-up, and its Button_Yes confirms the purchase.
	/// </summary>
	static void BuyCap(Panel_Customization shop)
	{
		UICamera.Click(Item(shop, Cap));
		Backstage.Click(PanelsController.Instance.PopUp, "Button_Yes");
	}

	[Fact]
	public void CharacterCreationSwitchesGenderRandomizesAndConfirmMakesTheNextStartGoToTheGame()
	{
		string data = GameWorld.NewDataFolder();
		GameWorld.Start(data);
		Panel_CharacterCustomization creation = PanelsController.Instance.CharacterCustomization;
		Assert.Same(creation, Top);
		// A new save starts on character creation; Button_Gender switches to female, whose shop
		// figure wears long hair.
		Backstage.Click(creation, "Button_Gender");
		Assert.Equal(PlayerGender.Female, GameController.Instance.GetPlayerGender());
		Assert.Equal("spr_Shop_f_HairLong010001", Backstage.Worn(creation.shopPlayer, Customizable.HairFront));

		// Seeding Unity's random makes Button_Random repeatable, yet the check allows either draw:
		// the long-hair sprite only when hair 3010 is drawn, otherwise no sprite.
		Random.InitState(3);
		Backstage.Click(creation, "Button_Random");
		int hair = GameController.Instance.GetCustomizationValues()[(int)Customizable.HairFront];
		Assert.Equal(hair == 3010 ? "spr_Shop_f_HairLong010001" : null, Backstage.Worn(creation.shopPlayer, Customizable.HairFront));

		// After Confirm, the customization shop lists hair 3010 but hides 3008.
		Backstage.Click(creation, "Button_Confirm");
		World.Run(1f);
		Backstage.Click(PanelsController.Instance.Backstage, "Door_Customization");
		World.Run(1f);
		Assert.True(Item(PanelsController.Instance.Customization, 3010).activeInHierarchy);
		Assert.False(Item(PanelsController.Instance.Customization, 3008).activeInHierarchy);
		// Restarting on the same folder goes straight to the game scene because the confirmed
		// creation was saved, and the gender is kept.
		GameWorld.Start(data);
		Assert.Equal((int)GameController.Scenes.Game, Application.loadedLevel);
		Assert.Equal(PlayerGender.Female, GameController.Instance.GetPlayerGender());
	}

	[Fact]
	public void TheShopSwitchesCategoriesSellsANewItemForCoinsAndTheBackstagePlayerWearsIt()
	{
		Panel_Customization shop = OpenShop(150);
		PanelsController panels = PanelsController.Instance;
		UICenterOnChild centerer = shop.transform.Find("Background/Categories/ItemScrollview").GetComponent<UICenterOnChild>();
		Assert.Equal("Hats", centerer.centeredObject.name);
		// A drag from x 900 to 400, released a frame later, swipes the category scroller one step,
		// from Hats to Hair.
		Input.BeginTouch(0, new Vector2(900, 300));
		World.Step();
		Input.MoveTouch(0, new Vector2(400, 300));
		Input.EndTouch(0);
		World.Step();
		Assert.Equal("Hair", centerer.centeredObject.name);
		// Moving the scrollbar to its end scrolls the centered category's item list upward.
		shop.transform.Find("Scrollbar").GetComponent<UIScrollBar>().value = 1f;
		Assert.True(centerer.transform.Find("Hair/Item Scroll View").localPosition.y > 0f);
		Backstage.Click(shop, "Button_Pants");
		Assert.Equal("Pants", centerer.centeredObject.name);
		// Under Pants, item 3023 is hidden and 3022 is already worn.
		Assert.False(Item(shop, 3023).activeInHierarchy);
		Assert.Equal("Equipped", Label(Item(shop, 3022)));

		Backstage.Click(shop, "Button_Hats");
		GameObject cap = Item(shop, Cap);
		// The unlocked cap shows its price of 100 and its new badge, and the Hats button counts
		// one new item.
		Assert.Equal("100", Label(cap));
		Assert.True(cap.transform.Find("NewUnlocked").gameObject.activeSelf);
		Assert.Equal("1", shop.transform.Find("Button_Hats/ShoppingCounter").GetComponentInChildren<UILabel>(true).text);
		// Buying with 150 coins leaves 50, both in the save and on the menu bar's counter, and the
		// cap is worn at once.
		BuyCap(shop);
		Assert.Equal(50, GameController.Instance.GetPlayerCoins());
		Assert.Equal("50", panels.MenuHUD.coinCounterLabel.text);
		Assert.Equal(Cap, GameController.Instance.GetCustomizationValues()[(int)Customizable.HatFront]);
		Assert.Equal("Take off", Label(cap));
		Assert.Equal("spr_Shop_HatCap010001", Backstage.Worn(shop.shopPlayer, Customizable.HatFront));

		// Later clicks on a bought item switch its label between Equip and Take off.
		UICamera.Click(cap);
		Assert.Equal("Equip", Label(cap));
		UICamera.Click(cap);
		Assert.Equal("Take off", Label(cap));
		// Back in the backstage, its player wears the non-shop sprite of the same cap.
		Backstage.Click(shop, "Button_Back");
		World.Run(1f);
		Assert.Same(panels.Backstage, Top);
		Assert.Equal("spr_HatCap010001", Backstage.Worn(panels.Backstage.transform.Find("BackstagePlayer"), Customizable.HatFront));
	}

	[Fact]
	public void APurchaseWithTooFewCoinsTakesNothingAndOpensTheOffers()
	{
		// 99 coins is one short of the cap's price of 100.
		Panel_Customization shop = OpenShop(99);
		BuyCap(shop);
		Assert.Same(PanelsController.Instance.Offers, Top);
		Assert.Equal(99, GameController.Instance.GetPlayerCoins());
		Assert.NotEqual((int)ShopItemState.Equipped, GameController.Instance.GetShoppedItems().Find(x => x.code == Cap).status);
		Assert.Null(Backstage.Worn(shop.shopPlayer, Customizable.HatFront));
	}

	[Fact]
	public void AnItemBoughtOnceIsNotChargedAgain()
	{
		// After the 100-coin purchase from 250, two more clicks take the cap off and put it on
		// again with no pop-up and no charge, leaving 150.
		Panel_Customization shop = OpenShop(250);
		BuyCap(shop);
		UICamera.Click(Item(shop, Cap));
		UICamera.Click(Item(shop, Cap));
		Assert.False(PanelsController.Instance.PopUp.gameObject.activeSelf);
		Assert.Equal(150, GameController.Instance.GetPlayerCoins());
	}

	[Fact]
	public void AColourPickedForTheSelectedPartIsSavedAndWorn()
	{
		// No coins and no unlocked items are needed, since colouring is free.
		PanelsController panels = Backstage.OpenRoom("Door_Customization", 0);
		Panel_Customization shop = panels.Customization;
		Backstage.Click(shop, "Button_Color");
		Panel_Colorization colours = panels.Colorization;
		Assert.Same(colours, Top);
		// The part is picked before the colour, and the colour is stored against item code 3019;
		// the shop figure's top takes that tint at once.
		Backstage.Click(colours, "Parts/Top");
		Backstage.Click(colours, "Palette/Red");
		Assert.Equal((int)SpriteColor.Red, GameController.Instance.GetSpriteColor(3019));
		Assert.Equal(PlayerCustomization.GetSpriteColor(SpriteColor.Red), Backstage.Part(shop.shopPlayer, Customizable.Top).GetSpriteColor());
		Backstage.Click(colours, "Button_Close");
		Assert.Same(shop, Top);
		Backstage.Click(shop, "Button_Back");
		World.Run(1f);
		Assert.Equal(PlayerCustomization.GetSpriteColor(SpriteColor.Red), Backstage.Part(panels.Backstage.transform.Find("BackstagePlayer"), Customizable.Top).GetSpriteColor());
	}

	[Fact]
	public void UpgradesBuyLevelsForCoinsUnfoldOneAtATimeAndThePadWalksTheRows()
	{
		// 2500 coins buy one 2000-coin jump level and leave 500. That is too little for the next
		// level, so the second buy opens Offers and charges nothing.
		PanelsController panels = Backstage.OpenRoom("Door_Upgrade", 2500);
		Transform table = panels.Upgrade.transform.Find("Background/BG/Scroll View/Table");
		Transform jump = table.Find("Jump");
		Assert.Equal("0/2", jump.Find("Level").GetComponent<UILabel>().text);
		Assert.Equal("2000", jump.Find("Price").GetComponent<UILabel>().text);
		// Magnet is still locked, as its price label shows.
		Assert.Equal("Locked", table.Find("Magnet/Price").GetComponent<UILabel>().text);
		Backstage.Click(jump, "Button_Buy");
		Assert.Equal(500, GameController.Instance.GetPlayerCoins());
		Assert.Equal(1, GameController.Instance.GetPowerupUpgradeLevel(GameController.Upgradeable.Jump));
		Assert.Equal(2f, GameController.Instance.GetUpgradeValue(GameController.Upgradeable.Jump));
		Assert.Equal("1/2", jump.Find("Level").GetComponent<UILabel>().text);
		Backstage.Click(jump, "Button_Buy");
		Assert.Same(panels.Offers, Top);
		Assert.Equal(500, GameController.Instance.GetPlayerCoins());
		Backstage.Click(panels.Offers, "Button_Close");

		// Clicking a row unfolds its description, and clicking another folds the first, so only
		// one stays open.
		UICamera.Click(jump.gameObject);
		UICamera.Click(table.Find("Revive").gameObject);
		Assert.False(jump.Find("Description").gameObject.activeSelf);
		Assert.True(table.Find("Revive/Description").gameObject.activeSelf);

		// With a pad connected, right and then down on the d-pad move the selection to the Boat
		// row.
		GameWorld.ConnectPad("Xbox 360 Controller");
		GameWorld.Pad(InputControlType.DPadRight);
		GameWorld.Pad(InputControlType.DPadDown);
		Assert.Same(table.Find("Boat").gameObject, panels.GamepadController.activeElement.gameObject);
	}

	[Fact]
	public void UpgradesStopAtTheirHighestLevelAndLockedOnesAreNotSold()
	{
		// From 10000 coins, three Revive buys stop at level 2 for 6000 in all, and the locked
		// Magnet sells nothing. The maxed row's price label is empty.
		PanelsController panels = Backstage.OpenRoom("Door_Upgrade", 10000);
		Transform table = panels.Upgrade.transform.Find("Background/BG/Scroll View/Table");
		for (int i = 0; i < 3; i++) Backstage.Click(table, "Revive/Button_Buy");
		Backstage.Click(table, "Magnet/Button_Buy");
		Assert.Equal(2, GameController.Instance.GetPowerupUpgradeLevel(GameController.Upgradeable.Revive));
		Assert.Equal(0, GameController.Instance.GetPowerupUpgradeLevel(GameController.Upgradeable.Magnet));
		Assert.Equal(4000, GameController.Instance.GetPlayerCoins());
		Assert.Equal("", table.Find("Revive/Price").GetComponent<UILabel>().text);
	}

	[Fact]
	public void TheBackstagePlayerIdlesWearsTheSavedOutfitAndATapSquashesIt()
	{
		// A created character's default outfit wears short hair.
		PanelsController panels = GameWorld.OpenMenu(GameWorld.NewDataFolder());
		Transform player = panels.Backstage.transform.Find("BackstagePlayer");
		Animator animator = player.Find("Player_Rig").GetComponent<Animator>();
		Assert.Equal("spr_m_HairShort010001", Backstage.Worn(player, Customizable.HairFront));
		// Fifteen idle seconds set the random-animation trigger at least once.
		World.Run(15f);
		Assert.Contains("TriggerRandomAnim", animator.TriggersSet);

		// A tap sets OnClick and starts the squash tween, and half a second later the trigger is
		// cleared.
		UICamera.Click(player.gameObject);
		Assert.True(animator.IsTriggerSet("OnClick"));
		Assert.True(player.Find("Player_Rig").GetComponent<TweenScale>().enabled);
		World.Run(0.5f);
		Assert.False(animator.IsTriggerSet("OnClick"));
	}
}
