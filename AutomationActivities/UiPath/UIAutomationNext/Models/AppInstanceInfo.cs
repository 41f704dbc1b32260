using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// The running application that a card attached to: its main window, its browser, and how to
    /// find the main window again when it is lost.
    /// </summary>
    internal class AppInstanceInfo
    {
        public IUiNodeX MainWindow { get; set; }

        public NBrowserType BrowserType { get; set; }

        public AppInstanceAutoRecoveryInfo AutoRecovery { get; set; }

        /// <summary>
        /// Searches start from the application's own node rather than from its top window.
        /// </summary>
        public bool PrioritizeApplicationNode { get; set; }
    }
}
