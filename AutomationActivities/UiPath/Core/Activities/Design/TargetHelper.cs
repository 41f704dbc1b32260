/*
 * Builds complete UI selectors for activities in the workflow designer. It walks from an activity
 * up through the activity that supplies its input element, or the container that encloses it, and
 * joins the partial selectors until a top-level one is reached. ComputeActivitySelector is the
 * recursive core. It reads the selector from a scope activity, a Selector property, a Target
 * property or a browser-opening activity, and resolves variable references through a
 * name-to-activity map from GetObjectBrowser. Other helpers classify activities by their place in
 * the model tree, write argument expressions, list in-scope variables of a type, adjust display
 * names and open context menus.
 */
using UiPath.Core.Activities.Design.Extensions;
using UiPath.Shared.Activities.Services;
using UiPath.UIAutomationCore.Contracts;
using System;
using System.Activities;
using System.Activities.Expressions;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using UiPath.Core.Activities.Design;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services;

namespace UiPath.Core.Activities.Design
{
    public static partial class TargetHelper
    {
        /// <summary>
        /// The service is resolved on the first call to GetSelectorValue and reused for every later
        /// call.
        /// </summary>
        private static readonly Lazy<IArgumentStringViewService> s_viewService = new Lazy<IArgumentStringViewService>(() => ServiceResolver.Instance.Get<IArgumentStringViewService>());

        /// <summary>
        /// Returns the activity that produced this activity's input element: the Element argument's
        /// expression text is looked up as a variable name, and the mapped activity is wrapped in a
        /// new ModelItem in the same editing context. Returns null if there is no Element property,
        /// it is not an InArgument&lt;UiElement&gt;, its expression is not textual, or the text is
        /// not an exact key in the map.
        /// </summary>
        private static ModelItem GetDefiningActivity(ModelItem activity, Dictionary<string, Activity> variableToActivityMap)
        {
            var uiElementProp = activity.Properties.Find(UiPathCommonFields.Element);
            if (uiElementProp == null)
                return null;

            var inArgument = uiElementProp.ComputedValue as InArgument<UiElement>;
            if (inArgument == null)
                return null;

            var uiElementExpression = inArgument.Expression as ITextExpression;
            if (uiElementExpression == null)
                return null;

            string variableName = uiElementExpression.ExpressionText;

            if (variableToActivityMap.ContainsKey(variableName))
            {
                var defActivity = variableToActivityMap[variableName];
                return ModelFactory.CreateItem(activity.GetEditingContext(), defActivity);
            }
            return null;
        }

        private static string ComputeActivitySelector(ModelItem activity, Dictionary<string, Activity> variableToActivityMap, int step = 0)
        {
            if (activity == null)
                return null;
            var currentActivityScopeSelector = activity.GetCurrentValue() as IScopeActivityCore;
            // The sources are tried in order: a scope activity's own selector, then a Selector
            // property, then the selector inside a Target property.
            InArgument<string> selectorArgument = currentActivityScopeSelector != null
                ? currentActivityScopeSelector.GetSelector()
                : GetSelectorFromSelector(activity) ?? GetSelectorFromTarget(activity);
            // An activity that defines the input element takes precedence over the enclosing
            // container as the parent.
            var parentActivity = GetDefiningActivity(activity, variableToActivityMap) ?? GetParentContainer(activity);
            // A browser activity's selector is computed from its Url and replaces any selector
            // argument.
            var selectorValue = GetSelectorFromBrowser(activity);

            if (selectorValue == null)
            {
                if (selectorArgument == null)
                {
                    // With no selector of its own, the activity's full selector is its parent's,
                    // or null when there is no parent.
                    return parentActivity == null ? null : ComputeActivitySelector(parentActivity, variableToActivityMap, step + 1);
                }
                selectorValue = GetSelectorValue(activity, selectorArgument, variableToActivityMap, step);
            }

            var selector = new Selector(selectorValue);

            // A top-level selector is already complete, so no parent prefix is added.
            if (selector.IsTopLevel())
            {
                return selectorValue;
            }

            if (parentActivity == null)
            {
                return null;
            }

            // The parent's full selector is prepended: a parent "<wnd app='x'/>" and a child
            // "<ctrl name='OK'/>" give "<wnd app='x'/><ctrl name='OK'/>". If the parent yields
            // null or whitespace, the whole result is null rather than a partial selector.
            var parentSelector = ComputeActivitySelector(parentActivity, variableToActivityMap);
            return string.IsNullOrWhiteSpace(parentSelector) ? null : string.Concat(parentSelector, selectorValue);
        }

