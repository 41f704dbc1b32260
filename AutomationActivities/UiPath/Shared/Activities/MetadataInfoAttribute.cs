using System;

namespace UiPath.Shared.Activities
{
    /// <summary>
    /// A key and value that the design host reads from a property's metadata; an activity can
    /// rekey it at design time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = true)]
    public class MetadataInfoAttribute : Attribute
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
