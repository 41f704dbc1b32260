using System.Linq;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The screens of this machine, with their DPI-aware bounds.
/// </summary>
internal class ScreenProvider : IScreenProvider
{
    private readonly IUiDpiService _uiDpiService;

    public ScreenProvider(IUiDpiService uiDpiService)
    {
        _uiDpiService = uiDpiService;
    }

    /// <summary>
    /// Never returns null. A missing DPI service or screen list gives an empty array, and every
    /// call builds a new array.
    /// </summary>
    public IScreenInfo[] GetScreenInfos() => _uiDpiService?.GetScreenInfos()?.ToArray() ?? new IScreenInfo[0];
}