        private static InArgument<string> GetSelectorFromSelector(ModelItem activity)
        {
            var selectorProperty = activity.Properties.Find("Selector");
            return selectorProperty?.ComputedValue as InArgument<string>;
        }

        private static InArgument<string> GetSelectorFromTarget(ModelItem activity)
        {
            var selectorProperty = activity.Properties.Find(UiPathCommonFields.TargetProperty);

            return (selectorProperty?.ComputedValue as Target)?.Selector;
        }

        private static string GetSelectorFromBrowser(ModelItem activity)
        {
            var browser = activity?.GetCurrentValue() as OpenBrowser;
            if (browser == null)
            {
                return null;
            }
            var url = activity.GetInArgumentValue<string>(UiPathCommonFields.Url);
            return browser.GetComputedSelector(url);
        }

        private static string GetSelectorValue(ModelItem activity, InArgument<string> selectorArgument, Dictionary<string, Activity> variableToActivityMap, int step)
        {
            // The string view from the service is preferred. The expression is inspected only when
            // that view is not a string.
            var selectorValue = s_viewService.Value.ArgumentToStringView(selectorArgument);

            if (selectorValue is string selStr)
            {
                return selStr;
            }

            // A non-text expression gives a literal's value, or null for any other expression
            // kind.
            if (!(selectorArgument.Expression is ITextExpression selectorExpression))
            {
                return (selectorArgument.Expression as Literal<string>)?.Value;
            }

            // A text expression is treated as a variable name, and the selector becomes the full
            // selector computed for the activity that defines that variable.
            if (!variableToActivityMap.ContainsKey(selectorExpression.ExpressionText))
            {
                return null;
            }

            var childActivity = variableToActivityMap[selectorExpression.ExpressionText];
            var computedChildActivity = ModelFactory.CreateItem(activity.GetEditingContext(), childActivity);
            return ComputeActivitySelector(computedChildActivity, variableToActivityMap, step + 1);
        }

        /// <summary>
        /// Full selector of the activity, with variable references resolved against the activities
        /// visible from it.
        /// </summary>
        public static string GetSelector(ModelItem activity)
        {
            var scopeActivities = GetObjectBrowser(activity);

            return ComputeActivitySelector(activity, scopeActivities);
        }

        public static string GetParentSelector(ModelItem childActivity)
        {
            var scopeActivities = GetObjectBrowser(childActivity);
            // For container activities, the parent is the activity that supplies their Element.
            // For others, it is the nearest enclosing container or scope.
            var isUiElement = typeof(IContainerActivity).IsAssignableFrom(childActivity.ItemType);

            return isUiElement
                ? ComputeActivitySelector(GetDefiningActivity(childActivity, scopeActivities), scopeActivities)
                : ComputeActivitySelector(GetParentContainer(childActivity), scopeActivities);
        }

        public static bool IsInContainer(ModelItem activity) => GetParentContainer(activity) != null;

        /// <summary>
        /// True only when the activity is the handler of an ActivityAction&lt;Anchor&gt; owned
        /// directly by an exact AnchorBase. Subclasses do not match, because the check uses type
        /// equality.
        /// </summary>
        public static bool IsAnchorAction(ModelItem activity) => activity != null
            && activity.Parent != null
            && activity.Parent.ItemType == typeof(ActivityAction<Anchor>)
            && activity.Parent.Parent != null
            && activity.Parent.Parent.ItemType == typeof(AnchorBase);

