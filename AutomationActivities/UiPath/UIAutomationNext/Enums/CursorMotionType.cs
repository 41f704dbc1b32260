namespace UiPath.UIAutomationNext.Enums
{
    public enum CursorMotionType
    {
        /// <summary>
        /// Instant is 0, the motion used when none is set.
        /// </summary>
        Instant,
        Smooth,
    }
}
