namespace UiPath.Core
{
    /// <summary>
    /// The mouse button a classic activity presses or a trigger waits for.
    /// </summary>
    public enum MouseButton
    {
        Left,
        Right,
        Middle,
    }
}
