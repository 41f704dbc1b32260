namespace UiPath.Shared.Recorder.Contracts
{
    /// <summary>
    /// Marks a selection provider that knows of the selection window shown while selecting.
    /// </summary>
    internal interface ISelectionWindowAwareness
    {
    }
}
