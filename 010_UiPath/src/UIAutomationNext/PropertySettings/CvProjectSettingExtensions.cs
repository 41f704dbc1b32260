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
    }
}
