/*
 * Schedules a rate-me prompt and an FB prompt from deadlines kept as DateTime ticks in the
 * player's save data. Initialize must run first, since Later and Remove write to the save data
 * object it fetches. Show checks a deadline, Later pushes it along escalating delays, and Remove
 * stores a negative value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RateMeFBController : MonoBehaviour
{
	public enum Style
	{
		RateMe,
		FB
	}

	PlayerSaveData playerSaveData;
	/// <summary>
	/// Delays in seconds, indexed by the saved rateMeIndex and fbIndex; filled once so repeated
	/// Initialize calls add no duplicates.
	/// </summary>
	List<int> defaultTimeouts = new List<int>();
	DateTime ratemeTimer;
	bool disableRM;
	DateTime fbTimer;
	bool disableFB;
	bool initialized;

	public void Initialize()
	{
		if (defaultTimeouts.Count == 0)
		{
			defaultTimeouts.Add (900); //15 min
			defaultTimeouts.Add (86400); //1 day
			defaultTimeouts.Add (259200); // 3 days
			defaultTimeouts.Add (604800); // 1 week
		}

		playerSaveData = GameController.Instance.GetSaveDataContainer().playerSaveData;

		// A stored 0 means no deadline yet, so one is scheduled from the saved index; for example,
		// index 0 gives now plus 900 seconds.
		if (playerSaveData.rateMeTimeout == 0)
		{
			ratemeTimer = DateTime.Now.AddSeconds(defaultTimeouts[playerSaveData.rateMeIndex]);
			playerSaveData.rateMeTimeout = ratemeTimer.Ticks;
		} 
		else if (playerSaveData.rateMeTimeout == -1)
		{
			disableRM = true;
		}
		else
		{
			ratemeTimer = new DateTime(playerSaveData.rateMeTimeout);
		}

		if (playerSaveData.fbTimeout == 0)
		{
			fbTimer = DateTime.Now.AddSeconds(defaultTimeouts[playerSaveData.fbIndex] + 5);
			playerSaveData.fbTimeout = fbTimer.Ticks;
		} 
		else if (playerSaveData.fbTimeout < 0)
		{
			disableFB = true;
		}
		else
		{
			fbTimer = new DateTime(playerSaveData.fbTimeout);
		}
		
		initialized = true;
	}

	public bool Show( Style style )
	{
		if (initialized)
		{
			if (style == Style.RateMe)
			{
				if (disableRM)
				{
					return false;
				}
				
				bool show = DateTime.Now >= ratemeTimer;

				if (show)
				{
					// A due rate-me prompt delays the FB prompt to five minutes from now, only in
					// memory, while the saved fbTimeout stays unchanged.
					fbTimer = DateTime.Now;
					fbTimer = fbTimer.AddMinutes(5);
				}
				
				return show;
			} 
			else if (style == Style.FB)
			{
				if (disableFB)
				{
					return false;
				}

				return DateTime.Now >= fbTimer;
			}
		}

		return false;
	}

	public void Later( Style style )
	{
		if (style == Style.RateMe)
		{
			if (playerSaveData.rateMeTimeout == -1)
			{
				return;
			}

			// The index stops at the last entry, so from index 0 the third postponement onward
			// always waits 604800 seconds.
			if (playerSaveData.rateMeIndex < (defaultTimeouts.Count - 1))
			{
				playerSaveData.rateMeIndex++;
			}

			ratemeTimer = DateTime.Now.AddSeconds(defaultTimeouts[playerSaveData.rateMeIndex]);
			playerSaveData.rateMeTimeout = ratemeTimer.Ticks;
		}
		else if (style == Style.FB)
		{
			if (playerSaveData.fbTimeout < 0)
			{
				return;
			}

			if (playerSaveData.fbIndex < (defaultTimeouts.Count -1))
			{
				playerSaveData.fbIndex++;
			}

			fbTimer = DateTime.Now.AddSeconds(defaultTimeouts[playerSaveData.fbIndex]);
			playerSaveData.fbTimeout = fbTimer.Ticks;
		}
	}

	public void Remove( Style style )
	{
		if (style == Style.RateMe)
		{
			disableRM = true;
			playerSaveData.rateMeTimeout = -1;
		}
		else if (style == Style.FB)
		{
			disableFB = true;
			playerSaveData.fbTimeout = -2;
		}
	}
}
