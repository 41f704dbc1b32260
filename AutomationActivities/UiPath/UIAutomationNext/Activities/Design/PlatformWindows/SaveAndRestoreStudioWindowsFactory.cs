using System;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWindows;

/// <summary>
/// On Windows, Studio is a window of its own: an operation that brings another application forward
/// (a browser tab activated to be taken) puts Studio's main window back on top when it ends. Studio
/// is no browser tab here, so no tab node is kept.
/// </summary>
internal class SaveAndRestoreStudioWindowsFactory : ISaveAndRestoreStudioFactory
{
    private readonly IStudioWindowService _studioWindowService;
    private readonly IWin32Service _win32Service;
    private ISaveAndRestoreStudio _lastCreated;

    public SaveAndRestoreStudioWindowsFactory(IStudioWindowService studioWindowService, IWin32Service win32Service)
    {
        _studioWindowService = studioWindowService;
        _win32Service = win32Service;
    }

    public Task<ISaveAndRestoreStudio> Create()
    {
        var studioWindow = _studioWindowService?.GetMainWindowHandle() ?? IntPtr.Zero;
        _lastCreated = new SaveAndRestoreStudioWindow(studioWindow, _win32Service);
        return Task.FromResult(_lastCreated);
    }

    public ISaveAndRestoreStudio GetLastCreated() => _lastCreated;

    private class SaveAndRestoreStudioWindow : ISaveAndRestoreStudio
    {
        private readonly IntPtr _studioWindow;
        private readonly IWin32Service _win32Service;

        public SaveAndRestoreStudioWindow(IntPtr studioWindow, IWin32Service win32Service)
        {
            _studioWindow = studioWindow;
            _win32Service = win32Service;
        }

        public IUiNodeX StudioTabNode => null;

        public ValueTask DisposeAsync()
        {
            if (_studioWindow != IntPtr.Zero)
            {
                _win32Service?.SetTop(_studioWindow);
            }

            return default;
        }
    }
}
