/// <summary>
/// A customization item the player has seen or owns; status is a ShopItemState.
/// </summary>
[System.Serializable]
public class ShoppedItemClass
{
    public int code;
    public int status;
}
