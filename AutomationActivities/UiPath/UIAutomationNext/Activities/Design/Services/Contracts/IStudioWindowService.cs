/*
 * Controls the Studio main window: set or get its handle, minimize, restore, and set it as owner
 * of a WPF window. Minimize, restore and owner calls return bool results.
 */
using Window = System.Windows.Window;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IStudioWindowService : IService
{
    void Initialize(object api);

    void SetWindowHandle(IntPtr handle);

    bool Minimize();

    bool Restore();

    IntPtr GetMainWindowHandle();

    bool SetOwner(Window window);
}
