/*
 * Builds icon URIs by putting an icon key into a fixed template for this assembly's Themes/Icons
 * folder. The default is the keyboard icon, which special-key autocomplete and previews use.
 */
using System.Windows;
using UiPath.UIAutomationNext.Activities.Design.Themes;

namespace UiPath.UIAutomationNext.Activities.Design.Business
{
    static class SpecialKeysIconMapper
    {
        private const string SystemKeysIconUri = "uipath://UiPath.UIAutomationNext.Activities.Design;Themes/Icons/{0}";

        internal static string GetDefaultIcon()
        {
            return GetUriForIcon(IconKeys.KeyboardIcon);
        }
        
        internal static string GetUriForIcon(string icon)
        {
            return string.Format(SystemKeysIconUri, icon);
        }

    }
}
