namespace UiPath.Shared.Recorder.Contracts
{
    /// <summary>
    /// The platform side of a selection: what the recorder is started with, beside its descriptor
    /// provider. A provider that also delivers raw input implements ISelectionInputProvider.
    /// </summary>
    internal interface ISelectionProvider
    {
    }
}
