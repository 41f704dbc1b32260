/*
 * Produces the set of process ids treated as the running application. It starts with the current
 * process, optionally with its child processes, and then adds the process that owns the main
 * window handle reported by IWindowService.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Win32;
using Win32 = UiPath.UIAutomationNext.Win32;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal class ApplicationProcessService : IApplicationProcessService
    {
        private readonly IWin32Service _win32Service;
        private readonly IWindowService _windowService;

        public ApplicationProcessService(
            IWin32Service win32Service,
            IWindowService windowService) 
        {
            _win32Service = win32Service;
            _windowService = windowService;
        }

        public IApplicationProcessInfo GetProcessInfo(bool includeChildProcesses = false)
        {
            IApplicationProcessInfo processInfo = ApplicationProcessInfo.FromCurrentProcess(includeChildProcesses);
            
            // The main window's process is added only when GetProcessIdFromWindow reports success;
            // otherwise the result holds just what FromCurrentProcess gathered.
            if(_win32Service.GetProcessIdFromWindow(_windowService.GetMainWindowHandle(), out int processId))
            {
                processInfo.AddProcessId(processId);
            }
            return processInfo;
        }
    }
}
