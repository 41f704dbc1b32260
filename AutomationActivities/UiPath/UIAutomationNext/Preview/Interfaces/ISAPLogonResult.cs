using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Preview.Interfaces
{
    /// <summary>
    /// What an SAP logon opened: the window of the connection.
    /// </summary>
    internal interface ISAPLogonResult
    {
        IUiNodeX Window { get; }
    }
}