        /// <summary>
        /// Also requires that the action is the owner's TargetProvider value, which rules out other
        /// ActivityAction&lt;Anchor2Data&gt; children of the same AnchorContextAware.
        /// </summary>
        public static bool IsAnchor2Action(ModelItem activity) => activity != null
                                                                  && activity.Parent != null
                                                                  && activity.Parent.ItemType == typeof(ActivityAction<Anchor2Data>)
                                                                  && activity.Parent.Parent != null
                                                                  && activity.Parent.Parent.ItemType == typeof(AnchorContextAware)
                                                                  && activity.Parent.Parent.Properties["TargetProvider"].Value == activity.Parent;

        public static bool IsContainerActivity(ModelItem activity) => typeof(IContainerActivity).IsAssignableFrom(activity.ItemType);

        /// <summary>
        /// IsSubclassOf is false for the two base types themselves, so only derived trigger types
        /// count.
        /// </summary>
        public static bool IsTriggerActivity(ModelItem activity) => activity.ItemType.IsSubclassOf(typeof(SelectorTriggerActivityV2)) || activity.ItemType.IsSubclassOf(typeof(SelectorTriggerActivity));

        public static bool IsImageActivity(ModelItem activity) => activity.GetCurrentValue() is IImageActivity ;

        /// <summary>
        /// The search starts at the grandparent, so the immediate model parent is never tested. The
        /// first ancestor that is a container or a scope activity is returned.
        /// </summary>
        public static ModelItem GetParentContainer(ModelItem activity)
        {
            var parent = activity?.Parent?.Parent;
            while (parent != null)
            {
                if (typeof(IContainerActivity).IsAssignableFrom(parent.ItemType))
                {
                    return parent;
                }
                if (typeof(IScopeActivityCore).IsAssignableFrom(parent.ItemType))
                {
                    return parent;
                }
                parent = parent.Parent;
            }
            return null;
        }

        public static void SetInArgumentValue(ModelProperty property, string expression)
        {
            // Closes the generic type from GetTypeOfValue over the property's own type argument.
            // For an InArgument<string> property, it uses string.
            Type genericArgumentType = ArgumentFactoryHelper.GetTypeOfValue().MakeGenericType(property.PropertyType.GetGenericArguments());
            var argument = Activator.CreateInstance(genericArgumentType);
            dynamic value = property.ComputedValue;
            string currentText = "";
            // The dynamic read throws when the expression has no ExpressionText. It then falls
            // back to a Value property, as literals have. If that also fails, the exception
            // propagates.
            try
            {
                currentText = (value == null ? string.Empty : (string)value.Expression.ExpressionText);
            }
            catch
            {
                currentText = (value == null ? string.Empty : (string)value.Expression.Value);
            }

            // When the current text ends with "+" and optional whitespace, the new expression is
            // appended: "\"Hi \" + " plus "name" gives "\"Hi \" + name". Otherwise the text is
            // replaced.
            if (Regex.IsMatch(currentText, @"\s*[+]\s*$"))
            {
                ((dynamic)argument).ExpressionText = currentText + expression;
            }
            else
            {
                ((dynamic)argument).ExpressionText = expression;
            }

            // A new argument of the property's own type wraps the expression and replaces the
            // property value.
            var activity = Activator.CreateInstance(property.PropertyType);
            ((dynamic)activity).Expression = argument;
            property.SetValue(activity);
        }

