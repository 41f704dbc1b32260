namespace UiPath.Shared.Recorder.Design.Contracts
{
    /// <summary>
    /// Positions of the selected elements that a descriptor provider reports after the content
    /// under them moved; null when it reports none.
    /// </summary>
    internal class SelectionElementsPositionData
    {
    }
}
