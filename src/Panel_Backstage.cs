using UnityEngine;

/// <summary>
/// The backstage room, hub of the menu scene. Coming back from one of its rooms, the pad selection
/// goes to the door of that room.
/// </summary>
public class Panel_Backstage : Panel
{
    public enum TransitionTarget
    {
        DIRECT,
        Customization,
        Halloffame,
        Upgrade
    }

    [SerializeField]
    private GPSelectableElement CustomizationButton;
    [SerializeField]
    private GPSelectableElement HallOfFameButton;
    [SerializeField]
    private GPSelectableElement UpgradeButton;

    /// <summary>Opens the backstage when the fade from another room has gone black.</summary>
    public void OpenBackStageFrom(TransitionTarget origin)
    {
        switch (origin)
        {
            case TransitionTarget.Customization:
                LastSelectedElement = CustomizationButton;
                break;
            case TransitionTarget.Halloffame:
                LastSelectedElement = HallOfFameButton;
                break;
            case TransitionTarget.Upgrade:
                LastSelectedElement = UpgradeButton;
                break;
        }
        Open();
        if (InputController.gamepadConnected && InputController.useGamepad)
        {
            // Once the backstage is on the stack.
            Invoke("GPSelectLastElement", 0.05f);
        }
    }

    /// <summary>The doors fade to their rooms; the backstage stays beneath them on the stack.</summary>
    public void Button_Customization()
    {
        PanelsController.Instance.FadeToPanel(this, PanelsController.Instance.Customization, Color.black);
    }

    public void Button_HallOfFame()
    {
        PanelsController.Instance.FadeToPanel(this, PanelsController.Instance.HallOfFame, Color.black);
    }

    public void Button_Upgrade()
    {
        PanelsController.Instance.FadeToPanel(this, PanelsController.Instance.Upgrade, Color.black);
    }

    public override void Back()
    {
        PanelsController.Instance.OpenPanel(PanelsController.Instance.QuitPanel, true, 0f);
    }
}
