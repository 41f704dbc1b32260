using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Win32;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// Lists the top-level windows of an application's processes, or of every other process, as
    /// the system orders them: the top of the Z order first.
    /// </summary>
    internal class WindowFinder
    {
        private readonly IApplicationProcessInfo _processInfo;
        private readonly WindowProperties _properties;

        public WindowFinder(IApplicationProcessInfo processInfo, WindowProperties properties = WindowProperties.Basic)
        {
            _processInfo = processInfo;
            _properties = properties;
        }

        public IReadOnlyCollection<IWindowInfo> GetWindowsByZOrder()
        {
            var processIds = GetProcessIds();
            return GetAllWindows().Where(w => processIds.Contains(w.ProcessId)).ToArray();
        }

        public Task<IReadOnlyCollection<IWindowInfo>> GetWindowsByZOrderAsync() => Task.Run(GetWindowsByZOrder);

        /// <summary>
        /// The system lists windows in Z order anyway, so this is the same list.
        /// </summary>
        public Task<IReadOnlyCollection<IWindowInfo>> GetWindowsAsync() => GetWindowsByZOrderAsync();

        /// <summary>
        /// The visible windows of other processes that lie above the given window.
        /// </summary>
        public IReadOnlyCollection<IWindowInfo> GetGlobalWindows(IntPtr hWnd, ZOrderType zOrderType = ZOrderType.Top)
        {
            var processIds = GetProcessIds();
            return GetAllWindows()
                .TakeWhile(w => w.Handle != hWnd)
                .Where(w => !processIds.Contains(w.ProcessId) && NativeMethods.IsWindowVisible(w.Handle))
                .ToArray();
        }

        private IReadOnlyList<WindowInfo> GetAllWindows()
        {
            var windows = new List<WindowInfo>();
            NativeMethods.EnumWindows((handle, _) =>
            {
                NativeMethods.GetWindowThreadProcessId(handle, out var processId);
                windows.Add(new WindowInfo
                {
                    Handle = handle,
                    OwnerHandle = NativeMethods.GetWindow(handle, NativeConstants.GW_OWNER),
                    ProcessId = processId,
                    Style = _properties.HasFlag(WindowProperties.Style) ? NativeMethods.GetWindowLong(handle, NativeConstants.GWL_STYLE) : 0,
                    ExtendedStyle = _properties.HasFlag(WindowProperties.ExtendedStyle) ? NativeMethods.GetWindowLong(handle, (int)GetWindowLongFlags.GWL_EXSTYLE) : 0,
                });
                return true;
            }, IntPtr.Zero);

            // The first window listed is the top one, so it gets the highest Z order.
            for (var i = 0; i < windows.Count; i++)
            {
                windows[i].ZOrder = windows.Count - i;
            }

            return windows;
        }

        /// <summary>
        /// The application's processes and, when asked, every process that they started, at any
        /// depth.
        /// </summary>
        private HashSet<int> GetProcessIds()
        {
            var processIds = new HashSet<int>(_processInfo.ProcessIds);
            if (!_processInfo.IncludeChildProcesses)
            {
                return processIds;
            }

            var parents = GetParentProcessIds();
            int count;
            do
            {
                count = processIds.Count;
                processIds.UnionWith(parents.Where(p => processIds.Contains(p.Value)).Select(p => p.Key).ToArray());
            }
            while (processIds.Count != count);

            return processIds;
        }

        private static Dictionary<int, int> GetParentProcessIds()
        {
            var parents = new Dictionary<int, int>();
            var snapshot = NativeMethods.CreateToolhelp32Snapshot(NativeConstants.TH32CS_SNAPPROCESS, 0);
            try
            {
                var entry = new PROCESSENTRY32 { dwSize = (uint)Marshal.SizeOf(typeof(PROCESSENTRY32)) };
                for (var found = NativeMethods.Process32First(snapshot, ref entry); found; found = NativeMethods.Process32Next(snapshot, ref entry))
                {
                    parents[entry.th32ProcessID] = entry.th32ParentProcessID;
                }
            }
            finally
            {
                NativeMethods.CloseHandle(snapshot);
            }

            return parents;
        }
    }
}
