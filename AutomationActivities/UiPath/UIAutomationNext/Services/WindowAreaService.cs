using System;
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// The area of the element's window: the window's own rectangle without its invisible borders,
    /// or, for a window that the driver gives no handle (a remote or a web one), the place where
    /// the driver sees it; the element's area when the driver places it nowhere.
    /// </summary>
    internal class WindowAreaService : IWindowAreaService
    {
        private readonly IDriverService _driverService;
        private readonly IWin32Service _win32Service;

        public WindowAreaService(IDriverService driverService, IWin32Service win32Service)
        {
            _driverService = driverService;
            _win32Service = win32Service;
        }

        public Rectangle GetWindowArea(WindowAreaRequest request)
        {
            var handle = _driverService.GetValue<int>(request.Node, UiNodeAttribute.WindowHandle);
            if (handle != 0)
            {
                return _win32Service.GetWindowArea(new IntPtr(handle), true);
            }

            return _driverService.GetPosition(request.Node) is { IsEmpty: false } position ? position : request.NodeArea;
        }
    }
}
