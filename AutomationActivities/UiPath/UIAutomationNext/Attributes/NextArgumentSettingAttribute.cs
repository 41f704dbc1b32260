using System;

namespace UiPath.UIAutomationNext.Attributes
{
    /// <summary>
    /// Names the project setting that gives an activity argument its value when the workflow leaves it unset.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NextArgumentSettingAttribute : Attribute
    {
        public NextArgumentSettingAttribute(string settingName)
        {
            SettingName = settingName;
        }

        public string SettingName { get; }
    }
}
