/*
 * Frameworks that SapSupportedFramework attributes can list on SAP designers.
 */
namespace UiPath.Core.Activities.Design.Designers.SAP
{
    internal enum SapSupportedFramework
    {
        WinGui,
        WebGui,
        Fiori
    }
}
