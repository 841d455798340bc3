using UnityEngine;

/// <summary>
/// One achievement row of the hall of fame: icon, title, description and progress.
/// </summary>
public class AchievementObject : MonoBehaviour
{
    public enum LabelType
    {
        Title,
        Description
    }

    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private UILabel title;
    [SerializeField]
    private UILabel description;
    [SerializeField]
    private UIProgressBar progressBar;

    public void SetAchievement(UIAtlas atlas, string iconSpriteName, string title, string description, float progress)
    {
        icon.atlas = atlas;
        icon.spriteName = iconSpriteName;
        this.title.text = title;
        this.description.text = description;
        if (progressBar != null)
        {
            progressBar.value = Mathf.Clamp01(progress);
        }
    }

    /// <summary>The size the label was printed at, after shrinking its text to fit.</summary>
    public int GetPrintedSize(LabelType type)
    {
        return GetLabel(type).finalFontSize;
    }

    public void SetFontSize(LabelType type, int size)
    {
        GetLabel(type).fontSize = size;
    }

    private UILabel GetLabel(LabelType type)
    {
        return type == LabelType.Title ? title : description;
    }
}
