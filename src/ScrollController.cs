using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scrolls the world: moves the items of every layer to the left at the scroll speed, counts the
/// distance run and knows whether the player is on the attic stage. The camera stays put.
/// </summary>
public class ScrollController : MonoBehaviour
{
	/// <summary>2.5 world units per meter.</summary>
	const float meterToDist = 2.5f;

	/// <summary>A smooth stop takes this long from any speed.</summary>
	const float brakeTime = 1f;

	public bool useAttic;

	[SerializeField]
	private CrowdHandler crowdHandler;

	[SerializeField]
	private LightHandler lightHandler;

	private float scrollSpeed;
	private float targetSpeed;
	private float brakeRate;
	private float distance;
	private int itemCount;

	private readonly Dictionary<ScrollItemType, List<ScrollItem>> items = new Dictionary<ScrollItemType, List<ScrollItem>>();

	void Awake()
	{
		foreach (ScrollItemType type in Enum.GetValues(typeof(ScrollItemType)))
		{
			items.Add(type, new List<ScrollItem>());
		}
	}

	void Update()
	{
		if (scrollSpeed != targetSpeed)
		{
			scrollSpeed = Mathf.MoveTowards(scrollSpeed, targetSpeed, brakeRate * Time.deltaTime);
		}
		if (scrollSpeed <= 0f)
		{
			return;
		}

		float step = scrollSpeed * Time.deltaTime;
		distance += step;
		foreach (List<ScrollItem> layer in items.Values)
		{
			foreach (ScrollItem item in layer)
			{
				if (item.transform != null)
				{
					item.transform.position += Vector3.left * step;
				}
			}
		}

		// Misc items that have left the screen on the left go back to the asset pool.
		float leftEdge = GetGameOffset() + ScreenInfo.cameraLeft;
		List<ScrollItem> misc = items[ScrollItemType.Misc];
		for (int i = misc.Count - 1; i >= 0; i--)
		{
			ScrollItem item = misc[i];
			if (item.transform == null || item.transform.position.x + item.width < leftEdge - meterToDist)
			{
				misc.RemoveAt(i);
				AssetLoaderSDL.Instance.RemoveAsset(item.gameObject, true);
			}
		}
	}

	/// <summary>
	/// Back to the start of a run: standing still at distance zero, the misc items handed back to
	/// the asset pool and the crowd rows gone.
	/// </summary>
	public void Restart()
	{
		scrollSpeed = targetSpeed = 0f;
		distance = 0f;
		foreach (ScrollItem item in items[ScrollItemType.Misc])
		{
			AssetLoaderSDL.Instance.RemoveAsset(item.gameObject, true);
		}
		items[ScrollItemType.Misc].Clear();
		foreach (ScrollItem item in items[ScrollItemType.Crowd])
		{
			Destroy(item.gameObject);
		}
		items[ScrollItemType.Crowd].Clear();
	}

	/// <summary>
	/// Sets the scroll speed. With smooth the speed eases to the new value within brakeTime, unless
	/// instant is also set.
	/// </summary>
	public void SetScrollSpeed(float speed, bool smooth = false, bool instant = false)
	{
		targetSpeed = speed;
		if (!smooth || instant)
		{
			scrollSpeed = speed;
		}
		else
		{
			brakeRate = Mathf.Abs(scrollSpeed - speed) / brakeTime;
		}
	}

	public float GetScrollSpeed()
	{
		return scrollSpeed;
	}

	public int GetMeters()
	{
		return Mathf.FloorToInt(GetMetersF());
	}

	public float GetMetersF()
	{
		return distance / meterToDist;
	}

	/// <summary>The world x of the camera, to which ScreenInfo's edges are relative.</summary>
	public float GetGameOffset()
	{
		Camera cam = Camera.main;
		return cam != null ? cam.transform.position.x : 0f;
	}

	public void SwitchStage(bool toAttic)
	{
		useAttic = toAttic;
	}

	public CrowdHandler GetCrowdHandler()
	{
		if (crowdHandler == null)
		{
			crowdHandler = GetComponentInChildren<CrowdHandler>();
		}
		return crowdHandler;
	}

	public LightHandler GetLightHandler()
	{
		if (lightHandler == null)
		{
			lightHandler = GetComponentInChildren<LightHandler>();
		}
		return lightHandler;
	}

	/// <summary>Makes a spawned object scroll with the world until it leaves the screen.</summary>
	public void AddMiscItem(GameObject go)
	{
		ScrollableObject scrollable = go.GetComponent<ScrollableObject>();
		AddItem(ScrollItemType.Misc, go, scrollable != null ? scrollable.width : 0f, 0);
	}

	public ScrollItem AddItem(ScrollItemType type, GameObject go, float width, int layer)
	{
		ScrollItem item = new ScrollItem();
		item.gameObject = go;
		item.transform = go.transform;
		item.scrollableObject = go.GetComponent<ScrollableObject>();
		item.width = width;
		item.layer = layer;
		item.index = itemCount++;
		items[type].Add(item);
		return item;
	}

	/// <summary>
	/// The last item of a layer (row) of the type. When the row has none yet, an empty item is
	/// returned whose transform is null.
	/// </summary>
	public ScrollItem GetLastItemPosition(ScrollItemType type, int layer)
	{
		List<ScrollItem> list = items[type];
		for (int i = list.Count - 1; i >= 0; i--)
		{
			if (list[i].layer == layer)
			{
				return list[i];
			}
		}
		ScrollItem empty = new ScrollItem();
		empty.layer = layer;
		return empty;
	}

	public ScrollItem GameObjectToScrollItem(ScrollItemType type, GameObject go)
	{
		return items[type].Find(x => x.gameObject == go);
	}

	/// <summary>
	/// Takes an item out of its place and joins it again behind the last item of its row, with the
	/// width of its own scrollable object.
	/// </summary>
	public void RemoveAndJoinScrollItem(ScrollItemType type, ScrollItem item)
	{
		if (item == null)
		{
			return;
		}
		List<ScrollItem> list = items[type];
		list.Remove(item);
		if (item.scrollableObject != null)
		{
			item.width = item.scrollableObject.width;
		}
		ScrollItem last = GetLastItemPosition(type, item.layer);
		if (item.transform != null && last.transform != null)
		{
			item.transform.position = new Vector3(last.transform.position.x + last.width, item.transform.position.y, item.transform.position.z);
		}
		list.Add(item);
	}
}
