using System.Collections.Generic;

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

    /// <summary>-1 = not asked yet, 1 = allowed, 0 = declined.</summary>
    public int analyticsEnabled = -1;
    /// <summary>Code of the level (or airport) last picked on the world map; 0 = none.</summary>
    public int lastPlayedLevel;
    public bool miniGameFirstRun = true;

    public int coins;
    public int hearts;
    public int freeMinigames;
    public bool adsAway;
    public bool publishActions;

    // Outfits per gender (see GameController.GetCustomizationValues) and the skin colour.
    public int[] maleCustomization;
    public int[] femaleCustomization;
    public int skinColor;

    /// <summary>Level per GameController.Upgradeable: 0 = locked, -1 = unlocked, 1.. = bought.</summary>
    public int[] upgradeLevels;

    public List<ShoppedItemClass> shoppedItems = new List<ShoppedItemClass>();
    public List<CustomizationColors> customizationColors = new List<CustomizationColors>();
}
