using System;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// Mark a property of a strict activity with this attribute if it supports special keys.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SupportsSpecialKeysAttribute : Attribute { }
}
