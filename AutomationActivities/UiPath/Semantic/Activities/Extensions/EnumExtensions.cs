using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class EnumExtensions
    {
        /// <summary>
        /// The name that the value's field shows, from its display name attribute; the value's
        /// own name when it has none.
        /// </summary>
        public static string GetDisplayName(this Enum value)
        {
            var attribute = value.GetType().GetField(value.ToString())?.GetCustomAttribute<System.ComponentModel.DisplayNameAttribute>();
            return attribute?.DisplayName ?? value.ToString();
        }

        /// <summary>
        /// The description that the value's field carries (a localized one reads the resources);
        /// null when it has none.
        /// </summary>
        public static string GetDescription(this Enum value) =>
            value.GetType().GetField(value.ToString())?.GetCustomAttribute<System.ComponentModel.DescriptionAttribute>()?.Description;

        /// <summary>
        /// Matches a name against each field's EnumMember value first, then the field name itself,
        /// so a serialized alias and the C# name both parse. The first match in field order wins.
        /// </summary>
        public static bool TryParseEnumWithAttributes<TEnum>(this string value, out TEnum result)
            where TEnum : struct
        {
            result = default;

            var type = typeof(TEnum);

            // Returns false with the default value for any non-enum struct instead of throwing.
            if (!type.IsEnum)
            {
                return false;
            }

            foreach (var field in type.GetFields())
            {
                var attribute =
                    Attribute.GetCustomAttribute(field, typeof(EnumMemberAttribute)) as EnumMemberAttribute;

                if (attribute != null && attribute.Value == value ||
                    field.Name == value)
                {
                    result = (TEnum)field.GetValue(null);
                    return true;
                }
            }

            return false;
        }
    }
}
