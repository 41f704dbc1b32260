using System;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;
using UiPath.Shared;
using UiPath.UIAutomationNext.Attributes;

namespace UiPath.UIAutomationNext.Activities.Design.Windows.ExtractData
{
    /// <summary>
    /// Converts between Enum and Localized versions of Enum.
    /// </summary>
    internal class EnumBindingSource : MarkupExtension
    {
        private Type _enumType;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumBindingSource" /> class.
        /// </summary>
        public EnumBindingSource()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumBindingSource" /> class.
        /// </summary>
        /// <param name="enumType">Type of the enum.</param>
        /// <param name="localized">if set to <c>true</c> [localized].</param>
        public EnumBindingSource(Type enumType, bool localized = false)
        {
            EnumType = enumType;
            Localized = localized;
        }

        /// <summary>
        /// Gets or sets the type of the enum.
        /// </summary>
        /// <value>
        /// The type of the enum.
        /// </value>
        public Type EnumType
        {
            get => _enumType;
            set
            {
                // Setting the same type again does nothing. Null is accepted here and rejected
                // only in ProvideValue.
                if (value == _enumType)
                    return;
                if (value != null)
                {
                    // A nullable enum such as MyEnum? passes, because the check runs on its
                    // underlying type.
                    Type enumType = Nullable.GetUnderlyingType(value) ?? value;
                    if (!enumType.IsEnum)
                        throw new ArgumentException("Type must be for an Enum.");
                }
                _enumType = value;
            }
        }

        public bool Localized { get; set; }

        /// <inheritdoc />
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (_enumType == null)
                throw new InvalidOperationException("The EnumType must be specified.");
            var actualEnumType = Nullable.GetUnderlyingType(_enumType) ?? _enumType;
            var enumValues = Enum.GetValues(actualEnumType);

            var enumValuesWithIndex = enumValues
                .Cast<object>()
                .Select(value =>
                {
                    // Members without DisplayIndex get index 0. OrderBy is stable, so ties keep
                    // the order that Enum.GetValues returned.
                    var index = (actualEnumType.GetField(actualEnumType.GetEnumName(value))?.GetCustomAttribute(typeof(DisplayIndexAttribute)) as DisplayIndexAttribute)?.Index ?? 0;
                    return new { Index = index, EnumValue = value };
                })
                .OrderBy(entry => entry.Index)
                .Select(entry => entry.EnumValue)
                .ToArray();

            // A plain enum type returns exactly its members, already sorted.
            if (Equals(actualEnumType, _enumType))
                return !Localized ? enumValuesWithIndex : LocalizedEnum.GetLocalizedValues(_enumType, enumValuesWithIndex);
            // A nullable type gets one extra leading slot, which stays at the enum's zero value.
            // For example, 3 members give length 4, with the members in slots 1 to 3.
            var nullableValues = Array.CreateInstance(actualEnumType, enumValuesWithIndex.Length + 1);
            enumValuesWithIndex.CopyTo(nullableValues, 1);
            return !Localized ? nullableValues : LocalizedEnum.GetLocalizedValues(_enumType, nullableValues);
        }
    }
}
