/// <summary>
/// First-run explanation of the mini game; its OK button (and back) starts the mini game.
/// </summary>
public class Panel_Infotext : Panel
{
    public void Button_OK()
    {
        MiniGameController.Instance.Button_InfoOK();
    }

    public override void Back()
    {
        Button_OK();
    }
}
