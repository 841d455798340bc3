using System.Collections.Generic;
using gamedatabase;
using UnityEngine;

/// <summary>
/// Dresses a player figure: puts the sprites of outfit items on its CustomizablePart children,
/// tints them, and sets gender and skin colour. The shop's figure uses the shop sprites.
/// </summary>
public class PlayerCustomization : MonoBehaviour
{
	const int depthStep = 100;

	static readonly Color[] skinColors =
	{
		new Color(1f, 0.9f, 0.82f),
		new Color(0.98f, 0.8f, 0.67f),
		new Color(0.87f, 0.67f, 0.5f),
		new Color(0.72f, 0.5f, 0.33f),
		new Color(0.45f, 0.3f, 0.2f)
	};

	static readonly Color[] spriteColors =
	{
		Color.white,
		new Color(0.15f, 0.15f, 0.15f),
		new Color(0.55f, 0.55f, 0.55f),
		new Color(0.45f, 0.28f, 0.15f),
		new Color(0.98f, 0.85f, 0.45f),
		new Color(0.85f, 0.15f, 0.1f),
		new Color(1f, 0.55f, 0.1f),
		new Color(1f, 0.9f, 0.2f),
		new Color(0.2f, 0.7f, 0.25f),
		new Color(0.2f, 0.4f, 0.9f),
		new Color(0.55f, 0.25f, 0.75f),
		new Color(1f, 0.5f, 0.7f)
	};

	[SerializeField]
	private bool shopPlayer;

	/// <summary>Parts of the figure shown only for one gender.</summary>
	[SerializeField]
	private GameObject[] maleOnly = new GameObject[0];

	[SerializeField]
	private GameObject[] femaleOnly = new GameObject[0];

	/// <summary>Body sprites tinted with the skin colour.</summary>
	[SerializeField]
	private SpriteRenderer[] skin = new SpriteRenderer[0];

	private Dictionary<Customizable, List<CustomizablePart>> parts;
	private SpriteRenderer[] renderers;
	private int[] baseOrders;
	private Color skinColor = Color.white;

	void Awake()
	{
		CollectParts();
	}

	void Start()
	{
		Init();
	}

	/// <summary>Parts learn that they are on the shop's figure before their Start.</summary>
	void CollectParts()
	{
		if (parts != null)
		{
			return;
		}
		parts = new Dictionary<Customizable, List<CustomizablePart>>();
		foreach (CustomizablePart part in GetComponentsInChildren<CustomizablePart>(true))
		{
			if (shopPlayer)
			{
				part.IsShopplayer();
			}
			List<CustomizablePart> list;
			if (!parts.TryGetValue(part.type, out list))
			{
				list = new List<CustomizablePart>();
				parts.Add(part.type, list);
			}
			list.Add(part);
		}
		renderers = GetComponentsInChildren<SpriteRenderer>(true);
		baseOrders = new int[renderers.Length];
		for (int i = 0; i < renderers.Length; i++)
		{
			baseOrders[i] = renderers[i].sortingOrder;
		}
	}

	List<CustomizablePart> GetParts(Customizable slot)
	{
		CollectParts();
		List<CustomizablePart> list;
		return parts.TryGetValue(slot, out list) ? list : new List<CustomizablePart>();
	}

	/// <summary>Puts on the saved outfit of the current gender; its empty slots are emptied.</summary>
	public void Init()
	{
		int[] values = GameController.Instance.GetCustomizationValues();
		SetGender((PlayerGender)values[0]);
		for (int i = 1; i < values.Length; i++)
		{
			if (values[i] > 0)
			{
				SetSprite(values[i], GameController.Instance.GetSpriteColor(values[i]));
			}
			else
			{
				SetSprite((Customizable)i, null);
			}
		}
		SetSkinColor(GameController.Instance.GetPlayerSkinColor());
	}

	/// <summary>
	/// Puts on an item: each of its sprites goes to the next part of its slot, tinted with color
	/// when the item is colourizable.
	/// </summary>
	public void SetSprite(int itemCode, int color)
	{
		DBItem item = DB.instance.GetItem(itemCode);
		Dictionary<Customizable, int> used = new Dictionary<Customizable, int>();
		foreach (CustomizableSerialized customizable in item.GetItemType().customizables)
		{
			if (customizable.spriteName == null || customizable.spriteName.Length < 4)
			{
				continue;
			}
			Customizable slot = (Customizable)customizable.customizableType;
			int index;
			used.TryGetValue(slot, out index);
			used[slot] = index + 1;
			List<CustomizablePart> slotParts = GetParts(slot);
			if (index >= slotParts.Count)
			{
				continue;
			}
			// The shop figure's sprites have "Shop_" after "spr_", as the shop item sprites do.
			string spriteName = shopPlayer ? customizable.spriteName.Insert(4, "Shop_") : customizable.spriteName;
			Sprite sprite = SpriteLoader.GetSprite(shopPlayer ? "ShopPlayer" : "Player", spriteName);
			CustomizablePart part = slotParts[index];
			part.SetSprite(sprite);
			part.Reset(sprite);
			if (slot == Customizable.TopSkin)
			{
				part.SetSpriteColor(skinColor);
			}
			else
			{
				part.SetSpriteColor(item.GetItemType().colorizeSprite ? GetSpriteColor((SpriteColor)color) : Color.white);
			}
		}
	}

	public void SetSprite(Customizable slot, Sprite sprite)
	{
		foreach (CustomizablePart part in GetParts(slot))
		{
			part.SetSprite(sprite);
			part.Reset(sprite);
		}
	}

	/// <summary>Takes an item off: the slots it uses are emptied.</summary>
	public void UnsetSprite(int itemCode)
	{
		foreach (CustomizableSerialized customizable in DB.instance.GetItem(itemCode).GetItemType().customizables)
		{
			SetSprite((Customizable)customizable.customizableType, null);
		}
	}

	public void SetSkinColor(SkinColor c)
	{
		skinColor = skinColors[Mathf.Clamp((int)c, 0, skinColors.Length - 1)];
		foreach (SpriteRenderer r in skin)
		{
			r.color = skinColor;
		}
		foreach (CustomizablePart part in GetParts(Customizable.TopSkin))
		{
			part.SetSpriteColor(skinColor);
		}
	}

	public void SetGender(PlayerGender g)
	{
		foreach (GameObject go in maleOnly)
		{
			go.SetActive(g != PlayerGender.Female);
		}
		foreach (GameObject go in femaleOnly)
		{
			go.SetActive(g == PlayerGender.Female);
		}
	}

	/// <summary>Depth 1 puts the figure behind panels opened over it; 0 puts it back.</summary>
	public void SetDepth(int d)
	{
		CollectParts();
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].sortingOrder = baseOrders[i] - d * depthStep;
		}
	}

	public static Color GetSpriteColor(SpriteColor c)
	{
		return spriteColors[Mathf.Clamp((int)c, 0, spriteColors.Length - 1)];
	}
}
