namespace UiPath.Shared.Recorder.Enums
{
    internal enum ElementResizeMode
    {
        /// <summary>
        /// NotSupported is 0, so resizing is off unless it is set.
        /// </summary>
        NotSupported = 0,
        ResizeToSize,
    }
}
