using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Win32;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// A top-level window as the window finder read it; styles that it did not read count as unset.
    /// </summary>
    internal class WindowInfo : IWindowInfo
    {
        public nint Handle { get; set; }

        public nint OwnerHandle { get; set; }

        public int ProcessId { get; set; }

        public int ZOrder { get; set; }

        public int Style { get; set; }

        public int ExtendedStyle { get; set; }

        public bool IsPopup() => (Style & NativeConstants.WS_POPUP) != 0;

        public bool IsTopMost() => (ExtendedStyle & NativeConstants.WS_EX_TOPMOST) != 0;
    }
}
