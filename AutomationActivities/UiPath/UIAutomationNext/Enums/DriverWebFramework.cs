/*
 * Web frameworks a driver can report; None is first, so default(DriverWebFramework) is None.
 */
namespace UiPath.UIAutomationNext.Enums
{
    internal enum DriverWebFramework
    {
        None,
        Default,
        SapFiori,
        Salesforce,
        SapWebGui,
        SapAriba
    }
}
