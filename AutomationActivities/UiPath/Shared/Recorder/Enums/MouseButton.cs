namespace UiPath.Shared.Recorder.Enums
{
    internal enum MouseButton
    {
        /// <summary>
        /// A single button, unlike MouseButtons, whose values are bits.
        /// </summary>
        None = 0,
        Left,
        Right,
        Middle,
    }
}