        /// <summary>
        /// Maps each variable in scope of the exact type, or of Object when string is requested, to
        /// the display name of the activity that defines it, or to empty. Returns null when type is
        /// null or the item is not an Activity.
        /// </summary>
        public static Dictionary<string, string> GetVariables(ModelItem item, Type type)
        {
            if (type == null)
                return null;
            var activity = item.GetCurrentValue() as Activity;
            if (activity == null)
                return null;

            var currentVars = new List<string>();
            // Only properties whose direct base type is OutArgument are read. The variable names
            // bound to them are excluded from the result.
            foreach (var outItem in activity.GetType().GetProperties().Where(x => x.PropertyType.BaseType.Equals(typeof(OutArgument))))
            {
                dynamic prop = item.Properties[outItem.Name];
                if (prop.ComputedValue != null)
                {
                    currentVars.Add((string)prop.ComputedValue.Expression.ExpressionText);
                }
            }

            var modelParents = GetParents(item);
            IEnumerable<ModelItem> collection = new Collection<ModelItem>();

            // Concat is lazy, so the filter runs when the collection is enumerated below.
            // Variables come from the item itself first, then from each ancestor outward.
            foreach (var modelActivity in modelParents)
            {
                if (modelActivity.Properties["Variables"] != null)
                {
                    collection = collection.Concat(modelActivity.Properties["Variables"].Collection.Where(x =>
                    {
                        var name = x.Properties["Name"].ComputedValue.ToString();
                        if (currentVars.Contains(name))
                            return false;

                        var modelActivityType = x.ItemType.GetGenericArguments()[0];
                        if (modelActivityType.Equals(type))
                        {
                            return true;
                        }
                        if (type.Equals(typeof(string)) && modelActivityType.Equals(typeof(object)))
                        {
                            return true;
                        }

                        return false;
                    }));
                }
            }

            var vars = new Dictionary<string, string>();
            var scopeActivities = new Dictionary<string, Activity>();
            try
            {
                // If building the map fails, the message is logged and the empty map is kept, so
                // variables are still listed with empty values.
                scopeActivities = GetObjectBrowser(item);
            }
            catch (Exception e)
            {
                AppLog.Instance.Info(e.Message);
            }

            foreach (var iterator in collection)
            {
                var varName = ((dynamic)iterator.Properties["Name"].ComputedValue).ToString();
                var varValue = string.Empty;
                if (scopeActivities.ContainsKey(varName))
                {
                    varValue = scopeActivities[varName].DisplayName;
                }

                // An Object variable offered for a string gets ".ToString()" added to its key, so
                // "obj" becomes "obj.ToString()".
                if (type.Equals(typeof(string)) && ((Type)((dynamic)iterator.Properties["Type"]).ComputedValue).Equals(typeof(object)))
                {
                    varName += ".ToString()";
                }

                // Indexer assignment lets a later entry overwrite an earlier one with the same
                // key. Because inner scopes are enumerated first, an outer variable with the same
                // name replaces the inner entry.
                vars[varName] = varValue;
            }

            return vars;
        }

        /// <summary>
        /// Collects the item and its ancestors in order. It stops before an item with no parent or
        /// an ActivityBuilder, and neither is included.
        /// </summary>
        private static Collection<ModelItem> GetParents(ModelItem modelActivity)
        {
            var modelParents = new Collection<ModelItem>();
            while (modelActivity.Parent != null && !modelActivity.ItemType.Equals(typeof(ActivityBuilder)))
            {
                modelParents.Add(modelActivity);
                modelActivity = modelActivity.Parent;
            }
            return modelParents;
        }

        /// <summary>
        /// Changes the name only while it still equals the type's default name, appending a space
        /// and the element's friendly name. With a null node, only the trailing space is added.
        /// </summary>
        public static void UpdateDisplayName(ModelItem modelActivity, UiElement node)
        {
            var activityObject = modelActivity.GetCurrentValue() as Activity;
            var displayName = activityObject.GetType().DisplayName() ?? activityObject.GetType().FriendlyName().CleanDashUnderscore();
            var suffix = node == null ? string.Empty : node.GetFriendlyName(false);
            if (activityObject.DisplayName == displayName)
            {
                modelActivity.Properties["DisplayName"].SetValue(displayName + " " + suffix);
            }
        }

        public static void OpenContextMenu(ContextMenu contextMenu, UIElement sender)
        {
            // With no sender, the menu keeps its current placement target.
            if (sender != null)
            {
                contextMenu.PlacementTarget = sender;
            }
            contextMenu.IsOpen = true;
        }
    }
}
