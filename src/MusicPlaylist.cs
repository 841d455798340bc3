/// <summary>
/// Master Audio playlists, by AudioHelper's names.
/// </summary>
public enum MusicPlaylist
{
    Game,
    Map,
    Menu,
    MiniGame
}
