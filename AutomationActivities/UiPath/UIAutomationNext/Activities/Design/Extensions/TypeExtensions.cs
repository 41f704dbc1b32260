using System;
using System.ComponentModel;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    internal static class TypeExtensions
    {
        /// <summary>
        /// Returns the converter that TypeDescriptor finds for the type, including one named by a
        /// TypeConverter attribute.
        /// </summary>
        public static TypeConverter GetTypeConverter(this Type type) => TypeDescriptor.GetConverter(type);
    }
}
