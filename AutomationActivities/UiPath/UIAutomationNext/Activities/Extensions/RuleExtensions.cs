/*
 * Looks up a rule parameter by key: an exact lookup first, then, only when caseSensitive is false,
 * a case-insensitive scan.
 */
using System.Linq;
using UiPath.Activities.RuntimeGovernance;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    internal static class RuleExtensions
    {
        public static IRuleParameter GetParameter(this IRule rule, string key, bool caseSensitive = true)
        {
            if (rule.Parameters.TryGetValue(key, out var parameter))
            {
                return parameter;
            }

            if (!caseSensitive)
            {
                // Returns the first case-insensitive match in enumeration order; with no match,
                // the default pair's Value is returned.
                return rule.Parameters.FirstOrDefault(p => key.Equals(p.Key, System.StringComparison.OrdinalIgnoreCase)).Value;
            }

            // After a failed lookup this holds the default value set by TryGetValue.
            return parameter;
        }
    }
}
