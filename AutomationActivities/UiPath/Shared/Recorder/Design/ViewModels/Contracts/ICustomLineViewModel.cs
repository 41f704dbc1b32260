namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

/// <summary>
/// The line drawn between two custom highlights.
/// </summary>
internal interface ICustomLineViewModel : IBaseLineViewModel
{
    bool IsVisible { get; set; }
}
