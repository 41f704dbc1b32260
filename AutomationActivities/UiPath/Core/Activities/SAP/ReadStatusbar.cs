using System.Activities;

namespace UiPath.Core.Activities.SAP
{
    /// <summary>
    /// Reads the status bar of a SAP window.
    /// </summary>
    public class ReadStatusbar : TargetAsyncActivity
    {
        /// <summary>
        /// Each output receives one part of the status bar's current message.
        /// </summary>
        public OutArgument<string[]> MessageData { get; set; }
        public OutArgument<string> MessageId { get; set; }
        public OutArgument<string> MessageNumber { get; set; }
        public OutArgument<string> MessageText { get; set; }
        public OutArgument<string> MessageType { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
