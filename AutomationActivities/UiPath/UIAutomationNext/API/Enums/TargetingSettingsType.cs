/*
 * Names the four kinds of targeting settings: web, desktop, SAP and Java.
 */
namespace UiPath.UIAutomationNext.API.Enums
{
    public enum TargetingSettingsType
    {
        Web,

        Desktop,

        Sap,

        Java,
    }
}
