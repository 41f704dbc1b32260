using System;
using System.ComponentModel;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Attributes
{
    /// <summary>
    /// Display name read from the package resources under the given key; the key itself when there is no entry.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        public LocalizedDisplayNameAttribute(string resourceKey) : base(resourceKey)
        { }

        public override string DisplayName => UiPath_UIAutomationNext.ResourceManager.GetString(DisplayNameValue) ?? DisplayNameValue;
    }
}
