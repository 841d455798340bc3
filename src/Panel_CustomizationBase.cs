/*
 * Builds and refreshes the shop grid of customization items, one set per player gender, and keeps
 * a preview character in step with the saved customization values. Initialize must run first: it
 * creates the per-gender lists, the two materials, the item prefabs and the offset table that
 * every later call reads. Subclasses then register scroll views, seed item templates per gender
 * and spawn them, after which SetItemInfo restyles each entry by its shop state. Gender switches,
 * randomizing and the Back key all write through GameController and then refresh the spawned
 * entries.
 */
using System;
using System.Collections.Generic;
using gamedatabase;
using galrerel;
using UnityEngine;

public class Panel_CustomizationBase : Panel
{
	/// <summary>
	/// Pairs a spawned grid entry with the DB item it shows, so SwitchItems can restyle it without
	/// a lookup.
	/// </summary>
	protected struct SpawnedItem
	{
		public GameObject go;

		public DBItem item;

		public SpawnedItem(GameObject go, DBItem item)
		{
			this.go = go;
			this.item = item;
		}
	}

	/// <summary>
	/// Template for one entry not yet spawned: the prefab to clone, the grid parent to put it under
	/// and its DB item.
	/// </summary>
	protected class GenderDicItem
	{
		public Transform parent;

		public UnityEngine.Object item;

		public DBItem dbItem;

		public GenderDicItem(Transform p, UnityEngine.Object o, DBItem db)
		{
			this.parent = p;
			this.item = o;
			this.dbItem = db;
		}
	}

	/// <summary>
	/// Sprite names for the item box and its price counter in each shop state; SetItemInfo assigns
	/// the same names as literals.
	/// </summary>
	protected const string BuyBox = "spr_BoxBaseSale01";

	protected const string EquipBox = "spr_BoxBaseEquipped01";

	protected const string UnequipBox = "spr_BoxBaseBought01";

	protected const string LockedBox = "spr_BoxBaseSale01";

	protected const string YellowCounter = "spr_BoxEquipped01";

	protected const string GreenCounter = "spr_BoxBought01";

	protected const string GreyCounter = "spr_BoxSale01";

	/// <summary>
	/// Templates per gender, filled by SeedDictionary and read by SpawnItems; each gender key
	/// exists once Initialize has run.
	/// </summary>
	protected Dictionary<PlayerGender, List<GenderDicItem>> itemDictionary;

	/// <summary>
	/// Live grid objects per gender, filled by SpawnItems; a second SpawnItems call for the same
	/// gender appends a second set.
	/// </summary>
	protected Dictionary<PlayerGender, List<SpawnedItem>> spawnedItemsDictionary;

	/// <summary>
	/// Extra placement added by AddItem, keyed either by item code or by code * 10 + part index.
	/// For example, key 30540 is read for part 0 of item 3054 and key 30541 for part 1.
	/// </summary>
	private Dictionary<int, Vector3> itemOffset;

	/// <summary>
	/// Grid transforms given to RegisterScrollView; SetAllInfo and ResetGrid walk them in
	/// registration order.
	/// </summary>
	private List<Transform> scrollViews;

	public PlayerCustomization shopPlayer;

	protected bool initialized = false;

	protected UnityEngine.Object FacesObj;

	protected UnityEngine.Object HairObj;

	protected UnityEngine.Object HatsObj;

	protected UnityEngine.Object ShirtObj;

	protected UnityEngine.Object PantsObj;

	[SerializeField]
	private Shader shader_greyscale;

	[SerializeField]
	private Shader shader_colored;

	private Material greyscaleMat;

	private Material colorMat;

	/// <summary>
	/// Added to the y of part of the offset table, so 3001 ends up at -14.08 + 22 = 7.92.
	/// </summary>
	private float offset = 22f;

	protected virtual void Initialize()
	{
		// The guard makes repeated calls cheap and also keeps SetItemOffset from running twice,
		// since a second Dictionary.Add with the same key would throw.
		if (!this.initialized)
		{
			this.spawnedItemsDictionary = new Dictionary<PlayerGender, List<SpawnedItem>>();
			this.itemDictionary = new Dictionary<PlayerGender, List<GenderDicItem>>();
			// Creating a list for every enum value lets later code index by gender without
			// checking for the key first.
			foreach (PlayerGender value in Enum.GetValues(typeof(PlayerGender)))
			{
				this.spawnedItemsDictionary.Add(value, new List<SpawnedItem>());
				this.itemDictionary.Add(value, new List<GenderDicItem>());
			}
			this.itemOffset = new Dictionary<int, Vector3>();
			this.scrollViews = new List<Transform>();
			// One material per shader, shared by every sprite that SetDesaturation switches.
			this.greyscaleMat = new Material(this.shader_greyscale);
			this.colorMat = new Material(this.shader_colored);
			this.LoadObjects();
			this.SetItemOffset();
			this.initialized = true;
		}
	}

