/// <summary>
/// The colour chosen for a customization item.
/// </summary>
[System.Serializable]
public class CustomizationColors
{
    public int code;
    public int color;
}
