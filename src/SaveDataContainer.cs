using System.Collections.Generic;

/// <summary>
/// Everything the game saves, written as XML by GameController.WriteSaveGame.
/// </summary>
[System.Serializable]
public class SaveDataContainer
{
    public PlayerSaveData playerSaveData = new PlayerSaveData();
    public HallOfFameSaveData hallOfFameSaveData = new HallOfFameSaveData();
    public OfferwallInformation offerwallInformationData = new OfferwallInformation();
    /// <summary>One record per unlocked level.</summary>
    public List<LevelSaveData> levelSaveData = new List<LevelSaveData>();
}