	private void LoadObjects()
	{
		this.FacesObj = Resources.Load("Menu/CustomizationFaceItem");
		this.HairObj = Resources.Load("Menu/CustomizationHairItem");
		this.HatsObj = Resources.Load("Menu/CustomizationHatItem");
		this.ShirtObj = Resources.Load("Menu/CustomizationShirtItem");
		this.PantsObj = Resources.Load("Menu/CustomizationPantsItem");
	}

	private void SetItemOffset()
	{
		// Keys must be unique because Add throws on a duplicate; keys of five digits are per-part
		// entries as described on the field.
		this.itemOffset.Add(3003, new Vector3(-1.5f, 25f));
		this.itemOffset.Add(3029, new Vector3(15.32f, 26.48f));
		this.itemOffset.Add(3030, new Vector3(0f, 18.6f));
		this.itemOffset.Add(3031, new Vector3(0f, -10f));
		this.itemOffset.Add(3032, new Vector3(-1.3f, 21.04f));
		this.itemOffset.Add(3033, new Vector3(-0.38f, 32.8f));
		this.itemOffset.Add(3034, new Vector3(0f, 20f));
		this.itemOffset.Add(3035, new Vector3(-1.25f, 18.67f));
		this.itemOffset.Add(3036, new Vector3(0f, 21.5f));
		this.itemOffset.Add(3037, new Vector3(-2f, 3.6f));
		this.itemOffset.Add(3088, new Vector3(0f, 3.4f));
		this.itemOffset.Add(3089, new Vector3(1f, 27.9f));
		this.itemOffset.Add(3090, new Vector3(0f, 27.2f));
		this.itemOffset.Add(3101, new Vector3(26.5f, 8f));
		this.itemOffset.Add(3102, new Vector3(-8f, 22f));
		this.itemOffset.Add(3109, new Vector3(0f, 5.04f));
		this.itemOffset.Add(3110, new Vector3(-0.78f, 13.32f));
		this.itemOffset.Add(3111, new Vector3(0f, 9.56f));
		this.itemOffset.Add(3112, new Vector3(-2.82f, 9.85f));
		this.itemOffset.Add(3113, new Vector3(0f, 3.88f));
		this.itemOffset.Add(3114, new Vector3(-1.14f, 12.46f));
		this.itemOffset.Add(3115, new Vector3(-1.28f, 11.42f));
		this.itemOffset.Add(3116, new Vector3(-1.08f, -14.1f));
		this.itemOffset.Add(3117, new Vector3(-2.28f, 22.76f));
		this.itemOffset.Add(30540, new Vector3(46.04f, 10.4f));
		this.itemOffset.Add(30541, new Vector3(-46.04f, 10.4f));
		this.itemOffset.Add(31040, new Vector3(50.44f, 12.08f));
		this.itemOffset.Add(31041, new Vector3(-50.44f, 12.08f));
		this.itemOffset.Add(3041, new Vector3(-1.5f, 15.96f));
		this.itemOffset.Add(3070, new Vector3(0f, 13.04f));
		this.itemOffset.Add(3071, new Vector3(0f, -11f));
		this.itemOffset.Add(3074, new Vector3(-1f, 10.6f));
		this.itemOffset.Add(3075, new Vector3(0f, -20f));
		this.itemOffset.Add(3078, new Vector3(-0.82f, -5f));
		this.itemOffset.Add(3080, new Vector3(-1f, -22f));
		this.itemOffset.Add(3081, new Vector3(0.48f, 10.9f));
		this.itemOffset.Add(3082, new Vector3(0f, -39f));
		this.itemOffset.Add(3083, new Vector3(0f, -25f));
		this.itemOffset.Add(3087, new Vector3(-2f, 12.86f));
		this.itemOffset.Add(3091, new Vector3(-6f, -3.78f));
		this.itemOffset.Add(3092, new Vector3(0f, -5.29f));
		this.itemOffset.Add(30401, new Vector3(3f, 46.5f));
		this.itemOffset.Add(30402, new Vector3(35f, 10f));
		this.itemOffset.Add(30403, new Vector3(-46f, -45f));
		this.itemOffset.Add(30404, new Vector3(-50f, -40f));
		this.itemOffset.Add(30801, new Vector3(0f, 16.28f));
		this.itemOffset.Add(3001, new Vector3(-3.12f, -14.08f + this.offset));
		this.itemOffset.Add(3002, new Vector3(-6f, 2.5f + this.offset));
		this.itemOffset.Add(3008, new Vector3(3.04f, -0.74f + this.offset));
		this.itemOffset.Add(3009, new Vector3(1.8f, 35f + this.offset));
		this.itemOffset.Add(3010, new Vector3(0f, 20f + this.offset));
		this.itemOffset.Add(3011, new Vector3(0.44f, 20.84f + this.offset));
		this.itemOffset.Add(3012, new Vector3(14f, 21f + this.offset));
		this.itemOffset.Add(3013, new Vector3(-10f, 28f + this.offset));
		this.itemOffset.Add(3014, new Vector3(0f, 22f + this.offset));
		this.itemOffset.Add(3015, new Vector3(-6.3f, 19f + this.offset));
		this.itemOffset.Add(3016, new Vector3(0f, 27f + this.offset));
		this.itemOffset.Add(3018, new Vector3(0f, 20f + this.offset));
		this.itemOffset.Add(3019, new Vector3(-0.66f, 15.39f + this.offset));
		this.itemOffset.Add(3020, new Vector3(0f, -1.73f + this.offset));
		this.itemOffset.Add(3021, new Vector3(1.94f, -21.54f + this.offset));
		this.itemOffset.Add(3022, new Vector3(0f, 18f + this.offset));
		this.itemOffset.Add(3023, new Vector3(0f, 22f + this.offset));
		this.itemOffset.Add(3024, new Vector3(-1.32f, -9.44f + this.offset));
		this.itemOffset.Add(3025, new Vector3(-4.24f, 22.84f + this.offset));
		this.itemOffset.Add(3027, new Vector3(0f, -46f + this.offset));
		this.itemOffset.Add(3028, new Vector3(0f, 17.6f + this.offset));
		this.itemOffset.Add(3095, new Vector3(0f, 25f + this.offset));
		this.itemOffset.Add(3096, new Vector3(-22f, 11f + this.offset));
		this.itemOffset.Add(3118, new Vector3(5f, -16f + this.offset));
		this.itemOffset.Add(3119, new Vector3(0f, 10f + this.offset));
		this.itemOffset.Add(3120, new Vector3(-3.5f, 25f + this.offset));
		this.itemOffset.Add(3121, new Vector3(-18f, 50f + this.offset));
		this.itemOffset.Add(30011, new Vector3(2.48f, 31.08f));
		this.itemOffset.Add(30021, new Vector3(4.97f, 14.74f));
		this.itemOffset.Add(30091, new Vector3(0f, -17f));
		this.itemOffset.Add(30121, new Vector3(0f, -7.92f));
		this.itemOffset.Add(30131, new Vector3(0f, -5.72f));
		this.itemOffset.Add(30151, new Vector3(-2.99f, -0.64f));
		this.itemOffset.Add(30161, new Vector3(0f, -7.56f));
		this.itemOffset.Add(30181, new Vector3(-19f, 1f));
		this.itemOffset.Add(30191, new Vector3(0f, 5.32f));
		this.itemOffset.Add(30201, new Vector3(1.92f, 19.62f));
		this.itemOffset.Add(30211, new Vector3(-1.9f, 42.27f));
		this.itemOffset.Add(30221, new Vector3(0f, 23.5f));
		this.itemOffset.Add(30231, new Vector3(0f, 3.42f));
		this.itemOffset.Add(30261, new Vector3(1f, 24.16f));
		this.itemOffset.Add(30271, new Vector3(-3.35f, 72.55f));
		this.itemOffset.Add(31181, new Vector3(0f, 40f));
		this.itemOffset.Add(31191, new Vector3(0f, 45f));
		this.itemOffset.Add(31201, new Vector3(0f, -5f));
		this.itemOffset.Add(31211, new Vector3(15f, -75f));
	}

