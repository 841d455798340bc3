/// <summary>
/// The player's saved progress and settings. A field missing from an older save keeps the
/// default given here.
/// </summary>
[System.Serializable]
public class PlayerSaveData
{
    /// <summary>True until the character has been created.</summary>
    public bool characterCustomization = true;
    public int gender = (int)PlayerGender.Male;

    // RateMeFBController: DateTime ticks (0 = not scheduled, negative = disabled) and the index
    // of the current delay step.
    public long rateMeTimeout;
    public int rateMeIndex;
    public long fbTimeout;
    public int fbIndex;
}
