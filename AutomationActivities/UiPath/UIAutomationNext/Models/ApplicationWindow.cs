using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// One window of an application, with its position and whether it is minimized.
    /// </summary>
    internal class ApplicationWindow : IApplicationWindow
    {
        public IUiNodeXWithPosition NodeX { get; set; }

        public bool IsMinimized { get; set; }
    }
}
