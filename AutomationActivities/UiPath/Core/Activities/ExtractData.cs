using System.Activities;
using System.Data;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Extracts structured data from a UI element.
    /// </summary>
    public class ExtractData : TargetAsyncActivity
    {
        public OutArgument<DataTable> DataTable { get; set; }
        public InArgument<int> DelayBetweenPagesMS { get; set; }
        public InArgument<string> ExtractMetadata { get; set; }
        public InArgument<int> MaxNumberOfResults { get; set; }
        public InArgument<string> NextLinkSelector { get; set; }
        public InArgument<bool> SendWindowMessages { get; set; }
        /// <summary>
        /// A plain bool, not an argument, so it is fixed at design time and cannot come from a
        /// variable.
        /// </summary>
        public bool SimulateClick { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
