/// <summary>
/// Daily notice.
/// </summary>
public class Panel_Daily : Panel
{
    public override void Back()
    {
        PanelsController.Instance.ClosePanel(this);
    }
}
