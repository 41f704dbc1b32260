namespace UiPath.Shared.Recorder.Enums
{
    internal enum ElementStatusReason
    {
        /// <summary>
        /// Only None is defined; 0 is an unset reason.
        /// </summary>
        None = 0,
    }
}
