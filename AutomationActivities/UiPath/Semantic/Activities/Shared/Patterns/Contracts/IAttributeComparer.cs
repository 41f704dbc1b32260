/*
 * Declares how an optional actual attribute value is compared with an expected string under a
 * chosen condition. It also nests the enums for conditions, comparison strategies and pattern
 * types, whose serialized names come from their EnumMember attributes.
 */
using System.Runtime.Serialization;

using UiPath.UIAutomationCore;

namespace UiPath.Semantic.Activities.Shared.Patterns.Contracts
{
    internal interface IAttributeComparer
    {
        /// <summary>
        /// The actual value arrives wrapped in Optional, so the comparison can be given an absent
        /// value as well as a string.
        /// </summary>
        bool Compare(Condition condition, Optional<string> actual, string expected);

        public enum Condition
        {
            None,
            Equals,
            ClassContains,
            Contains,
            Exists,
            EndsWith,
            StartsWith,
            AnyOfClass
        }

        public enum CompareStrategy
        {
            Strict,
            IgnoreMissingAttributes,
        }

        public enum Type
        {
            [EnumMember(Value = "")]
            Generic,

            [EnumMember(Value = "http://uipath.org/patterns/driver.xsd")]
            Driver
        }
    }
}
