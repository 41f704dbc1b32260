namespace UiPath.Core.Activities
{
    /// <summary>
    /// How a classic click activity presses the mouse button.
    /// </summary>
    public enum ClickType
    {
        Single,
        Double,
        Down,
        Up,
    }
}
