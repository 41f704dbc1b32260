using System;
using System.Activities;
using System.Activities.Expressions;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.Linq;

namespace UiPath.Core.Activities.Design
{
    public static partial class TargetHelper
    {
        /// <summary>
        /// Type arguments are compared for equality, so only out arguments of exactly these types
        /// are mapped.
        /// </summary>
        private static readonly Type[] s_elementTypes = { typeof(UiElement), typeof(Window), typeof(Browser) };

        /// <summary>
        /// The workflow's element variables, each with the activity that fills it: the classic
        /// activities hand their element (found element, window, browser) out through an out
        /// argument bound to a variable, and an activity whose selector names that variable works
        /// inside that element. A variable filled by more than one activity keeps the first one, in
        /// the order of the workflow.
        /// </summary>
        internal static Dictionary<string, Activity> GetObjectBrowser(ModelItem item)
        {
            // Names are compared ignoring case, so "Elem" and "elem" share one entry.
            var map = new Dictionary<string, Activity>(StringComparer.OrdinalIgnoreCase);
            var root = item?.Root?.GetCurrentValue();
            // Tracks objects already walked, so shared or cyclic references are visited once and
            // the recursion ends.
            var visited = new HashSet<object>();
            Visit(root, map, visited);
            return map;
        }

        private static void Visit(object value, Dictionary<string, Activity> map, HashSet<object> visited)
        {
            // Strings and value types hold no activities. A failed visited.Add means the object
            // was already seen.
            if (value == null || value is string || value.GetType().IsValueType || !visited.Add(value))
            {
                return;
            }

            if (value is Activity activity)
            {
                foreach (var name in GetElementVariableNames(activity))
                {
                    if (!map.ContainsKey(name))
                    {
                        map.Add(name, activity);
                    }
                }
            }

            // Only activities, delegates and collections are expanded further. Any other object is
            // dropped here.
            if (!(value is Activity) && !(value is ActivityDelegate) && !(value is System.Collections.IEnumerable))
            {
                return;
            }

            if (value is System.Collections.IEnumerable items)
            {
                foreach (var child in items)
                {
                    Visit(child, map, visited);
                }

                return;
            }

            foreach (var property in value.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                var type = property.PropertyType;
                // Only properties that can hold activities are read. Strings and arguments are
                // skipped even when enumerable.
                if (typeof(Activity).IsAssignableFrom(type) || typeof(ActivityDelegate).IsAssignableFrom(type)
                    || (typeof(System.Collections.IEnumerable).IsAssignableFrom(type) && type != typeof(string)
                        && !typeof(Argument).IsAssignableFrom(type)))
                {
                    object child;
                    // A getter that throws skips only that property, so the walk carries on.
                    try
                    {
                        child = property.GetValue(value);
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    Visit(child, map, visited);
                }
            }
        }

        /// <summary>
        /// The variables named by the activity's element out arguments.
        /// </summary>
        private static IEnumerable<string> GetElementVariableNames(Activity activity)
        {
            foreach (var property in activity.GetType().GetProperties())
            {
                var type = property.PropertyType;
                if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(OutArgument<>)
                    || !s_elementTypes.Contains(type.GetGenericArguments()[0]))
                {
                    continue;
                }

                // Only a plain name of letters, digits and underscores counts, so text such as
                // "elem.Parent" is ignored.
                if (property.GetValue(activity) is Argument argument && argument.Expression is ITextExpression expression
                    && IsVariableName(expression.ExpressionText))
                {
                    // Trimmed so the key is the bare variable name without surrounding spaces.
                    yield return expression.ExpressionText.Trim();
                }
            }
        }

        private static bool IsVariableName(string text) =>
            !string.IsNullOrWhiteSpace(text) && text.Trim().All(c => char.IsLetterOrDigit(c) || c == '_');
    }
}
