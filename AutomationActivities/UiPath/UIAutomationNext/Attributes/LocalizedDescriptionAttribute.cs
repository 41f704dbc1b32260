using System;
using System.ComponentModel;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Attributes
{
    /// <summary>
    /// Description read from the package resources under the given key; the key itself when there is no entry.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        public LocalizedDescriptionAttribute(string resourceKey) : base(resourceKey)
        { }

        public override string Description => UiPath_UIAutomationNext.ResourceManager.GetString(DescriptionValue) ?? DescriptionValue;
    }
}
