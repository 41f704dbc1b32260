using System.Activities;

namespace UiPath.Core.Activities.SAP
{
    /// <summary>
    /// Opens a SAP connection from the SAP logon window.
    /// </summary>
    public class Logon : Activity
    {
        public InArgument<string> SAPLogonPath { get; set; }
        public InArgument<string> ConnectionName { get; set; }
        public InArgument<int> Retries { get; set; }
        public InArgument<int> DelayBetweenRetries { get; set; }
        public OutArgument<Window> Window { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
