/// <summary>
/// Gender of the player's character; Uni marks unisex customization items.
/// </summary>
public enum PlayerGender
{
    Male = 0,
    Female = 1,
    Uni = 2
}
