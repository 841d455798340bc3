/*
 * Converts the game's sound, playlist and vocal enums into the string names handed to MasterAudio,
 * and creates the named buses those sounds play on. Init must run first: it builds every lookup
 * table, and the getters index those tables directly, so a call made before Init fails on a null
 * dictionary. GetSound and GetPlaylist are plain lookups. GetVocal either returns the clip at a
 * caller-given index or picks one at random. A random pick never repeats the clip it returned on
 * the last random pick, which it tracks in one static field shared by all vocal types and both
 * genders.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds only static state and static methods, so the whole game shares one set of tables and one
/// record of the last random vocal pick.
/// </summary>
public class AudioHelper
{
    #region Data containers

    /// <summary>
    /// Holds one clip name for each SoundClip. A SoundClip that Init never adds has no entry here,
    /// so looking it up throws KeyNotFoundException.
    /// </summary>
    private static Dictionary<SoundClip, string> soundClips;

    /// <summary>
    /// Holds the names that GetPlaylist returns for each MusicPlaylist value.
    /// </summary>
    private static Dictionary<MusicPlaylist, string> playlists;

    // Vocal clips
    private static Dictionary<VocalClip, List<string>> vocalMaleClips;
    /// <summary>
    /// Each VocalClip maps to a list of name variants per gender. After Init both genders hold the
    /// same counts: Cheer 5, Death 4, Start 4 and Miss 6.
    /// </summary>
    private static Dictionary<VocalClip, List<string>> vocalFemaleClips;
    // Identifiers
    private static string lastCheer;

    #endregion

    /// <summary>
    /// Fills every table and registers the audio buses. Dictionary.Add throws ArgumentException on
    /// a duplicate key, so each enum value may appear only once across these calls.
    /// </summary>
    public static void Init()
    {
        // New dictionaries are created on every call, so a repeated Init drops the old entries
        // instead of failing on duplicate keys.
        soundClips = new Dictionary<SoundClip, string>();
        playlists = new Dictionary<MusicPlaylist, string>();
        vocalMaleClips = new Dictionary<VocalClip, List<string>>();
        vocalFemaleClips = new Dictionary<VocalClip, List<string>>();

        // Create new buses
        MasterAudio.CreateBus("ATMO");
        // Buses are created by string name here, and no bus name is kept in this class.
        MasterAudio.CreateBus("COLLECT");
        MasterAudio.CreateBus("GUI");
        MasterAudio.CreateBus("OBSTACLES");
        MasterAudio.CreateBus("PLAYER");
        MasterAudio.CreateBus("VOCALS");
        MasterAudio.CreateBus("MINIGAME_GUITAR");

        // Each call pairs the enum value that callers pass to GetSound with the string that
        // GetSound returns for it.
        soundClips.Add(SoundClip.BalloonCollect, "sfx_balloon_collect");
        soundClips.Add(SoundClip.BalloonPop, "sfx_balloon_pop");
        soundClips.Add(SoundClip.BananaSlip, "sfx_banana_slip");
        soundClips.Add(SoundClip.BoatCollect, "sfx_boat_collect");
        soundClips.Add(SoundClip.Boost, "sfx_boost");
        soundClips.Add(SoundClip.Bump, "sfx_head_bump");
        soundClips.Add(SoundClip.ButtonClick, "sfx_button_click");
        soundClips.Add(SoundClip.CoinCollect, "sfx_coin_collect");
        soundClips.Add(SoundClip.ComboCollect, "sfx_combo_collect");
        soundClips.Add(SoundClip.CrowdAtmo, "sfx_crowd_atmo");
        soundClips.Add(SoundClip.CrowdCheer, "sfx_crowd_cheer_1");
        soundClips.Add(SoundClip.FireBurst, "sfx_fire_burst");
        soundClips.Add(SoundClip.FramedRecord, "sfx_framed_record");
        soundClips.Add(SoundClip.GuitarScrape, "sfx_guitar_scrape");
        soundClips.Add(SoundClip.GuitarSmash, "sfx_guitar_smash");
        soundClips.Add(SoundClip.Heartbeat, "sfx_heartbeat");
        soundClips.Add(SoundClip.JumpDrum, "sfx_jump_drum");
        soundClips.Add(SoundClip.JumpOffStage, "sfx_jump_off_stage");
        soundClips.Add(SoundClip.JumpSoundbox, "sfx_jump_soundbox");
        soundClips.Add(SoundClip.Magnet, "sfx_magnet");
        soundClips.Add(SoundClip.PianoKey, "sfx_piano_c3");
        soundClips.Add(SoundClip.Revive, "sfx_revive");
        soundClips.Add(SoundClip.RocketShot, "sfx_rocket_shot");

        soundClips.Add(SoundClip.CounterIncrease, "sfx_score_counter");
        soundClips.Add(SoundClip.CounterEnd, "sfx_score_counter_end");
        soundClips.Add(SoundClip.ObstacleWarning, "sfx_obstacle_warning");
        soundClips.Add(SoundClip.StageStepsOne, "sfx_stage_steps_1");
        soundClips.Add(SoundClip.StageStepsTwo, "sfx_stage_steps_2");
        soundClips.Add(SoundClip.BurgerStepsOne, "sfx_burger_steps_1");
        soundClips.Add(SoundClip.BurgerStepsTwo, "sfx_burger_steps_2");
        soundClips.Add(SoundClip.Cactus, "sfx_cactus");
        soundClips.Add(SoundClip.SurfboardCollect, "sfx_surfboard_collect");
        soundClips.Add(SoundClip.ScaffoldScrape, "sfx_scaffold_scrape");
        soundClips.Add(SoundClip.RopeSwing, "sfx_rope_swing");
        soundClips.Add(SoundClip.BoostScaffold, "sfx_boost_scaffold");
        soundClips.Add(SoundClip.Electro, "sfx_electro");
        soundClips.Add(SoundClip.LevelEndStar1, "sfx_levelend_star_1");
        soundClips.Add(SoundClip.LevelEndStar2, "sfx_levelend_star_2");
        soundClips.Add(SoundClip.LevelEndStar3, "sfx_levelend_star_3");
        soundClips.Add(SoundClip.LooseCoins, "sfx_lose_coins");
        soundClips.Add(SoundClip.MovingScaffoldUp, "sfx_moving_scaffold_up");
        soundClips.Add(SoundClip.MovingScaffoldDown, "sfx_moving_scaffold_down");
        soundClips.Add(SoundClip.Puddle, "sfx_puddle");
        soundClips.Add(SoundClip.RopeStumble, "sfx_rope_stumble");
        soundClips.Add(SoundClip.Rubbish, "sfx_rubbish");
        soundClips.Add(SoundClip.SurfboardCheer, "sfx_surfboard_cheer");

        soundClips.Add(SoundClip.Glass, "sfx_glass");
        soundClips.Add(SoundClip.DoubleCoin, "sfx_doublecoin");
        soundClips.Add(SoundClip.Shockwave, "sfx_shockwave");

        soundClips.Add(SoundClip.SwitchOn, "sfx_switch_on");
        soundClips.Add(SoundClip.SwitchOff, "sfx_switch_off");

        soundClips.Add(SoundClip.ButtonClick2, "sfx_button_2");
        soundClips.Add(SoundClip.Equip, "sfx_equip");
        soundClips.Add(SoundClip.MissionAccomplished, "sfx_mission_accomplished");

        soundClips.Add(SoundClip.HighscoreMedal, "sfx_highscore_medal");
        soundClips.Add(SoundClip.SurfboardPeak, "sfx_surfboard_peak");
        soundClips.Add(SoundClip.Kaching, "sfx_kaching");
        soundClips.Add(SoundClip.Fireworks, "sfx_fireworks");
        soundClips.Add(SoundClip.CrowdDeath, "sfx_crowd_death");
        soundClips.Add(SoundClip.ObstacleHarmless, "sfx_death_flames");

        soundClips.Add(SoundClip.ThrownBanana, "sfx_banana");
        soundClips.Add(SoundClip.ThrownBottle, "sfx_bottle");
        soundClips.Add(SoundClip.ThrownBowlingBall, "sfx_bowling_ball");
        soundClips.Add(SoundClip.ThrownFootball, "sfx_football");
        soundClips.Add(SoundClip.ThrownShoe, "sfx_shoe");
        soundClips.Add(SoundClip.ThrownTomato, "sfx_tomato");
        soundClips.Add(SoundClip.ThrownCurl, "sfx_curl");
        soundClips.Add(SoundClip.ThrownIceSkate, "sfx_ice_skate");

        soundClips.Add(SoundClip.BuyUpgrade, "sfx_upgrade");
        soundClips.Add(SoundClip.Coinbar, "sfx_coinbar");
        soundClips.Add(SoundClip.ItemLocked, "sfx_itemLocked");
        soundClips.Add(SoundClip.ButtonBlocked, "sfx_button_blocked");
        // This clip has a vocal-style name, but it sits in soundClips. It is therefore fetched
        // through GetSound as one fixed clip, and GetVocal never picks it at random.
        soundClips.Add(SoundClip.SecurityGuy, "voc_security");
        soundClips.Add(SoundClip.LevelDot, "sfx_map_dot");
        soundClips.Add(SoundClip.LevelUnlock, "sfx_map_unlock");
        soundClips.Add(SoundClip.Plane, "sfx_plane");
        soundClips.Add(SoundClip.MissionFailed, "sfx_mission_failed");

        soundClips.Add(SoundClip.Eat, "sfx_eat");
        soundClips.Add(SoundClip.Drink, "sfx_drink");
        soundClips.Add(SoundClip.Drumstick, "sfx_drumstick");
        soundClips.Add(SoundClip.PhoneMale, "sfx_phone_male");
        soundClips.Add(SoundClip.PhoneFemale, "sfx_phone_female");
        soundClips.Add(SoundClip.LaughMale, "sfx_laugh_male");
        soundClips.Add(SoundClip.LaughFemale, "sfx_laugh_female");
        soundClips.Add(SoundClip.WhistleMale, "sfx_whistle_male");
        soundClips.Add(SoundClip.WhistleFemale, "sfx_whistle_female");
        soundClips.Add(SoundClip.DeathCans, "sfx_death_cans");
        soundClips.Add(SoundClip.DeathElectro, "sfx_death_electro");
        soundClips.Add(SoundClip.DeathPyro, "sfx_death_pyro");
        soundClips.Add(SoundClip.DeathFloor, "sfx_death_floor");
        soundClips.Add(SoundClip.DeathScaffold, "sfx_death_scaffold");
        soundClips.Add(SoundClip.DeathSpeaker, "sfx_death_speaker");
        soundClips.Add(SoundClip.DeathBurger, "sfx_burger_death");
        soundClips.Add(SoundClip.DeathSecurityGuy, "sfx_death_securityguy");

        soundClips.Add(SoundClip.MissNote, "sfx_miss_note");
        soundClips.Add(SoundClip.StringBreak, "sfx_string_break");

        // The minigame tracks live in soundClips, not in playlists, so callers get them through
        // GetSound one track at a time.
        soundClips.Add(SoundClip.MusicMiniGame1, "music_minigame_1");
        soundClips.Add(SoundClip.MusicMiniGame2, "music_minigame_2");
        soundClips.Add(SoundClip.MusicMiniGame3, "music_minigame_3");
        soundClips.Add(SoundClip.MusicMiniGame4, "music_minigame_4");
        soundClips.Add(SoundClip.MusicMiniGame5, "music_minigame_5");
        soundClips.Add(SoundClip.MusicMiniGame6, "music_minigame_6");
        soundClips.Add(SoundClip.MusicMiniGame7, "music_minigame_7");
        soundClips.Add(SoundClip.MusicMiniGame8, "music_minigame_8");

        soundClips.Add(SoundClip.BusMove, "sfx_tourbus_move");
        soundClips.Add(SoundClip.BusStop, "sfx_tourbus_stop");


        // Cheers
        vocalMaleClips.Add(VocalClip.Cheer, new List<string> { "voc_male_cheer_1", "voc_male_cheer_2", "voc_male_cheer_3", "voc_male_cheer_4", "voc_male_cheer_5"});
        // Both genders have lists of the same length for every vocal type. An explicit index that
        // works for one gender therefore works for the other, for example 0 to 4 for Cheer.
        vocalFemaleClips.Add(VocalClip.Cheer, new List<string> { "voc_female_cheer_1", "voc_female_cheer_2", "voc_female_cheer_3", "voc_female_cheer_4", "voc_female_cheer_5"});
        // Deaths
        vocalMaleClips.Add(VocalClip.Death, new List<string> { "voc_male_death_1", "voc_male_death_2", "voc_male_death_3", "voc_male_death_4"});
        vocalFemaleClips.Add(VocalClip.Death, new List<string> { "voc_female_death_1", "voc_female_death_2", "voc_female_death_3", "voc_female_death_4" });
        // Starts
        vocalMaleClips.Add(VocalClip.Start, new List<string> { "voc_male_start_1", "voc_male_start_2", "voc_male_start_3", "voc_male_start_4" });
        vocalFemaleClips.Add(VocalClip.Start, new List<string> { "voc_female_start_1", "voc_female_start_2", "voc_female_start_3", "voc_female_start_4" });
        // Misses
        vocalMaleClips.Add(VocalClip.Miss, new List<string> { "voc_male_miss_1", "voc_male_miss_2", "voc_male_miss_3", "voc_male_miss_4", "voc_male_miss_5", "voc_male_miss_6" });
        vocalFemaleClips.Add(VocalClip.Miss, new List<string> { "voc_female_miss_1", "voc_female_miss_2", "voc_female_miss_3", "voc_female_miss_4", "voc_female_miss_5", "voc_female_miss_6" });

        // The string values are the playlist names returned by GetPlaylist.
        playlists.Add(MusicPlaylist.Game, "Game");
        playlists.Add(MusicPlaylist.Map, "Map");
        playlists.Add(MusicPlaylist.Menu, "Menu");
        playlists.Add(MusicPlaylist.MiniGame, "MiniGame");
    }

    /// <summary>
    /// Indexes the dictionary directly with no fallback. An unmapped clip throws
    /// KeyNotFoundException, and a call made before Init throws on the null table.
    /// </summary>
    public static string GetSound(SoundClip clip)
    {
        return soundClips[clip];
    }

    /// <summary>
    /// Works the same way as GetSound, but uses the playlist table.
    /// </summary>
    public static string GetPlaylist(MusicPlaylist playlist)
    {
        return playlists[playlist];
    }

    /// <summary>
    /// An index of -1, the default, means a random pick. Any other value is used as a list position
    /// as it stands, so a negative or too-large index throws ArgumentOutOfRangeException. An
    /// indexed call also leaves lastCheer unchanged.
    /// </summary>
    public static string GetVocal(VocalClip clip, PlayerGender gender, int index = -1)
    {
        //  "index" allows you to select a clip via index rather than random.

        if (index != -1)
        {
            // User selected index
            return gender == PlayerGender.Male ? vocalMaleClips[clip][index] : vocalFemaleClips[clip][index];
        }
        else
        {
            // Holds the candidate position, which is redrawn until it passes the repeat check
            // below.
            int randomNumber;
            if (gender == PlayerGender.Male)
            {
                // The do-while always draws at least once, then draws again while the drawn name
                // equals the last random pick. On the first call lastCheer is null, so the first
                // draw is accepted.
                do
                {
                    // The integer overload of Random.Range excludes its upper bound, so this
                    // yields 0 to Count-1. For Cheer that is 0 to 4.
                    randomNumber = UnityEngine.Random.Range(0, vocalMaleClips[clip].Count);
                } while (vocalMaleClips[clip][randomNumber] == lastCheer && lastCheer != null);

                // Worked case: lastCheer is "voc_male_cheer_3", and the first draw of 2 hits that
                // name and is rejected. A second draw of 4 gives "voc_male_cheer_5", which is
                // stored here and returned. Since lastCheer is shared across vocal types, the
                // check only rejects a draw when the previous random pick came from the same type
                // and gender.
                lastCheer = vocalMaleClips[clip][randomNumber];

                // Returns the same element that was just recorded, so the caller and lastCheer
                // always agree.
                return vocalMaleClips[clip][randomNumber];
            }
            else
            {
                // The female branch follows the same draw-and-reject loop against the same
                // lastCheer field. After a male pick, its stored name never matches a female name,
                // so the first female draw is accepted.
                do
                {
                    // Uses the female list's own Count, which for each VocalClip equals the male
                    // list's Count.
                    randomNumber = UnityEngine.Random.Range(0, vocalFemaleClips[clip].Count);
                } while (vocalFemaleClips[clip][randomNumber] == lastCheer && lastCheer != null);

                // Overwrites the shared record, so the next random call of either gender compares
                // against this female clip.
                lastCheer = vocalFemaleClips[clip][randomNumber];

                // Returns the accepted female clip name at the drawn position.
                return vocalFemaleClips[clip][randomNumber];
            }
        }
    }
}
