using System;

namespace UiPath.UIAutomationNext.Activities.Design
{
    /// <summary>
    /// Checks that the UI automation activities the classic designers build on are loaded.
    /// </summary>
    internal static class UIANextPackageValidation
    {
        private const string ApplicationCardType = "UiPath.UIAutomationNext.Activities.NApplicationCard";

        public static bool IsInstalled()
        {
            return typeof(UIANextPackageValidation).Assembly.GetType(ApplicationCardType, false) != null;
        }
    }
}
