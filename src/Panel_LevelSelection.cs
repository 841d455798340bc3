/// <summary>
/// Selection of a level.
/// </summary>
public class Panel_LevelSelection : Panel
{
    public override void Back()
    {
        PanelsController.Instance.ClosePanel(this);
    }
}
