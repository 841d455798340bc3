using System;
using System.Collections.Generic;

/// <summary>
/// Picks a random outfit from the items the player owns: one item (or none, where the slot may
/// be empty) per slot, a random colour for colourizable items and a random skin colour.
/// </summary>
public static class PlayerCustomizationRandomizer
{
	/// <summary>
	/// One slot of the outfit. code -1 empties the slot, a code above 0 puts that item on in
	/// color; for TopSkin, color is the SkinColor and code the slot's current value.
	/// </summary>
	public struct RndCustomizationStruct
	{
		public Customizable cust;
		public int code;
		public int color;
	}

	public static RndCustomizationStruct[] Randomize()
	{
		PlayerGender gender = GameController.Instance.GetPlayerGender();
		List<ShoppedItemClass> shopped = GameController.Instance.GetShoppedItems();
		List<CustomizationColors> colors = GameController.Instance.GetSaveDataContainer().playerSaveData.customizationColors;

		// Owned items of this gender, by the slot of their first sprite. Only items with a saved
		// colour are taken, since the chosen colour is stored there.
		Dictionary<Customizable, List<DBItem>> owned = new Dictionary<Customizable, List<DBItem>>();
		foreach (DBItem item in DB.instance.GetCategory((int)DB.CategoryIndex.Customizable).items)
		{
			if (item.GetItemType().customizables.Count == 0)
			{
				continue;
			}
			PlayerGender itemGender = (PlayerGender)item.GetItemType().gender;
			if (itemGender != gender && itemGender != PlayerGender.Uni)
			{
				continue;
			}
			ShoppedItemClass shoppedItem = shopped.Find(x => x.code == item.code);
			if (shoppedItem == null || shoppedItem.status != (int)ShopItemState.Equipped || !colors.Exists(x => x.code == item.code))
			{
				continue;
			}
			Customizable slot = (Customizable)item.GetItemType().customizables[0].customizableType;
			List<DBItem> list;
			if (!owned.TryGetValue(slot, out list))
			{
				list = new List<DBItem>();
				owned.Add(slot, list);
			}
			list.Add(item);
		}

		int spriteColorCount = Enum.GetValues(typeof(SpriteColor)).Length;
		List<RndCustomizationStruct> outfit = new List<RndCustomizationStruct>();
		foreach (KeyValuePair<Customizable, List<DBItem>> pair in owned)
		{
			RndCustomizationStruct rnd = new RndCustomizationStruct();
			rnd.cust = pair.Key;
			// Slots of clothes that can not be taken off always get an item.
			bool mayBeEmpty = !pair.Value.Exists(x => !CanTakeOff(x.subcategory));
			int pick = UnityEngine.Random.Range(mayBeEmpty ? -1 : 0, pair.Value.Count);
			if (pick == -1)
			{
				rnd.code = -1;
			}
			else
			{
				DBItem item = pair.Value[pick];
				rnd.code = item.code;
				rnd.color = item.GetItemType().colorizeSprite ? UnityEngine.Random.Range(0, spriteColorCount) : item.GetItemType().spritecolor;
			}
			outfit.Add(rnd);
		}

		RndCustomizationStruct skin = new RndCustomizationStruct();
		skin.cust = Customizable.TopSkin;
		skin.code = GameController.Instance.GetCustomizationValues()[GameController.Instance.SavedCustomizableToInt(Customizable.TopSkin)];
		skin.color = UnityEngine.Random.Range(0, Enum.GetValues(typeof(SkinColor)).Length);
		outfit.Add(skin);
		return outfit.ToArray();
	}

	static bool CanTakeOff(int subcategory)
	{
		return subcategory != (int)ItemSubCategories.Chest && subcategory != (int)ItemSubCategories.Pants
			&& subcategory != (int)ItemSubCategories.Shoes && subcategory != (int)ItemSubCategories.Backpack;
	}
}
