/// <summary>
/// Master Audio buses; each name is the bus name AudioHelper.Init creates.
/// </summary>
public enum AudioBus
{
    ATMO,
    COLLECT,
    GUI,
    OBSTACLES,
    PLAYER,
    VOCALS,
    MINIGAME_GUITAR
}
