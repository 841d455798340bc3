/// <summary>
/// Game-over notice of a run.
/// </summary>
public class Panel_GameOver : Panel
{
    public override void Back()
    {
        PanelsController.Instance.ClosePanel(this);
    }
}
