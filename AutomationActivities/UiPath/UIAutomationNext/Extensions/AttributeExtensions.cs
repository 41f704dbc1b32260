using System;
using System.Linq;
using System.Reflection;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class AttributeExtensions
    {
        /// <summary>
        /// Changes in place the one value that an attribute of a single value holds (such as the
        /// flag of a Browsable attribute), so that what reads the attribute later sees the new
        /// value. Nothing changes when the attribute holds no field of the value's type, or more
        /// than one.
        /// </summary>
        public static bool SetValue(this Attribute attribute, object value)
        {
            if (attribute == null || value == null)
            {
                return false;
            }

            var fields = attribute.GetType()
                .GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Where(f => f.FieldType == value.GetType())
                .ToArray();
            if (fields.Length != 1)
            {
                return false;
            }

            fields[0].SetValue(attribute, value);
            return true;
        }
    }
}
