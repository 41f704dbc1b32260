/*
 * Marks a field with the extension install command and extension category given to its
 * constructor, exposed as read-only properties.
 */
using System;

namespace UiPath.UIAutomationNext.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    internal class ExtensionInstallAttribute : Attribute
    {
        public ExtensionInstallAttribute(Enums.ExtensionInstallCommand cmd, Enums.ExtensionCategory category)
        {
            InstallCommand = cmd;
            Category = category;
        }

        public Enums.ExtensionInstallCommand InstallCommand { get; }
        public Enums.ExtensionCategory Category { get; }
    }
}
