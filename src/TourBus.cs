using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tour bus on the world map. It drives along the roads between levels: a level is joined by
/// road to each level it requires.
/// </summary>
public class TourBus : MonoBehaviour
{
	[SerializeField]
	private float speed = 40f;

	private readonly Dictionary<WorldMapLevel, List<WorldMapLevel>> connections = new Dictionary<WorldMapLevel, List<WorldMapLevel>>();
	private readonly Queue<WorldMapLevel> route = new Queue<WorldMapLevel>();
	private WorldMapLevel currentLevel;
	private Action onArrived;

	/// <summary>Builds the road graph of the levels the WorldMapController has placed.</summary>
	public void SeedConnectionList()
	{
		connections.Clear();
		foreach (WorldMapLevel level in GameObject.Find("Map/HUD").GetComponentsInChildren<WorldMapLevel>())
		{
			DBItem item = DB.instance.GetItem(level.GetCode());
			if (item == null || WorldMapController.Instance.GetLevel(level.GetCode()) != level)
			{
				continue;
			}
			foreach (string id in (item.GetItemType().levelRequirement ?? string.Empty).Split(','))
			{
				int code;
				if (!int.TryParse(id, out code))
				{
					continue;
				}
				WorldMapLevel required = WorldMapController.Instance.GetLevel(code);
				if (required != null)
				{
					Connect(level, required);
					Connect(required, level);
				}
			}
		}
	}

	void Connect(WorldMapLevel from, WorldMapLevel to)
	{
		List<WorldMapLevel> list;
		if (!connections.TryGetValue(from, out list))
		{
			list = new List<WorldMapLevel>();
			connections.Add(from, list);
		}
		if (!list.Contains(to))
		{
			list.Add(to);
		}
	}

	public void SetToLevel(WorldMapLevel level)
	{
		route.Clear();
		onArrived = null;
		currentLevel = level;
		transform.position = new Vector3(level.transform.position.x, level.transform.position.y, transform.position.z);
	}

	/// <summary>
	/// Drives to the level and calls onArrived there. Returns false when the bus does not drive
	/// (already there, or no road leads there); then onArrived is called at once.
	/// </summary>
	public bool SetDestination(WorldMapLevel level, Action onArrived)
	{
		List<WorldMapLevel> path = FindPath(currentLevel, level);
		if (path == null || path.Count == 0)
		{
			onArrived();
			return false;
		}
		route.Clear();
		foreach (WorldMapLevel stop in path)
		{
			route.Enqueue(stop);
		}
		this.onArrived = onArrived;
		GameController.Instance.AudioController.PlaySound(SoundClip.BusMove);
		return true;
	}

	/// <summary>The levels after start on a shortest road to target; null when none leads there.</summary>
	List<WorldMapLevel> FindPath(WorldMapLevel start, WorldMapLevel target)
	{
		if (start == null || start == target)
		{
			return null;
		}
		Dictionary<WorldMapLevel, WorldMapLevel> cameFrom = new Dictionary<WorldMapLevel, WorldMapLevel>();
		Queue<WorldMapLevel> open = new Queue<WorldMapLevel>();
		cameFrom.Add(start, null);
		open.Enqueue(start);
		while (open.Count > 0)
		{
			WorldMapLevel level = open.Dequeue();
			if (level == target)
			{
				List<WorldMapLevel> path = new List<WorldMapLevel>();
				for (WorldMapLevel l = target; l != start; l = cameFrom[l])
				{
					path.Insert(0, l);
				}
				return path;
			}
			List<WorldMapLevel> next;
			if (connections.TryGetValue(level, out next))
			{
				foreach (WorldMapLevel n in next)
				{
					if (!cameFrom.ContainsKey(n))
					{
						cameFrom.Add(n, level);
						open.Enqueue(n);
					}
				}
			}
		}
		return null;
	}

	void Update()
	{
		if (route.Count == 0)
		{
			return;
		}
		Vector3 target = route.Peek().transform.position;
		target.z = transform.position.z;
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		if (transform.position == target)
		{
			currentLevel = route.Dequeue();
			if (route.Count == 0)
			{
				GameController.Instance.AudioController.PlaySound(SoundClip.BusStop);
				Action arrived = onArrived;
				onArrived = null;
				arrived();
			}
		}
	}
}
