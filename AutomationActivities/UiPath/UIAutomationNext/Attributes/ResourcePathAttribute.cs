using System;

namespace UiPath.UIAutomationNext.Attributes
{
    /// <summary>
    /// Names the file, embedded in the package, that holds the resource an enum field stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal class ResourcePathAttribute : Attribute
    {
        public ResourcePathAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
