using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Studio's main window: through the host's window operations when it has them, else through the
/// window's handle, which the host may set and which is otherwise the main window of this process.
/// </summary>
internal class StudioWindowService : IStudioWindowService
{
    private const int SwMinimize = 6;
    private const int SwRestore = 9;

    private readonly IWin32Service _win32Service;
    private IWindowOperationsService _windowOperations;
    private IntPtr _windowHandle;

    public StudioWindowService(IWin32Service win32Service)
    {
        _win32Service = win32Service;
    }

    public void Initialize(object api)
    {
        if (api is IWorkflowDesignApi designApi && designApi.HasFeature("WindowOperationsV1"))
        {
            _windowOperations = designApi.WindowOperations;
        }
    }

    public void SetWindowHandle(IntPtr handle)
    {
        _windowHandle = handle;
    }

    public IntPtr GetMainWindowHandle()
    {
        if (_windowHandle != IntPtr.Zero)
        {
            return _windowHandle;
        }

        return _windowOperations?.GetMainWindowHandle() ?? System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
    }

    public bool Minimize()
    {
        if (_windowOperations != null)
        {
            _windowOperations.MinimizeMainWindow();
            return true;
        }

        var handle = GetMainWindowHandle();
        return handle != IntPtr.Zero && ShowWindow(handle, SwMinimize);
    }

    public bool Restore()
    {
        if (_windowOperations != null)
        {
            _windowOperations.RestoreMainWindow();
            return true;
        }

        var handle = GetMainWindowHandle();
        return handle != IntPtr.Zero && ShowWindow(handle, SwRestore);
    }

    /// <summary>
    /// The window opens over Studio, or over the dialog that Studio shows at the moment.
    /// </summary>
    public bool SetOwner(Window window)
    {
        var handle = GetMainWindowHandle();
        if (window == null || handle == IntPtr.Zero)
        {
            return false;
        }

        new WindowInteropHelper(window).Owner = _win32Service?.GetActivePopupForWindow(handle) ?? handle;
        return true;
    }

    [DllImport("user32.dll")]
    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
}
