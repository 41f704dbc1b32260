/*
 * Interprets free text as a checkbox state and reports whether the text was recognised at all. The
 * three wrapper methods each take the text and the element identifier from a different place: the
 * matching element's source side, its target side, or the live value in an execution result. They
 * all pass these to TryInferCheckableValue, which does the actual check.
 */
using System;
using System.Linq;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services
{
    internal static class ExecutionHelper
    {
        /// <summary>
        /// These entries are compared after the input is trimmed and lowercased, so each entry must
        /// be lowercase.
        /// </summary>
        private static readonly string[] s_checkableIsChecked = { "true", "yes", "checked", "x" };
        private static readonly string[] s_checkableIsUnchecked = { "false", "no", "unchecked" };

        /// <summary>
        /// These match the first entry in each recognised set, so they parse back to the same
        /// state.
        /// </summary>
        public const string CheckableIsChecked = "true";
        public const string CheckableIsUnchecked = "false";

        public static bool TryInferCheckableSourceValue(SchemaMatchingElement element, out bool isChecked)
        {
            return TryInferCheckableValue(element.SourceElement?.Value, element.SourceElement?.GetIdentifier(), out isChecked);
        }

        public static bool TryInferCheckableDestinationValue(SchemaMatchingElement element, out bool isChecked)
        {
            return TryInferCheckableValue(element.TargetElement?.Value, element.TargetElement?.GetIdentifier(), out isChecked);
        }

        public static bool TryInferCheckableDestinationLiveValue(IExecutionContext context, FieldExecutionResult result, out bool isChecked)
        {
            return TryInferCheckableValue(result.TargetValue.Value, context.Matching.TargetElement?.GetIdentifier(), out isChecked);
        }

        public static bool TryInferCheckableValue(string value, string key, out bool isChecked)
        {
            // For example, " Yes " becomes "yes" and is checked. With key "Agree", "is agree" is
            // also checked. "maybe" matches nothing and returns false.
            isChecked = false;
            value = value?.Trim().ToLowerInvariant();
            // Null or blank text counts as a recognised unchecked state, so it returns true rather
            // than false.
            if (string.IsNullOrWhiteSpace(value))
            {
                isChecked = false;
                return true;
            }
            else if (s_checkableIsChecked.Contains(value) || $"is {key}".Equals(value, StringComparison.OrdinalIgnoreCase))
            {
                isChecked = true;
                return true;
            }
            else if (s_checkableIsUnchecked.Contains(value))
            {
                isChecked = false;
                return true;
            }

            // Unrecognised text leaves isChecked false as well, so callers must test the return
            // value to tell this case apart from a real unchecked state.
            return false;
        }
    }
}
