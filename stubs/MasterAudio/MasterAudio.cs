// Stand-in for the Master Audio plug-in (DarkTonic): buses, their volumes and the sounds playing
// are tracked by name; nothing is heard. The class is reached from the global namespace, as the
// game's files call it; its result type lives in DarkTonic.MasterAudio.
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;

public class MasterAudio : UnityEngine.MonoBehaviour
{
	public class Bus
	{
		public string name;
		public float volume = 1f;
		public bool paused;
	}

	/// <summary>The buses created, by name.</summary>
	public static readonly Dictionary<string, Bus> Buses = new Dictionary<string, Bus>();

	/// <summary>The sounds playing now, by sound group name, with their volume.</summary>
	public static readonly List<PlaySoundResult> PlayingSounds = new List<PlaySoundResult>();

	public static void CreateBus(string busName)
	{
		if (!Buses.ContainsKey(busName)) Buses[busName] = new Bus { name = busName };
	}

	public static PlaySoundResult PlaySound(string soundGroupName, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f)
	{
		var result = new PlaySoundResult { SoundGroupName = soundGroupName, Volume = volumePercentage, Delay = delaySoundTime, SoundPlayed = true };
		PlayingSounds.Add(result);
		return result;
	}

	public static void StopAllOfSound(string soundGroupName)
	{
		PlayingSounds.RemoveAll(s => s.SoundGroupName == soundGroupName);
	}

	public static bool IsSoundGroupPlaying(string soundGroupName)
	{
		return PlayingSounds.Any(s => s.SoundGroupName == soundGroupName);
	}

	/// <summary>The fade ends at once: nothing is heard in between.</summary>
	public static void FadeBusToVolume(string busName, float newVolume, float fadeTime)
	{
		SetBusVolumeByName(busName, newVolume);
	}

	public static void SetBusVolumeByName(string busName, float newVolume)
	{
		if (Buses.TryGetValue(busName, out Bus bus)) bus.volume = newVolume;
	}

	/// <summary>Forgets every bus and sound, as a new start of the plug-in.</summary>
	public static void Clear()
	{
		Buses.Clear();
		PlayingSounds.Clear();
	}
}

namespace DarkTonic.MasterAudio
{
	public class PlaySoundResult
	{
		public string SoundGroupName;
		public float Volume;
		public float Delay;
		public bool SoundPlayed;
	}
}
