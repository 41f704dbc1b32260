using System;
using System.ComponentModel;
using System.Reflection;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    internal static class BrowsableAttributeExtensions
    {
        /// <summary>
        /// Looks up the compiler-generated backing field of the Browsable property; if the field is
        /// absent, BrowsableField is null and SetValue does nothing.
        /// </summary>
        private static readonly FieldInfo BrowsableField = typeof(BrowsableAttribute).GetField("<Browsable>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Sets the value of the Browsable field of the specified <see cref="BrowsableAttribute"/>.
        /// </summary>
        /// <param name="browsableAttribute">The <see cref="BrowsableAttribute"/> instance to modify.</param>
        /// <param name="value">The new value for the Browsable field.</param>
        public static void SetValue(Attribute browsableAttribute, bool value)
        {
            // This changes the shared attribute instance itself, so every reader of that attribute
            // object sees the new value.
            BrowsableField?.SetValue(browsableAttribute, value);
        }
    }
}
