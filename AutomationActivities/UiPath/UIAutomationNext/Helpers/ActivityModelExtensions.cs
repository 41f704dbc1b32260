using System.Collections.Generic;
using System.Linq;
using UiPath.Studio.Analyzer.Models;

namespace UiPath.UIAutomationNext.Helpers
{
    /// <summary>
    /// Reads the workflow analyzer's models of activities: their members by display name, their
    /// nested activities and the assembly and expression language they come with.
    /// </summary>
    internal static class ActivityModelExtensions
    {
        /// <summary>
        /// The simple name of the assembly of the activity's type, from its assembly-qualified name.
        /// </summary>
        public static string GetAssemblyName(this IActivityModel activity) =>
            activity.Type?.Split(',').ElementAtOrDefault(1)?.Trim();

        public static IArgumentModel GetArgument(this IActivityModel activity, string displayName) =>
            activity.Arguments.FindMember(displayName);

        public static IArgumentModel GetArgument(this IPropertyModel property, string displayName) =>
            property?.Arguments.FindMember(displayName);

        public static IPropertyModel GetProperty(this IActivityModel activity, string displayName) =>
            activity.Properties.FindMember(displayName);

        public static IPropertyModel GetProperty(this IPropertyModel property, string displayName) =>
            property.Properties.FindMember(displayName);

        public static IPropertyModel GetInternalProperty(this IActivityModel activity, string name) =>
            activity.InternalProperties.FindMember(name);

        public static IPropertyModel GetInternalProperty(this IPropertyModel property, string name) =>
            property.InternalProperties.FindMember(name);

        /// <summary>
        /// The expression of the argument of that display name, null when there is none.
        /// </summary>
        public static string GetArgumentValue(this IEnumerable<IArgumentModel> arguments, string displayName) =>
            arguments.FindMember(displayName)?.DefinedExpression;

        /// <summary>
        /// The value of the argument of that display name when it is a literal, else null.
        /// </summary>
        public static string GetArgumentValueIfLiteral(this IActivityModel activity, string displayName) =>
            activity.GetArgument(displayName).GetValueIfLiteral();

        public static string GetArgumentValueIfLiteral(this IPropertyModel property, string displayName) =>
            property.GetArgument(displayName).GetValueIfLiteral();

        /// <summary>
        /// The activity and every activity nested in it, parents before their children.
        /// </summary>
        public static IEnumerable<IActivityModel> GetActivities(this IActivityModel activity)
        {
            if (activity is null)
            {
                yield break;
            }

            yield return activity;
            foreach (var nested in activity.Children ?? Enumerable.Empty<IActivityModel>())
            {
                foreach (var descendant in nested.GetActivities())
                {
                    yield return descendant;
                }
            }
        }

        public static string GetExpressionLanguage(this IActivityModel activity) => activity.Context?.Project?.ExpressionLanguage;

        private static T FindMember<T>(this IEnumerable<T> members, string displayName) where T : IMemberModel =>
            members == null ? default : members.FirstOrDefault(m => m.DisplayName == displayName);

        private static string GetValueIfLiteral(this IArgumentModel argument) =>
            argument?.HasLiteralExpression == true ? argument.DefinedExpression : null;
    }
}
