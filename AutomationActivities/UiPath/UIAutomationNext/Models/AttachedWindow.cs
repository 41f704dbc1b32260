using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// The window of an application card: its element, its process, whether it is a browser tab
    /// and whether it was minimized when the card attached to it.
    /// </summary>
    internal class AttachedWindow : IAttachedWindow
    {
        public IUiNodeX NodeX { get; set; }

        public int ProcessId { get; set; }

        public bool IsBrowserTab { get; set; }

        public bool IsMinimized { get; set; }
    }
}
