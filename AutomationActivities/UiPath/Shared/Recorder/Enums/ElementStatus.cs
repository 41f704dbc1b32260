namespace UiPath.Shared.Recorder.Enums
{
    internal enum ElementStatus
    {
        /// <summary>
        /// Valid is 0, the value of a status that was never set.
        /// </summary>
        Valid = 0,
        Available,
        Created,
        Updated,
        Hidden,
        Invalid,
    }
}
