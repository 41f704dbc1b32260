using UiPath.UIAutomationNext.Preview.Interfaces;

namespace UiPath.UIAutomationNext.Models.ActivityActions
{
    /// <summary>
    /// The message that an SAP window's status bar shows.
    /// </summary>
    internal class SAPReadStatusbarResult : ISAPReadStatusbarResult
    {
        public string MessageType { get; set; }

        public string MessageText { get; set; }

        public string MessageId { get; set; }

        public string MessageNumber { get; set; }

        public string[] MessageData { get; set; }
    }
}
