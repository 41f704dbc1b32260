using UiPath.UIAutomationNext.Activities.Design.Windows;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    internal static class XmlEditorDialogExtensions
    {
        /// <summary>
        /// Help in the dialog opens the documentation of table extraction.
        /// </summary>
        public static void SetExtractDataHelpLink(this XmlEditorDialog dialog)
        {
            dialog.HelpLink = Documentation.GetUrl("table-extraction", DocumentationDomain.Studio);
        }
    }
}
