/// <summary>
/// Older names of the panel states, kept for the panels that still use them; each is the
/// Panel.States value of the same meaning.
/// </summary>
public static class SDLPanels
{
    public static class PanelState
    {
        public const Panel.States Open = Panel.States.Opened;
        public const Panel.States Closed = Panel.States.Closed;
        public const Panel.States Opening = Panel.States.Opening;
        public const Panel.States Closing = Panel.States.Closing;
    }
}
