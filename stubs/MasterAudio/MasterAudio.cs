// Stand-in for the Master Audio plug-in (DarkTonic): buses, their volumes, the sounds and the playlist playing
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

	/// <summary>The user's overall sound volume.</summary>
	public static float MasterVolumeLevel = 1f;

	/// <summary>The playlist playing, the index of its clip, its volume and whether it is paused.</summary>
	public static string CurrentPlaylistName;
	public static int PlaylistClipIndex;
	public static float PlaylistVolume = 1f;
	public static bool PlaylistPaused;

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
		var result = new PlaySoundResult { SoundGroupName = soundGroupName, Volume = volumePercentage, Pitch = pitch, Delay = delaySoundTime, SoundPlayed = true };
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

	public static void PauseBus(string busName)
	{
		if (Buses.TryGetValue(busName, out Bus bus)) bus.paused = true;
	}

	public static void UnpauseBus(string busName)
	{
		if (Buses.TryGetValue(busName, out Bus bus)) bus.paused = false;
	}

	public static void PauseSoundGroup(string soundGroupName)
	{
		foreach (var s in PlayingSounds.Where(s => s.SoundGroupName == soundGroupName)) s.Paused = true;
	}

	/// <summary>The fade ends at once, as for buses.</summary>
	public static void FadeSoundGroupToVolume(string soundGroupName, float newVolume, float fadeTime)
	{
		foreach (var s in PlayingSounds.Where(s => s.SoundGroupName == soundGroupName)) s.Volume = newVolume;
	}

	public static void StartPlaylist(string playlistName)
	{
		CurrentPlaylistName = playlistName;
		PlaylistClipIndex = 0;
		PlaylistPaused = false;
	}

	public static void TriggerNextPlaylistClip()
	{
		if (CurrentPlaylistName != null) PlaylistClipIndex++;
	}

	public static void PausePlaylist()
	{
		PlaylistPaused = true;
	}

	public static void UnpausePlaylist()
	{
		PlaylistPaused = false;
	}

	/// <summary>The fade ends at once, as for buses.</summary>
	public static void FadePlaylistToVolume(float targetVolume, float fadeTime)
	{
		PlaylistVolume = targetVolume;
	}

	/// <summary>Forgets every bus and sound, as a new start of the plug-in.</summary>
	public static void Clear()
	{
		Buses.Clear();
		PlayingSounds.Clear();
		MasterVolumeLevel = 1f;
		CurrentPlaylistName = null;
		PlaylistClipIndex = 0;
		PlaylistVolume = 1f;
		PlaylistPaused = false;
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
		public float? Pitch;
		public bool Paused;
	}
}
