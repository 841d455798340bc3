/// <summary>
/// Kinds of player voice clips; AudioHelper holds a male and a female list for each.
/// </summary>
public enum VocalClip
{
    Cheer,
    Death,
    Start,
    Miss
}
