/*
 * Checks which MasterAudio sound groups the audio controller and helper play. Results are read
 * from the list of playing sounds as group name, volume and delay.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests
{
	[Fact]
	public void PlaySoundPlaysTheMasterAudioNameOfTheClip()
	{
		GameWorld.Start(GameWorld.NewDataFolder());
		// The arguments are delay then volume, as the "@0.85/0.5" entry shows. A volume of -1 is
		// expected to be played at volume 1.
		AudioController.Instance.PlaySound(SoundClip.ButtonClick, null, 0, -1);
		AudioController.Instance.PlaySound(SoundClip.ObstacleHarmless, null, 0.5f, 0.85f);

		var played = MasterAudio.PlayingSounds.Select(s => s.SoundGroupName + "@" + s.Volume + "/" + s.Delay).ToList();
		Assert.Contains("sfx_button_click@1/0", played);
		Assert.Contains("sfx_death_flames@0.85/0.5", played);

		AudioController.Instance.StopSound(SoundClip.ButtonClick);
		Assert.DoesNotContain(MasterAudio.PlayingSounds, s => s.SoundGroupName == "sfx_button_click");
	}

	[Fact]
	public void VocalsFollowThePlayersGender()
	{
		GameWorld.Start(GameWorld.NewDataFolder());
		AudioController.Instance.PlayVocal(VocalClip.Death, 0);
		// The gender is read from the save on each call, so changing it between calls switches the
		// voice.
		GameWorld.Save.gender = (int)PlayerGender.Female;
		AudioController.Instance.PlayVocal(VocalClip.Death, 0);
		AudioController.Instance.PlayVocal(VocalClip.Miss, 0);

		Assert.Equal(new[] { "voc_male_death_1", "voc_female_death_1", "voc_female_miss_1" },
			MasterAudio.PlayingSounds.Select(s => s.SoundGroupName).ToArray());
	}

	[Fact]
	public void ARandomVocalNeverRepeatsTheLastPick()
	{
		GameWorld.Start(GameWorld.NewDataFolder());
		string last = null;
		// Forty draws in a row. The first draw is compared with null, and each later draw must
		// differ from the one before it.
		for (int i = 0; i < 40; i++)
		{
			string pick = AudioHelper.GetVocal(VocalClip.Cheer, PlayerGender.Male);
			Assert.NotEqual(last, pick);
			last = pick;
		}
	}

	[Fact]
	public void TheLoadingScreenFadesAndStopsTheCrowdBeforeItLoads()
	{
		GameWorld.Start(GameWorld.NewDataFolder());
		AudioController.Instance.PlaySound(SoundClip.CrowdAtmo);
		// The bus is lowered to 0.3 so that the assertion can show the loading screen set it back
		// to 1.
		MasterAudio.SetBusVolumeByName("ATMO", 0.3f);

		GameController.Instance.LoadGameRoom();
		World.Run(1f);

		Assert.DoesNotContain(MasterAudio.PlayingSounds, s => s.SoundGroupName == "sfx_crowd_atmo");
		Assert.Equal(1f, MasterAudio.Buses["ATMO"].volume);
	}
}
