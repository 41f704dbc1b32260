namespace UiPath.Semantic.Activities.Services.Contracts;

/// <summary>
/// Captures the elements of a screen, through the semantic and computer-vision runtimes.
/// </summary>
internal interface ICaptureElementsService
{
}
