using System;

namespace UiPath.UIAutomationNext.Attributes
{
    /// <summary>
    /// Gives an activity argument the default value that a new activity takes when the project has
    /// no setting for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UIAArgumentSettingAttribute : Attribute
    {
        public UIAArgumentSettingAttribute(object defaultValue)
        {
            DefaultValue = defaultValue;
        }

        public object DefaultValue { get; }
    }
}
