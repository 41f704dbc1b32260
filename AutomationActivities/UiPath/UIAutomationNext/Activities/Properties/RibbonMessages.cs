using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Properties
{
    /// <summary>
    /// The property categories that the activities name through this class; the strings are those
    /// of <see cref="UiPath_UIAutomationNext"/>, where the category attributes look them up.
    /// </summary>
    internal class RibbonMessages
    {
        internal static string CategoryCommon => UiPath_UIAutomationNext.CategoryCommon;
        internal static string CategoryInput => UiPath_UIAutomationNext.CategoryInput;
        internal static string CategoryOutput => UiPath_UIAutomationNext.CategoryOutput;
    }
}
