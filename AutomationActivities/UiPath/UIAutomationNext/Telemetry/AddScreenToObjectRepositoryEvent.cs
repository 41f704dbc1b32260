using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Telemetry
{
    /// <summary>
    /// Telemetry of a screen (an application or a browser page) added to the object repository.
    /// </summary>
    public class AddScreenToObjectRepositoryEvent
    {
        public AddScreenToObjectRepositoryEvent()
        {
        }

        public AddScreenToObjectRepositoryEvent(bool isBrowser)
        {
            IsBrowser = isBrowser;
        }

        public bool IsBrowser { get; set; }

        public NBrowserType BrowserType { get; set; }

        public string Path { get; set; }

        public string AppTitle { get; set; }

        public string AppArguments { get; set; }
    }
}
