using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Preview.Interfaces;

namespace UiPath.UIAutomationNext.Models.ActivityActions
{
    /// <summary>
    /// The window of the SAP connection that a logon opened.
    /// </summary>
    internal class SAPLogonResult : ISAPLogonResult
    {
        public IUiNodeX Window { get; set; }
    }
}
