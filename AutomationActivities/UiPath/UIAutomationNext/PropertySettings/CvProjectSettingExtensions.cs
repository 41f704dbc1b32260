using System;

namespace UiPath.UIAutomationNext.PropertySettings
{
    internal static class CvProjectSettingExtensions
    {
        private const string PreffixKey = "UiPath.CV.Activities.CvScope.";
        public static string GetKey(this CvProjectSetting setting)
        {
            // Keys are the prefix plus the enum member name, so renaming a member changes its
            // stored key; a value with no named member adds nothing after the prefix.
            return PreffixKey + Enum.GetName(typeof(CvProjectSetting), setting);
        }

        /// <summary>
        /// The key of the setting in the given section; in the CvScope section it is the key above.
        /// </summary>
        public static string GetKey(this CvProjectSetting setting, CvProjectSection section)
        {
            return "UiPath.CV.Activities." + section + "." + Enum.GetName(typeof(CvProjectSetting), setting);
        }
    }
}