	protected virtual void SetAllInfo()
	{
		// Each child of a registered view needs a CustomizationItem whose itemCode was set by
		// AddItem.
		for (int i = 0; i < this.scrollViews.Count; i++)
		{
			Transform scrollView = this.scrollViews[i];
			foreach (Transform item in scrollView)
			{
				this.SetItemInfo(item.gameObject, DB.instance.GetItem(item.GetComponent<CustomizationItem>().itemCode));
			}
		}
	}

	/// <summary>
	/// Chooses one of three looks from the player's record for this item. Available or Bought shows
	/// the price in color, and the new-item marker only when Available. A record marked Equipped
	/// shows equip or unequip text, with the larger box only when the item is in the current
	/// customization values. Anything else, including no record, is greyed out as locked.
	/// </summary>
	protected void SetItemInfo(GameObject scrollItem, DBItem dbItem)
	{
		string priceText = string.Empty;
		bool isNew = false;
		// Linear search of the shopped list by code; null means the player has no record for this
		// item.
		ShoppedItemClass shoppedItemClass = GameController.Instance.GetShoppedItems().Find((ShoppedItemClass x) => x.code == dbItem.code);
		if (shoppedItemClass != null && (shoppedItemClass.status == (int)ShopItemState.Available || shoppedItemClass.status == (int)ShopItemState.Bought))
		{
			SetMaterial(dbItem, scrollItem, false);
			priceText += dbItem.GetItemType().price;
			isNew = (shoppedItemClass.status == (int)ShopItemState.Available);
			scrollItem.transform.FindChild("ItemBox").GetComponent<UISprite>().spriteName = "spr_BoxBaseSale01";
			// The base box is 300 by 306; only the worn item gets the larger 342 by 346 box below.
			scrollItem.transform.FindChild("ItemBox").GetComponent<UISprite>().SetDimensions(300, 306);
			scrollItem.transform.FindChild("Locked").GetComponent<UISprite>().enabled = false;
			if (scrollItem.transform.FindChild("spr_Coin") != null)
			{
				scrollItem.transform.FindChild("spr_Coin").GetComponent<UISprite>().enabled = true;
			}
			if (scrollItem.transform.FindChild("ItemBox/PriceBox") != null)
			{
				scrollItem.transform.FindChild("ItemBox/PriceBox").GetComponent<UISprite>().spriteName = "spr_BoxBought01";
			}
		}
		else if (shoppedItemClass != null && shoppedItemClass.status == (int)ShopItemState.Equipped)
		{
			SetMaterial(dbItem, scrollItem, false);
			// The record says Equipped, but only the live customization values tell whether the
			// item is worn right now.
			if (this.IsEquiped(dbItem.code))
			{
				// Chests, pants, shoes and backpacks cannot be taken off, so an equipped one reads as
				// equipped instead of offering to unequip.
				if (dbItem.subcategory != (int)ItemSubCategories.Chest && dbItem.subcategory != (int)ItemSubCategories.Pants && dbItem.subcategory != (int)ItemSubCategories.Shoes && dbItem.subcategory != (int)ItemSubCategories.Backpack)
				{
					priceText = Language.Get("T_UNEQUIP");
				}
				else
				{
					priceText = Language.Get("T_EQUIPPED");
				}
				scrollItem.transform.FindChild("ItemBox").GetComponent<UISprite>().spriteName = "spr_BoxBaseEquipped01";
				scrollItem.transform.FindChild("ItemBox").GetComponent<UISprite>().SetDimensions(342, 346);
				// Raises the price label's bottom anchor to 54 to fit the larger box; the other
				// branches set it back to 34.
				scrollItem.transform.FindChild("Price").GetComponent<UILabel>().bottomAnchor.absolute = 54;
				if (scrollItem.transform.FindChild("ItemBox/PriceBox") != null)
				{
					scrollItem.transform.FindChild("ItemBox/PriceBox").GetComponent<UISprite>().spriteName = "spr_BoxEquipped01";
				}
			}
			else
			{
				priceText = Language.Get("T_EQUIP");
				scrollItem.transform.FindChild("ItemBox").GetComponent<UISprite>().spriteName = "spr_BoxBaseBought01";
				scrollItem.transform.FindChild("ItemBox").GetComponent<UISprite>().SetDimensions(300, 306);
				scrollItem.transform.FindChild("Price").transform.localPosition = new Vector3(0f, -89f, 0f);
				scrollItem.transform.FindChild("Price").GetComponent<UILabel>().bottomAnchor.absolute = 34;
				if (scrollItem.transform.FindChild("ItemBox/PriceBox") != null)
				{
					scrollItem.transform.FindChild("ItemBox/PriceBox").GetComponent<UISprite>().spriteName = "spr_BoxBought01";
				}
			}
			scrollItem.transform.FindChild("Locked").GetComponent<UISprite>().enabled = false;
			if (scrollItem.transform.FindChild("spr_Coin") != null)
			{
				scrollItem.transform.FindChild("spr_Coin").GetComponent<UISprite>().enabled = false;
			}
		}
		else
		{
			priceText = Language.Get("T_LOCKED");
			this.SetMaterial(dbItem, scrollItem, true);
			scrollItem.transform.FindChild("ItemBox").GetComponent<UISprite>().spriteName = "spr_BoxBaseSale01";
			scrollItem.transform.FindChild("ItemBox").GetComponent<UISprite>().SetDimensions(300, 306);
			scrollItem.transform.FindChild("Price").transform.localPosition = new Vector3(0f, -89f, 0f);
			scrollItem.transform.FindChild("Price").GetComponent<UILabel>().bottomAnchor.absolute = 34;
			scrollItem.transform.FindChild("Locked").GetComponent<UISprite>().enabled = true;
			if (scrollItem.transform.FindChild("spr_Coin") != null)
			{
				scrollItem.transform.FindChild("spr_Coin").GetComponent<UISprite>().enabled = false;
			}
			if (scrollItem.transform.FindChild("ItemBox/PriceBox") != null)
			{
				scrollItem.transform.FindChild("ItemBox/PriceBox").GetComponent<UISprite>().spriteName = "spr_BoxSale01";
			}
		}
		scrollItem.transform.Find("Price").GetComponent<UILabel>().text = priceText;
		// isNew drives both arguments, so the marker appears only for Available items.
		scrollItem.transform.Find("NewUnlocked").GetComponent<NewUnlockedIndicator>().Show(isNew, isNew);
		if (GameController.Instance.UseAdjustedMenu())
		{
			// In the adjusted menu every refreshed entry is reset to unit scale.
			scrollItem.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Greys or colors every named sprite part of an entry and its Locked child. The child name is
	/// always built with the first customizable's type, even while walking later entries.
	/// </summary>
	private void SetMaterial(DBItem dbItem, GameObject scrollItem, bool desaturated)
	{
		List<CustomizableSerialized> customizables = dbItem.GetItemType().customizables;
		foreach (CustomizableSerialized item in customizables)
		{
			// Names shorter than two characters are skipped, the same filter AddItem uses, so both
			// methods find the same children.
			if (item.spriteName != null && item.spriteName.Length >= 2)
			{
				this.SetDesaturation(scrollItem.transform.Find(this.GetAddItemName((Customizable)customizables[0].customizableType, item.spriteName)), desaturated);
			}
		}
		this.SetDesaturation(scrollItem.transform.Find("Locked"), desaturated);
	}

	/// <summary>
	/// Only acts on a UI2DSprite, and only when its shader differs from the one wanted, so a
	/// repeated refresh does not reassign the material.
	/// </summary>
	private void SetDesaturation(Transform trans, bool desaturated)
	{
		if (trans != null)
		{
			UI2DSprite sprite = trans.GetComponent<UI2DSprite>();
			if (sprite != null)
			{
				if (desaturated)
				{
					if (sprite.shader != this.shader_greyscale)
					{
						sprite.material = this.greyscaleMat;
						sprite.shader = this.shader_greyscale;
					}
				}
				else if (sprite.shader != this.shader_colored)
				{
					sprite.material = this.colorMat;
					sprite.shader = this.shader_colored;
				}
			}
		}
	}

	/// <summary>
	/// In the adjusted menu each call takes 50 off the grid's cell width and height and asks for a
	/// reposition. Registering the same view twice would shrink it twice and list it twice.
	/// </summary>
	protected void RegisterScrollView(Transform scrollView)
	{
		this.scrollViews.Add(scrollView);
		if (GameController.Instance.UseAdjustedMenu())
		{
			UIGrid grid = scrollView.GetComponent<UIGrid>();
			grid.cellWidth -= 50f;
			grid.cellHeight -= 50f;
			grid.repositionNow = true;
		}
	}

	/// <summary>
	/// True when the code appears anywhere in the current customization values; a null or empty
	/// array gives false.
	/// </summary>
	protected bool IsEquiped(int itemCode)
	{
		int[] customizationValues = GameController.Instance.GetCustomizationValues(null);
		if (customizationValues == null || customizationValues.Length == 0)
		{
			return false;
		}
		for (int i = 0; i < customizationValues.Length; i++)
		{
			if (customizationValues[i] == itemCode)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Shows or hides every spawned entry of one gender and restyles each, so visible entries
	/// reflect current shop state.
	/// </summary>
	protected void SwitchItems(PlayerGender gender, bool active)
	{
		foreach (SpawnedItem spawnedItem in this.spawnedItemsDictionary[gender])
		{
			spawnedItem.go.SetActive(active);
			this.SetItemInfo(spawnedItem.go, spawnedItem.item);
		}
	}

	/// <summary>
	/// Looks up each code in DB and seeds it; order in the array becomes spawn order.
	/// </summary>
	protected void SeedDictionary(UnityEngine.Object itemObj, Transform parent, int[] items)
	{
		for (int i = 0; i < items.Length; i++)
		{
			this.SeedDictionary(itemObj, parent, DB.instance.GetItem(items[i]));
		}
	}

	protected void SeedDictionary(UnityEngine.Object itemObj, Transform parent, DBItem dbItem)
	{
		// Items with no customizable sprites have nothing to draw, so they are never seeded.
		if (dbItem.GetItemType().customizableSpriteCount == 0)
		{
			return;
		}
		// The item type's gender value picks the list; a value that is not a PlayerGender member
		// has no key, and the indexer throws.
		PlayerGender key = (PlayerGender)dbItem.GetItemType().gender;
		this.itemDictionary[key].Add(new GenderDicItem(parent, itemObj, dbItem));
	}

	/// <summary>
	/// Clones each seeded template of the gender in order and records it. Nothing clears the
	/// spawned list, so calling this twice doubles the entries.
	/// </summary>
	protected void SpawnItems(PlayerGender gender, bool active)
	{
		for (int i = 0; i < this.itemDictionary[gender].Count; i++)
		{
			GameObject itemObject = this.AddItem(this.itemDictionary[gender][i].item, this.itemDictionary[gender][i].parent, this.itemDictionary[gender][i].dbItem);
			this.spawnedItemsDictionary[gender].Add(new SpawnedItem(itemObject, this.itemDictionary[gender][i].dbItem));
			itemObject.SetActive(active);
		}
	}

	/// <summary>
	/// Clones the prefab under the grid parent and fills each named sprite part from the shop
	/// sprite pages. The price label, item code, subcategory and click handler are then set on the
	/// clone.
	/// </summary>
	private GameObject AddItem(UnityEngine.Object item, Transform parent, DBItem dbItem)
	{
		GameObject itemObject = (GameObject)UnityEngine.Object.Instantiate(item);
		itemObject.transform.parent = parent;
		// Setting transform.parent keeps world scale, so local scale is reset to one afterwards.
		itemObject.transform.localScale = Vector3.one;
		// Counts every customizable that passes the name filter, even when no matching child is
		// found. That keeps the per-part offset key in step with the list order.
		int partIndex = 0;
		List<CustomizableSerialized> customizables = dbItem.GetItemType().customizables;
		foreach (CustomizableSerialized customizable in customizables)
		{
			if (customizable.spriteName == null || customizable.spriteName.Length < 2)
			{
				continue;
			}
			Transform part = itemObject.transform.Find(this.GetAddItemName((Customizable)customizables[0].customizableType, customizable.spriteName));
			if (part != null)
			{
				UI2DSprite partSprite = part.GetComponent<UI2DSprite>();
				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(customizable.spriteName);
				// The shop sprite name is the part's name with "Shop_" inserted after its fourth
				// character, so the name needs at least four characters.
				stringBuilder.Insert(4, "Shop_");
				// Top parts use a "_v2" variant from the same page when one exists and otherwise
				// the plain shop sprite.
				if (customizable.customizableType == (int)Customizable.Top)
				{
					if (SpriteLoader.SpriteExists("Shop" + customizable.spritePage, stringBuilder.ToString() + "_v2"))
					{
						stringBuilder.Append("_v2");
					}
				}
				UnityEngine.Sprite sprite = SpriteLoader.GetSprite("Shop" + customizable.spritePage, stringBuilder.ToString(), false);
				// Assigned even when null, which clears the part's previous sprite; sizing and
				// placement below run only for a found sprite.
				partSprite.sprite2D = sprite;
				if (sprite != null)
				{
					// Chests, pants, shoes and backpacks keep the prefab's position and are only
					// resized; every other item is placed from the sprite's bounds center, pivot
					// and the offset table.
					if (dbItem.subcategory != (int)ItemSubCategories.Chest && dbItem.subcategory != (int)ItemSubCategories.Pants && dbItem.subcategory != (int)ItemSubCategories.Shoes && dbItem.subcategory != (int)ItemSubCategories.Backpack)
					{
						// Position is the sprite center scaled by its pixel size, shifted by the
						// pivot offset less half.
						float x = sprite.bounds.center.x + partSprite.pivotOffset.x - 0.5f;
						// For example, bounds center 0.1 with pivot x 0.5 and width 200 gives x =
						// (0.1 + 0.5 - 0.5) * 200 = 20. A center y of 0.2 with height 150 gives y
						// = 30.
						float y = sprite.bounds.center.y;
						partSprite.transform.localPosition = new Vector3(sprite.textureRect.width * x, sprite.textureRect.height * y, 0f);
						// The whole-item offset is applied first, then the offset for this part,
						// as in 3054 * 10 + 1 = 30541 for part 1; both may apply.
						if (this.itemOffset.ContainsKey(dbItem.code))
						{
							partSprite.transform.localPosition += this.itemOffset[dbItem.code];
						}
						if (this.itemOffset.ContainsKey(dbItem.code * 10 + partIndex))
						{
							partSprite.transform.localPosition += this.itemOffset[dbItem.code * 10 + partIndex];
						}
						if (dbItem.GetItemType().colorizeSprite)
						{
							partSprite.color = PlayerCustomization.GetSpriteColor((SpriteColor)dbItem.GetItemType().spritecolor);
						}
						partSprite.SetDimensions(Mathf.RoundToInt(sprite.textureRect.width), Mathf.RoundToInt(sprite.textureRect.height));
					}
					else
					{
						partSprite.SetDimensions(Mathf.RoundToInt(sprite.textureRect.width), Mathf.RoundToInt(sprite.textureRect.height));
					}
				}
			}
			partIndex++;
		}
		string priceText = string.Empty;
		priceText += dbItem.GetItemType().price;
		itemObject.transform.Find("Price").GetComponent<UILabel>().text = priceText;
		itemObject.GetComponent<CustomizationItem>().itemCode = dbItem.code;
		itemObject.GetComponent<CustomizationItem>().subcategory = dbItem.subcategory;
		// Each clone gets its own handler; subclasses react to clicks by overriding
		// Button_SelectItem.
		UIEventListener.Get(itemObject).onClick += Button_SelectItem;
		return itemObject;
	}

	/// <summary>
	/// Turns a sprite name into the child name inside the prefab. It first removes every "_f" and
	/// "_m" anywhere in the name, then trims a tail that depends on the type. For the plain types,
	/// "Nose03_f" becomes "Nose03" and then "Nose". Types not listed keep the stripped name, and
	/// names shorter than the count removed make Remove throw.
	/// </summary>
	private string GetAddItemName(Customizable customizable, string fullName)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(fullName);
		stringBuilder.Replace("_f", string.Empty);
		stringBuilder.Replace("_m", string.Empty);
		switch (customizable)
		{
		case Customizable.HatFront:
		{
			// Front and back suffixes are taken from the original name, while the removal counts
			// from the already stripped builder. Names containing "Hats" lose one character more
			// than the others.
			if (fullName.Contains("_Front"))
			{
				string frontSuffix = fullName.Substring(fullName.Length - 6, 6);
				if (fullName.Contains("Hats"))
				{
					stringBuilder.Remove(stringBuilder.Length - 9, 9);
				}
				else
				{
					stringBuilder.Remove(stringBuilder.Length - 8, 8);
				}
				stringBuilder.Append(frontSuffix);
			}
			else if (fullName.Contains("_Back"))
			{
				string backSuffix = fullName.Substring(fullName.Length - 5, 5);
				if (fullName.Contains("Hats"))
				{
					stringBuilder.Remove(stringBuilder.Length - 8, 8);
				}
				else
				{
					stringBuilder.Remove(stringBuilder.Length - 7, 7);
				}
				stringBuilder.Append(backSuffix);
			}
			else if (fullName.Contains("Hats"))
			{
				stringBuilder.Remove(stringBuilder.Length - 3, 3);
			}
			else
			{
				stringBuilder.Remove(stringBuilder.Length - 2, 2);
			}
			break;
		}
		case Customizable.Beard:
		case Customizable.Glasses:
		case Customizable.Top:
		case Customizable.Pelvis:
		case Customizable.EarLeft:
		case Customizable.EarRight:
		case Customizable.Nose:
		case Customizable.Wart:
			stringBuilder.Remove(stringBuilder.Length - 2, 2);
			break;
		case Customizable.HairFront:
			if (fullName.Contains("_Front"))
			{
				string frontSuffix = string.Empty;
				// A "_Front0x" name other than "_Front01" keeps an eight-character suffix, and
				// every other front name keeps six. Eight characters are removed either way.
				if (fullName.Contains("_Front0") && !fullName.Contains("_Front01"))
				{
					frontSuffix = fullName.Substring(fullName.Length - 8, 8);
				}
				else
				{
					frontSuffix = fullName.Substring(fullName.Length - 6, 6);
				}
				stringBuilder.Remove(stringBuilder.Length - 8, 8);
				stringBuilder.Append(frontSuffix);
			}
			else if (fullName.Contains("_Back"))
			{
				string backSuffix = string.Empty;
				// "_Back0" names keep seven characters and lose nine, and other back names keep
				// five and lose seven.
				if (fullName.Contains("_Back0"))
				{
					backSuffix = fullName.Substring(fullName.Length - 7, 7);
					stringBuilder.Remove(stringBuilder.Length - 9, 9);
				}
				else
				{
					backSuffix = fullName.Substring(fullName.Length - 5, 5);
					stringBuilder.Remove(stringBuilder.Length - 7, 7);
				}
				stringBuilder.Append(backSuffix);
			}
			else
			{
				stringBuilder.Remove(stringBuilder.Length - 2, 2);
			}
			break;
		}
		return stringBuilder.ToString();
	}

	protected virtual void ResetGrid()
	{
		foreach (Transform scrollView in this.scrollViews)
		{
			// Reposition lays out the children again; the view's local x and y are restored
			// afterwards and z is set to 0.
			Vector2 position = new Vector2(scrollView.localPosition.x, scrollView.localPosition.y);
			scrollView.GetComponent<UIGrid>().Reposition();
			scrollView.localPosition = new Vector3(position.x, position.y, 0f);
		}
	}

	private void SwitchGenderSprites(PlayerGender gender)
	{
		// Male maps to Female and any other value maps to Male.
		PlayerGender otherGender = (gender == PlayerGender.Male) ? PlayerGender.Female : PlayerGender.Male;
		// Pass 1 clears the other gender's parts from index 1 on, skipping the gender slot. Any
		// value other than -1 is unset by its absolute value.
		int[] customizationValues = GameController.Instance.GetCustomizationValues(otherGender);
		for (int i = 1; i < customizationValues.Length; i++)
		{
			if (customizationValues[i] != -1)
			{
				this.shopPlayer.UnsetSprite(Mathf.Abs(customizationValues[i]));
			}
		}
		// Pass 2 applies only positive codes of the new gender with their saved colors, then
		// reapplies the saved skin color.
		customizationValues = GameController.Instance.GetCustomizationValues(gender);
		for (int j = 1; j < customizationValues.Length; j++)
		{
			if (customizationValues[j] > 0)
			{
				this.shopPlayer.SetSprite(customizationValues[j], GameController.Instance.GetSpriteColor(customizationValues[j]));
			}
		}
		this.shopPlayer.SetSkinColor(GameController.Instance.GetPlayerSkinColor());
	}

	/// <summary>
	/// Stores each random choice and mirrors it on the preview. A skin choice sets skin color, -1
	/// clears the slot, other negatives unset a code, and positives set a sprite and its saved
	/// color. SetAllInfo then restyles every entry.
	/// </summary>
	public virtual void Randomize()
	{
		AudioController.Instance.PlaySound(SoundClip.Equip);
		foreach (PlayerCustomizationRandomizer.RndCustomizationStruct rndCustomizationStruct in PlayerCustomizationRandomizer.Randomize())
		{
			GameController.Instance.SetCustomizationValues(rndCustomizationStruct.cust, rndCustomizationStruct.code);
			if (rndCustomizationStruct.cust == Customizable.TopSkin)
			{
				this.shopPlayer.SetSkinColor((SkinColor)rndCustomizationStruct.color);
				GameController.Instance.SetPlayerSkinColor((SkinColor)rndCustomizationStruct.color);
			}
			else if (rndCustomizationStruct.code == -1)
			{
				this.shopPlayer.SetSprite(rndCustomizationStruct.cust, null);
			}
			else if (rndCustomizationStruct.code < 0)
			{
				this.shopPlayer.UnsetSprite(Mathf.Abs(rndCustomizationStruct.code));
			}
			else
			{
				this.shopPlayer.SetSprite(rndCustomizationStruct.code, rndCustomizationStruct.color);
				// Expects a saved color entry for the code; if none exists, FindIndex returns -1
				// and the indexer throws.
				int colorIndex = GameController.Instance.GetSaveDataContainer().playerSaveData.customizationColors.FindIndex((CustomizationColors x) => x.code == rndCustomizationStruct.code);
				GameController.Instance.GetSaveDataContainer().playerSaveData.customizationColors[colorIndex].color = rndCustomizationStruct.color;
			}
		}
		this.SetAllInfo();
	}

	protected virtual void SwitchGender()
	{
		// Index 0 of the customization values holds the gender: male switches to female, anything
		// else to male. The value is written before the sprites are swapped because
		// SwitchGenderSprites reads by gender.
		if (GameController.Instance.GetCustomizationValues(null)[0] == (int)PlayerGender.Male)
		{
			this.shopPlayer.SetGender(PlayerGender.Female);
			GameController.Instance.SetCustomizationValues(Customizable.Gender, (int)PlayerGender.Female);
			this.SwitchGenderSprites(PlayerGender.Female);
			// The old gender's entries are hidden before the new ones are shown and restyled;
			// ResetGrid then lays out the now visible set.
			this.SwitchItems(PlayerGender.Male, false);
			this.SwitchItems(PlayerGender.Female, true);
		}
		else
		{
			this.shopPlayer.SetGender(PlayerGender.Male);
			GameController.Instance.SetCustomizationValues(Customizable.Gender, (int)PlayerGender.Male);
			this.SwitchGenderSprites(PlayerGender.Male);
			this.SwitchItems(PlayerGender.Female, false);
			this.SwitchItems(PlayerGender.Male, true);
		}
		this.ResetGrid();
	}

	/// <summary>
	/// Routes the platform back action to the same hook as the on-screen back button.
	/// </summary>
	public override void Back()
	{
		this.Button_Back();
	}

	/// <summary>
	/// Empty hook for subclasses to override.
	/// </summary>
	public virtual void Button_Back()
	{
	}

	/// <summary>
	/// Click target that AddItem wires to every spawned entry; it does nothing unless a subclass
	/// overrides it.
	/// </summary>
	public virtual void Button_SelectItem(GameObject go)
	{
	}
}
