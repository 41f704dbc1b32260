/*
 * Turns an SAP framework value into the display name used in the wrong-framework error message.
 */
namespace UiPath.Core.Activities.Design.Designers.SAP
{
    internal static class SapSupportedFrameworkExtension
    {
        /// <summary>
        /// A value with no case here yields an empty string, so it would appear blank in the joined
        /// list of names.
        /// </summary>
        public static string ToFriendlyName(this SapSupportedFramework sapFramework) => sapFramework switch
        {
            SapSupportedFramework.WinGui => "SAP WinGui",
            SapSupportedFramework.WebGui => "SAP WebGui (SAP GUI for HTML)",
            SapSupportedFramework.Fiori => "SAP Fiori (UI5)",
            _ => string.Empty
        };
    }
}
