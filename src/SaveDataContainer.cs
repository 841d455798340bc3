/// <summary>
/// Everything the game saves, written as XML by GameController.WriteSaveGame.
/// </summary>
[System.Serializable]
public class SaveDataContainer
{
    public PlayerSaveData playerSaveData = new PlayerSaveData();
}
