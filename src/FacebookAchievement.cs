/// <summary>
/// An achievement as the hall of fame lists it: index into the icon list, texts and progress
/// from 0 to 1.
/// </summary>
public class FacebookAchievement
{
    public int index;
    public string title;
    public string description;
    public float progress;
}
