namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

/// <summary>
/// The line drawn from a target to one of its anchors, or to its offset point.
/// </summary>
internal interface ILineControlViewModel : IBaseLineViewModel
{
    bool IsVisible { get; set; }
}
