using System;
using System.Activities;
using System.Activities.Expressions;
using System.Activities.Presentation.Hosting;
using System.Activities.Presentation.Model;
using System.CodeDom;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using UiPath.Platform.Triggers;
using UiPath.Shared.Activities.Design.Extensions;
using UiPath.Shared.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Controls;
using UiPath.UIAutomationNext.Activities.Design.Designers;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using Size = System.Windows.Size;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    using Shared = UiPath.Shared;

    /// <summary>
    /// Represents a ModelItem extensions class.
    /// </summary>
    internal static class ModelItemExtensions
    {
        #region Private Fields

        private static readonly ModelItemService s_modelItemService = new ModelItemService();

        /// <summary>
        /// Lazy resolution defers the ServiceResolver lookup to first use, so the services need
        /// only be registered before the first call that needs them.
        /// </summary>
        private static readonly Lazy<IActivityFactoryService> s_activityFactoryService = new Lazy<IActivityFactoryService>(ServiceResolver.Get<IActivityFactoryService>);
        private static readonly Lazy<IObjectRepositoryDropService> s_objectRepositoryDropService = new Lazy<IObjectRepositoryDropService>(ServiceResolver.Get<IObjectRepositoryDropService>);
        private static readonly Lazy<IUIAutomationScopeProviderService> s_scopeProviderService = new Lazy<IUIAutomationScopeProviderService>(ServiceResolver.Get<IUIAutomationScopeProviderService>);

        private const string LiteralValueProperty = "Value";
        private const string InArgumentExpressionProperty = "Expression";

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Gets app card auto added for target.
        /// </summary>
        public static ITargetBase AppCardAutoAddedForTarget { get; private set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Gets children based on filter parameter.
        /// </summary>
        /// <param name="root">The root model item.</param>
        /// <param name="filter">The filter to apply.</param>
        /// <returns>An IEnumerable containing the model items.</returns>
        public static IEnumerable<ModelItem> GetChildren(this ModelItem root, Func<ModelItem, bool> filter)
        {
            return s_modelItemService.GetChildren(root, filter);
        }

        /// <summary>
        /// Gets closest parent matching the parentFilter criteria.
        /// </summary>
        /// <param name="modelItem">The model item.</param>
        /// <param name="parentFilter">The filter parent.</param>
        /// <returns>A model item parent.</returns>
        public static ModelItem GetParent(this ModelItem modelItem, Func<ModelItem, bool> parentFilter)
        {
            return s_modelItemService.GetParent(modelItem, parentFilter);
        }

        /// <summary>
        /// Gets the value of the closest parent activity of type T, or null when none holds the item.
        /// </summary>
        public static T GetParentActivityValue<T>(this ModelItem modelItem) where T : class
        {
            return modelItem.GetParent(parent => parent.GetCurrentValue() is T)?.GetCurrentValue() as T;
        }

        /// <summary>
        /// Gets the closest parent activity of type T of a collection, or null when none holds it.
        /// </summary>
        public static ModelItem GetParentActivity<T>(this ModelItemCollection collection) where T : class
        {
            return collection.GetParent(parent => parent.GetCurrentValue() is T);
        }

        /// <summary>
        /// Gets all the parents matching the parentFilter criteria.
        /// </summary>
        /// <param name="modelItem">The model item.</param>
        /// <param name="parentFilter">The filter parent.</param>
        /// <returns>An IEnumerable containing the parents.</returns>
        public static IEnumerable<ModelItem> GetParents(this ModelItem modelItem, Func<ModelItem, bool> parentFilter)
        {
            return s_modelItemService.GetParents(modelItem, parentFilter);
        }

        /// <summary>
        /// Determines whether a model item is within trigger scope.
        /// </summary>
        /// <param name="modelItem">The model item.</param>
        /// <returns>True or false.</returns>
        public static bool IsInTriggerScope(this ModelItem modelItem)
        {
            // Checks the grandparent, not the parent. Any null along the chain gives false.
            return modelItem?.Parent?.Parent?.ItemType?.GetInterfaces()?.Any(i => i == typeof(ITriggerScope)) ?? false;
        }

        /// <summary>
        /// Gets scope variable collection.
        /// </summary>
        /// <param name="modelItem">The model item.</param>
        /// <returns>An model item containing the scope variable collection.</returns>
        public static ModelItemCollection GetScopeVariableCollection(this ModelItem modelItem)
        {
            // Returns the nearest Variables collection, starting with the item itself and walking
            // up. Returns null when no item on the chain has one.
            return GetVariableCollections(modelItem).FirstOrDefault();
        }

        /// <summary>
        /// Gets all scope variables.
        /// </summary>
        /// <param name="modelItem">The model item containing the scope variables.</param>
        /// <returns>An IEnumerable containing the scope variables.</returns>
        public static IEnumerable<ModelItem> GetScopeVariables(this ModelItem modelItem)
        {
            // Enumeration is lazy and goes from the nearest scope outward. A name seen first hides
            // later ones, so inner variables shadow outer ones, and variables shadow delegate
            // arguments of the same name.
            var uniqueVariableNames = new HashSet<string>();

            // search variable collections for variables
            using var variableCollectionEnumerator = GetVariableCollections(modelItem).GetEnumerator();
            while (variableCollectionEnumerator.MoveNext())
            {
                using var variableEnumerator = variableCollectionEnumerator.Current.GetEnumerator();
                while (variableEnumerator.MoveNext())
                {
                    // add variable in list of variables if it does not exist already
                    if (variableEnumerator.Current?.GetCurrentValue() is Variable variable &&
                        variable.Name is not null &&
                        uniqueVariableNames.Add(variable.Name))
                    {
                        yield return variableEnumerator.Current;
                    }
                }
            }

            // search delegate in arguments for variables
            using var delegateInArgumentEnumerator = GetDelegateInArguments(modelItem).GetEnumerator();
            while (delegateInArgumentEnumerator.MoveNext())
            {
                if (delegateInArgumentEnumerator.Current?.GetCurrentValue() is DelegateInArgument delegateInArgument &&
                    !string.IsNullOrWhiteSpace(delegateInArgument.Name) &&
                    uniqueVariableNames.Add(delegateInArgument.Name))
                {
                    yield return delegateInArgumentEnumerator.Current;
                }
            }
        }

        /// <summary>
        /// Gets scope arguments.
        /// </summary>
        /// <param name="modelItem">The model item.</param>
        /// <returns>An IEnumerable containing the model items.</returns>
        public static IEnumerable<ModelItem> GetScopeArguments(this ModelItem modelItem)
        {
            // Arguments live on the root's "Properties" collection. A null item throws
            // InvalidOperationException, but only when enumeration starts, since this is an
            // iterator.
            var argumentsModelItemCollection = (modelItem?.Root ?? modelItem ?? throw new InvalidOperationException()).Properties["Properties"]?.Collection;
            if (argumentsModelItemCollection is null)
            {
                yield break;
            }

            foreach (var argument in argumentsModelItemCollection)
            {
                yield return argument;
            }
        }

        /// <summary>
        /// Gets value for a property.
        /// </summary>
        /// <typeparam name="T">The type of the property value.</typeparam>
        /// <param name="modelItem">The model item.</param>
        /// <param name="propertyName">The name of the property to get values from.</param>
        /// <returns>The property value.</returns>
        public static T GetValue<T>(this ModelItem modelItem, string propertyName)
        {
            var property = modelItem?.Properties[propertyName];
            // The computed value is cast directly. A value of another type throws, and so does a
            // null value when T is a value type.
            return property is null ? default : (T)property.ComputedValue;
        }

        /// <summary>
        /// Sets value for a property.
        /// </summary>
        /// <param name="modelItem">The model item.</param>
        /// <param name="propertyName">The name of the property to set values into.</param>
        /// <param name="value">The value to apply.</param>
        /// <returns>True if success.</returns>
        public static bool SetValue(this ModelItem modelItem, string propertyName, object value)
        {
            var property = modelItem?.Properties[propertyName];
            if (property is null)
            {
                return false;
            }

            property.SetValue(value);
            return true;
        }

        /// <summary>
        /// Toggles a property value.
        /// </summary>
        /// <param name="modelItem">The model item.</param>
        /// <param name="propertyName">The name of the property to toggle value.</param>
        /// <returns>True if success.</returns>
        public static bool ToggleValue(this ModelItem modelItem, string propertyName)
        {
            if (modelItem is null)
            {
                return false;
            }

            // The property's current value is read as a bool and the negation written back. The
            // result is false when the property is missing.
            var value = GetValue<bool>(modelItem, propertyName);
            return SetValue(modelItem, propertyName, !value);
        }

        /// <summary>
        /// Gets the variables provider.
        /// </summary>
        /// <param name="modelItem">The model item.</param>
        /// <returns>An variable provider.</returns>
        public static IVariablesProvider GetVariablesProvider(this ModelItem modelItem)
        {
            return modelItem is null ? null : new DesignVariablesProvider(modelItem);
        }

        /// <summary>
        /// Tries to get variable information.
        /// </summary>
        /// <param name="modelItem">The model item.</param>
        public static bool TryGetVariableInfo(this ModelItem modelItem, out VariableInfo variable)
        {
            variable = null;

            // Tried in this order: workflow variable, then dynamic activity argument, then
            // delegate argument. Any other value gives false with a null result.
            if (modelItem?.GetCurrentValue() is Variable designTimeVariable)
            {
                return TryConvertVariableToVariableInfo(designTimeVariable, modelItem, out variable);
            }

            if (modelItem?.GetCurrentValue() is DynamicActivityProperty designTimeArgument)
            {
                return TryConvertArgumentToVariableInfo(designTimeArgument, modelItem, out variable);
            }

            if (modelItem?.GetCurrentValue() is DelegateInArgument designTimeDelegate)
            {
                return TryConvertDelegateInArgumentToVariableInfo(designTimeDelegate, modelItem, out variable);
            }

            return false;
        }

        /// <summary>
        /// Wraps a target activity in a new app card when it needs one. Returns true only when a
        /// card was created.
        /// </summary>
        public static bool EnsureApplicationCard(this ModelItem modelItem)
        {
            if (!Features.AutoCreateApplicationCard)
            {
                return false;
            }

            // Skips the target when it is not a target, no longer needs initialization, or is the
            // target last handled here. A target is therefore processed at most once in a row.
            if (modelItem?.GetCurrentValue() is not ITargetBase target || !target.RequiresInitialization || target == AppCardAutoAddedForTarget)
            {
                return false;
            }

            if (target.GetActivityOptions().IsAppCardOptional)
            {
                return false;
            }

            // The target is recorded before the scope check. A target that already has an
            // enclosing scope is therefore also skipped on the next call.
            AppCardAutoAddedForTarget = target;
            if (s_scopeProviderService.Value.GetClosestScope(modelItem) is not null)
            {
                return false;
            }

            // A parent with an Activities collection is preferred. Without one, the item is
            // swapped within its direct parent's property.
            var sequence = s_modelItemService.GetParentActivityContainingProperty<Collection<Activity>>("Activities", modelItem);
            return sequence is not null
                ? EnsureApplicationCardCreateElementInSequence(modelItem, sequence)
                : EnsureApplicationCardCreateElementInHostBlock(modelItem, modelItem.Parent);
        }

        /// <summary>
        /// Replaces the item inside its sequence with a new app card and moves the item into the
        /// card. The steps share one edit scope, so the swap is a single change in the designer.
        /// </summary>
        private static bool EnsureApplicationCardCreateElementInSequence(ModelItem modelItem, ModelItem sequence)
        {
            var modelItemCollection = sequence.Properties["Activities"]?.Collection;
            if (modelItemCollection == null)
            {
                return false;
            }

            // A result of -1 means the item is not a direct member of this Activities collection
            // but sits deeper inside the sequence. The host-block path then swaps it within its
            // own parent, using the sequence only to open the edit scope.
            var modelItemIndex = modelItemCollection.IndexOf(modelItem);
            if (modelItemIndex == -1)
            {
                return EnsureApplicationCardCreateElementInHostBlock(modelItem, sequence);
            }

            var appCard = CreateApplicationCard(modelItem);
            using var modelChange = sequence.BeginEdit();

            // replace the old element with app card, by inserting the app card at the right position, and remove the old element
            var addedActivity = modelItemCollection.Insert(modelItemIndex, appCard);
            modelItemCollection.Remove(modelItem);

            // insert back the old element in the containing element
            InsertActivityIntoApplicationCard(addedActivity, modelItem);
            modelChange.Complete();
            return true;
        }

        /// <summary>
        /// Used when the item is held by a single property of its parent rather than by a
        /// collection. It swaps the property value to the card, then moves the item into the card.
        /// </summary>
        private static bool EnsureApplicationCardCreateElementInHostBlock(ModelItem modelItem, ModelItem sequence)
        {
            using var modelChange = sequence.BeginEdit();

            // search the property that holds the current property
            var property = modelItem.Parent.Properties.FirstOrDefault(prop => prop.Value == modelItem);
            if (property == null)
            {
                return false;
            }

            // create the app card and set the property to the app card before inserting the activity inside
            var appCard = CreateApplicationCard(modelItem);
            var addedActivity = property.SetValue(appCard);
            // This path sets the new card's DisplayName explicitly from the card instance. The
            // sequence path does not set it.
            addedActivity.Properties[nameof(Activity.DisplayName)]?.SetValue(appCard.GetDisplayName());

            // insert back the old element in the containing element
            InsertActivityIntoApplicationCard(addedActivity, modelItem);
            modelChange.Complete();
            return true;
        }

        private static void InsertActivityIntoApplicationCard(ModelItem applicationCardModelItem, ModelItem modelItem)
        {
            var eventArgument = modelItem.GetCurrentValue();
            // Each link of Body, Handler, Activities is null-conditional. If the card has no such
            // path, nothing is added.
            applicationCardModelItem.Properties["Body"]?.Value?.Properties["Handler"]?.Value?.Properties["Activities"]?.Collection?.Add(eventArgument);
        }

        /// <summary>
        /// A card starts with the factory defaults. It only takes a TargetApp when the item's
        /// Target.Reference is a string that resolves to an object repository parent, and that
        /// reference is then registered with the drop service.
        /// </summary>
        private static NApplicationCard CreateApplicationCard(ModelItem modelItem)
        {
            var card = s_activityFactoryService.Value.CreateApplicationCard();
            if (modelItem?.Properties["Target"]?.Value?.Properties["Reference"]?.Value?.GetCurrentValue() is string referenceText &&
                s_objectRepositoryDropService.Value.GetParent(referenceText, true) is { } reference)
            {
                card.TargetApp = reference.GetTargetApp();
                s_objectRepositoryDropService.Value.Register(reference);
            }

            return card;
        }

        /// <summary>
        /// Gets property display name.
        /// </summary>
        /// <param name="modelItem">The model item.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>A string containing the display name.</returns>
        public static string GetPropertyDisplayName(this ModelItem modelItem, string propertyName)
        {
            if (propertyName is null)
            {
                return null;
            }

            var modelProperty = modelItem?.Properties[propertyName];
            if (modelProperty is null)
            {
                return null;
            }

            return modelProperty.Attributes.OfType<DisplayNameAttribute>().FirstOrDefault()?.DisplayName;
        }

        /// <summary>
        /// Gets an activity default display name.
        /// </summary>
        /// <param name="modelItem">The model item.</param>
        /// <returns>A string containing the default activity display name.</returns>
        public static string GetActivityDefaultDisplayName(this ModelItem modelItem)
        {
            var itemType = modelItem?.ItemType;
            return itemType is null ? null : itemType.GetDisplayName();
        }

        /// <summary>
        /// Gets the activity display name.
        /// </summary>
        /// <param name="modelItem">The activity model item.</param>
        /// <returns>A string containing the display name.</returns>
        public static string GetDisplayName(this ModelItem modelItem)
        {
            return modelItem?.Properties[nameof(Activity.DisplayName)]?.ComputedValue as string;
        }

        /// <summary>
        /// Gets the target display name, only if the display name does not exist or the display was not changed.
        /// </summary>
        /// <param name="modelItem">The activity model item.</param>
        /// <param name="displayName">Target activity display name.</param>
        /// <returns>A string containing the display name.</returns>
        public static string TryGetTargetDisplayName(this ModelItem modelItem, string displayName = null)
        {
            displayName ??= modelItem?.GetDisplayName();
            if (displayName.IsNullOrEmpty())
            {
                return null;
            }

            var defaultActivityDisplayName = (modelItem.GetCurrentValue() as Activity)?.GetDisplayName();
            return displayName.TryGetTargetDisplayName(defaultActivityDisplayName);
        }

        /// <summary>
        /// Sets the activity display name.
        /// </summary>
        /// <param name="modelItem">The activity model item.</param>
        /// <param name="displayName">The target activity display name.</param>
        public static void SetDisplayName(this ModelItem modelItem, string displayName)
        {
            modelItem?.Properties[nameof(Activity.DisplayName)]?.SetValue(displayName);
        }

        /// <summary>
        /// Updates the activity display name by setting a default display name.
        /// </summary>
        /// <param name="modelItem">The activity model item.</param>
        /// <param name="targetAnchorable">The target anchorable with a specific friendly name.</param>
        public static void UpdateDisplayName(this ModelItem modelItem, ITargetAnchorable targetAnchorable)
        {
            modelItem?.SetDisplayName(modelItem.GetDisplayName(targetAnchorable));
        }

        /// <summary>
        /// Updates the activity display name by setting a default display name.
        /// </summary>
        /// <param name="modelItem">The activity model item.</param>
        /// <param name="displayName">The provided display name.</param>
        public static void UpdateDisplayName(this ModelItem modelItem, string displayName)
        {
            var activity = modelItem.GetCurrentValue() as Activity;
            // Format is "<activity display name> - <escaped name>". For example, "Click" and
            // "Submit" give "Click - Submit", with the passed name escaped for XAML first.
            modelItem.SetDisplayName($"{activity.GetDisplayName()} - {displayName.ToSafeXaml()}");
        }

        /// <summary>
        /// Gets the default display name for a an activity with <see cref="ITargetAnchorable"/>.
        /// </summary>
        /// <param name="modelItem">The activity model item.</param>
        /// <param name="targetAnchorable">The target anchorable with a specific friendly name.</param>
        /// <returns>A string containing the display name.</returns>
        public static string GetDisplayName(this ModelItem modelItem, ITargetAnchorable targetAnchorable)
        {
            if (modelItem?.GetCurrentValue() is not Activity activity)
            {
                return null;
            }

            var selectionActivityType = modelItem.ItemType.ToSelectionActivityType();
            return targetAnchorable.GetDisplayName(activity, selectionActivityType);
        }

        /// <summary>
        /// Gets the default display name for a an activity with <see cref="ITargetAnchorable"/>.
        /// </summary>
        /// <param name="targetAnchorable">The target anchorable with a specific friendly name.</param>
        /// <param name="activity">The activity model item.</param>
        /// <param name="selectionActivityType"> Activity selection type. eg: Native, Window, File.</param>
        /// <returns>A string containing the display name.</returns>
        /// <remarks>Used in different contexts where we need to set the DisplayName </remarks>
        public static string GetDisplayName(this ITargetAnchorable targetAnchorable, Activity activity, SelectionActivityType selectionActivityType)
        {
            // The "prefix" is appended after the activity name. For example, "Click" and "'Login'"
            // give "Click 'Login'". A blank prefix gives the activity name alone.
            var prefix = targetAnchorable.GetDisplayName(selectionActivityType);
            var activityDisplayName = activity.GetDisplayName();
            return string.IsNullOrWhiteSpace(prefix) ? activityDisplayName : $"{activityDisplayName} {prefix}";
        }

        /// <summary>
        /// Determines whether a model item display name is auto generated.
        /// </summary>
        /// <param name="modelItem">The model item.</param>
        /// <returns>True or false.</returns>
        public static bool IsDisplayNameAutoGenerated(this ModelItem modelItem)
        {
            return modelItem?.Properties["IsDisplayNameAuto"]?.ComputedValue is bool isDisplayNameAuto && isDisplayNameAuto;
        }

        /// <summary>
        /// Sets is display name auto generated.
        /// </summary>
        /// <param name="modelItem">The model item.</param>
        /// <param name="value">True or false.</param>
        public static void SetIsDisplayNameAutoGenerated(this ModelItem modelItem, bool value)
        {
            modelItem?.Properties["IsDisplayNameAuto"]?.SetValue(value);
        }

        /// <summary>
        /// Determines whether the activity of a model item requires initialization.
        /// </summary>
        /// <param name="modelItem">The model item.</param>
        /// <returns>True or false.</returns>
        public static bool ActivityRequiresInitialization(this ModelItem modelItem)
        {
            if (modelItem?.GetCurrentValue() is ITargetBase target)
            {
                return target.RequiresInitialization;
            }

            return false;
        }

        /// <summary>
        /// Sets <see cref="ITargetBase.RequiresInitialization"/> to <see langword="false"/> if the current value of the target is not <see langword="false"/>.
        /// </summary>
        /// <param name="modelItem">The model item.</param>
        /// <returns>True if the value was changed.</returns>
        public static bool DisableRequiresInitialization(this ModelItem modelItem)
        {
            // Returns true only when the flag actually changed from true to false.
            if (modelItem?.GetCurrentValue() is not ITargetBase baseTarget)
            {
                return false;
            }

            if (!baseTarget.RequiresInitialization)
            {
                return false;
            }

            baseTarget.RequiresInitialization = false;
            return true;
        }

        /// <summary>
        /// Updates the activity display name by setting a default display name.
        /// </summary>
        /// <param name="modelItem">The activity model item.</param>
        /// <param name="model">The model item for which to display the name.</param>
        /// <param name="isRemote">Determines whether the element is remote or not.</param>
        /// <returns>The update display name.</returns>
        public static string UpdateDisplayName(this ModelItem modelItem, ITargetApp model, bool isRemote)
        {
            var displayName = modelItem.GetDisplayName(model, isRemote);
            modelItem.SetDisplayName(displayName);
            modelItem.SetIsDisplayNameAutoGenerated(true);

            return displayName;
        }

        /// <summary>
        /// Gets the default display name for an activity with <see cref="ITargetApp"/>.
        /// </summary>
        /// <param name="modelItem">The activity model item.</param>
        /// <param name="model">The application or object repository reference.</param>
        /// <param name="isRemote">Determines whether the element is remote or not.</param>
        public static string GetDisplayName(this ModelItem modelItem, ITargetApp model, bool isRemote)
        {
            if (modelItem?.GetCurrentValue() is not Activity activity)
            {
                return null;
            }

            // A non-blank selector takes the name from the app model. Otherwise the activity's own
            // display name is used.
            if (!string.IsNullOrWhiteSpace(model?.Selector))
            {
                return model.GetDisplayName(isRemote);
            }

            return activity.GetDisplayName();
        }

        /// <summary>
        /// Gets the friendly name for an activity with <see cref="ITargetAnchorable"/>.
        /// </summary>
        /// <param name="targetToSet">The anchorable to get the display name from.</param>
        /// <param name="activityType">Activity selection type. eg: Native, Window, File.</param>
        /// <returns>A string containing the display name.</returns>
        public static string GetDisplayName(this ITargetAnchorable targetToSet, SelectionActivityType activityType)
        {
            if (targetToSet is null)
            {
                return null;
            }

            // Semantic activities always use the target's own friendly name and never look at
            // anchors.
            if (activityType.IsSemanticActivity())
            {
                return targetToSet.FriendlyName;
            }

            // Targets that are not of these element types use the friendly name of a file or unknown anchor when one exists
            var hasOwnFriendlyName = targetToSet.ElementType is UIElementType.Window or UIElementType.File or UIElementType.Form;
            // Click and SetText ignore the element-type rule, so even Window, File or Form targets
            // check the anchor first for them.
            if (activityType is SelectionActivityType.Click or SelectionActivityType.SetText)
            {
                // Click and Type activities always look at the anchor first
                hasOwnFriendlyName = false;
            }

            if (!hasOwnFriendlyName)
            {
                var anchor = targetToSet.GetAnchors()?.FirstOrDefault();
                // && binds tighter than ||. The first anchor's name is used when the anchor is
                // non-null with type File, or when its type is Unknown; ?. keeps the second test
                // safe when there is no anchor.
                if (anchor is not null && anchor.ElementType == UIElementType.File || anchor?.ElementType == UIElementType.Unknown)
                {
                    return anchor.FriendlyName;
                }
            }

            return targetToSet.FriendlyName;
        }

        /// <summary>
        /// Gets the value of <see cref="ModelItem"/>.IsSelected.
        /// </summary>
        /// <param name="modelItem">The model item.</param>
        /// <returns>The <see cref="ModelItem"/>.IsSelected value.</returns>
        public static bool? IsSelected(this ModelItem modelItem)
        {
            // Returns three states. The view's IsSelected is read dynamically, false means the
            // item has no view, and null means reading it threw.
            try
            {
                if (modelItem?.View is not null)
                {
                    dynamic modelItemAsDynamic = modelItem.View;
                    return modelItemAsDynamic.IsSelected;
                }

                // Return false if the item has no view.
                return false;
            }
            catch (Exception ex)
            {
                // Log the exception.
                ex.Trace(TraceEventType.Error);
                return null;
            }
        }

        /// <summary>
        /// Saves the scope given with the indicated key in the Target property of the model item.
        /// </summary>
        /// <param name="modelItem">The model item for which to update the values.</param>
        /// <param name="scope">The scope to save on the Target.</param>
        /// <param name="scopeIdentityKey">The key of the scope identity information to update on the target. If <see langword="null"/> is provided it will use the default identity key.</param>
        public static void SaveScope(this ModelItem modelItem, IUIAutomationScopeDesignInfo scope, string scopeIdentityKey = null)
        {
            if (modelItem?.GetCurrentValue() is not ITargetBase target)
            {
                return;
            }

            // A null key picks the target's default scope identity.
            var scopeIdentity = target.GetScopeIdentityByKey(scopeIdentityKey);

            // Reset scope
            if (scope is null)
            {
                modelItem.SetIfChanged(scopeIdentity.ScopeIdentifierPropertyName, null);
                modelItem.SetIfChanged(scopeIdentity.InScopePropertyName, null);
                return;
            }

            // Assign scope identifier and scope interaction mode
            modelItem.SetIfChanged(scopeIdentity.ScopeIdentifierPropertyName, scope.ScopeGuid);
            // Only identifier-variable scopes store the scope guid as a value argument in the
            // in-scope property. Other scopes clear it.
            if (scope.IsIdentifierVariable)
            {
                var scopeGuidSelector = Shared.Activities.Services.ArgumentFactoryHelper.CreateValueArgument<object>(scope.ScopeGuid);
                modelItem.SetValue(scopeIdentity.InScopePropertyName, scopeGuidSelector);
            }
            else
            {
                modelItem.SetIfChanged(scopeIdentity.InScopePropertyName, null);
            }
        }

        public static void AddSpecialKey(this ModelItem modelItem, string propertyName, string key)
        {
            if (string.IsNullOrWhiteSpace(key) || modelItem is null)
            {
                return;
            }

            // Blank keys and a null item are ignored above. The key is trimmed before conversion,
            // so surrounding spaces never reach the expression.
            key = key.Trim();

            var expressionText = s_modelItemService.GetExpressionText(modelItem.Properties[propertyName]?.Value);
            // A non-empty expression text is extended and stored as a value argument. Otherwise
            // the literal text is extended and stored as a literal argument.
            if (!string.IsNullOrWhiteSpace(expressionText))
            {
                expressionText = UpdateExpressionTextValue(expressionText, key);
                var argument = Shared.Activities.Services.ArgumentFactoryHelper.CreateValueArgument<string>(expressionText);
                modelItem.Properties[propertyName]?.SetValue(argument);
                return;
            }

            s_modelItemService.TryGetLiteralValue<string>(modelItem.Properties[propertyName]?.Value, out var value);
            // A missing or non-literal value starts from an empty string, so the result is just
            // the converted key.
            value ??= string.Empty;
            modelItem.Properties[propertyName]?.SetValue(Shared.Activities.Services.ArgumentFactoryHelper.CreateLiteralArgument<string>(value + key.ToSpecialKey()));
        }

        /// <summary>
        /// Gets the designer of the provided element, when either the view is an <see cref="IActivityScopeAwareDesigner"/>, or the property <see cref="ModelItem.View"/> is an <see cref="IActivityScopeAwareDesigner"/>.
        /// </summary>
        /// <param name="modelItem">The model item for which the designer is obtained.</param>
        /// <returns>An <see cref="IActivityScopeAwareDesigner"/> if there is one, <see langword="null"/> otherwise.</returns>
        public static IActivityScopeAwareDesigner GetDesigner(this ModelItem modelItem)
        {
            // The item's own view wins. Otherwise a target's associated view is used, so targets
            // can be reached even when their own view is not a scope-aware designer.
            if (modelItem?.View is IActivityScopeAwareDesigner directDesigner)
            {
                return directDesigner;
            }
            else if (modelItem?.GetCurrentValue() is TargetBase target && target.GetAssociatedView() is IActivityScopeAwareDesigner associatedDesigner)
            {
                return associatedDesigner;
            }

            return null;
        }

        /// <summary>
        /// Get the child elements of the provided app card, and if the child implements <see cref="IActivityScopeAwareDesigner"/> then it applies the action on the designer.
        /// </summary>
        /// <param name="appCard">The app card model item for which to update the children.</param>
        /// <param name="updateAction">The update action to apply on the children.</param>
        public static void UpdateChildren(this ModelItem appCard, Action<IActivityScopeAwareDesigner> updateAction)
        {
            // Get the app card children
            appCard.GetChildren(_ => true).ForEach(m =>
            {
                // Get the designer of the child element
                if (m.GetDesigner() is IActivityScopeAwareDesigner designer)
                {
                    // Update the designer
                    updateAction(designer);
                }
            });
        }

        /// <summary>
        /// Lazy: yields the view models of the target preview controls, and nothing when the view
        /// is not a BaseActivityDesigner.
        /// </summary>
        public static IEnumerable<IBaseTargetPreviewViewModel> GetViewModels(this ModelItem activityModelItem)
        {
            if (activityModelItem.View is not BaseActivityDesigner designer)
            {
                yield break;
            }

            foreach (var view in designer.GetTargetPreviewViewControls())
            {
                yield return view.ViewModel;
            }
        }

        /// <summary>
        /// Gets a <see cref="ModelItem"/>'s <see cref="ITargetApp"/>.
        /// </summary>
        /// <param name="modelItem">The app card model item.</param>
        /// <returns>An instance of <see cref="ITargetApp"/> associated with the <see cref="ModelItem"/> provided.</returns>
        public static ITargetApp GetAppCardITargetApp(this ModelItem modelItem)
        {
            // Returns null unless the item is an app card with a TargetApp set.
            if (modelItem?.GetCurrentValue() is NApplicationCard applicationCard)
            {
                var targetApp = GetAppCardTargetApp(modelItem);
                if (targetApp is null)
                {
                    return null;
                }

                return targetApp.ToDesignTargetApp(applicationCard, modelItem.GetVariablesProvider());
            }

            return null;
        }

        /// <summary>
        /// Gets TargetApp from <see cref="INApplicationCard"/>.
        /// </summary>
        /// <param name="modelItem">The app card model item.</param>
        /// <returns>An instance of <see cref="TargetApp"/>.</returns>
        public static TargetApp GetAppCardTargetApp(this ModelItem modelItem)
        {
            return modelItem?.Properties["TargetApp"]?.ComputedValue as TargetApp;
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Walks from the item itself up to the root, nearest first. Only the first
        /// Collection&lt;Variable&gt; property on each item is yielded.
        /// </summary>
        private static IEnumerable<ModelItemCollection> GetVariableCollections(ModelItem modelItem)
        {
            while (modelItem is not null)
            {
                var variablesProperty = modelItem.Properties.FirstOrDefault(property => property.IsCollection && property.PropertyType == typeof(Collection<Variable>));
                if (variablesProperty is not null)
                {
                    yield return variablesProperty.Collection;
                }

                modelItem = modelItem.Parent;
            }
        }

        private static IEnumerable<ModelItem> GetDelegateInArguments(ModelItem modelItem)
        {
            while (modelItem is not null)
            {
                // Only items whose type is ActivityAction<T> with one type argument count. Actions
                // with more type arguments are never matched, and the yielded value may be null.
                var delegateArgumentProperty = modelItem.Properties.FirstOrDefault(p => p.IsBrowsable && p.PropertyType.IsSubclassOf(typeof(DelegateInArgument)));
                if (delegateArgumentProperty is not null &&
                    modelItem.ItemType is { IsGenericType: true } itemType &&
                    itemType.GetGenericTypeDefinition() == typeof(ActivityAction<>))
                {
                    yield return delegateArgumentProperty.Value;
                }

                modelItem = modelItem.Parent;
            }
        }

        /// <summary>
        /// If the expression ends in a closing quote, the key text goes inside it: "abc" becomes
        /// "abcK", where K is key.ToSpecialKey(). Otherwise a concatenation is appended, so name
        /// becomes name + "K".
        /// </summary>
        private static string UpdateExpressionTextValue(string expressionText, string key)
        {
            return expressionText.EndsWith("\"")
                    ? expressionText.Insert(expressionText.Length - 1, key.ToSpecialKey())
                    : expressionText += $" + \"{key.ToSpecialKey()}\"";
        }

        private static bool TryConvertVariableToVariableInfo(Variable variable, object reference, out VariableInfo variableInfo)
        {
            variableInfo = null;

            if (variable is null)
            {
                return false;
            }

            // The result is ignored. When the default is not a literal, defaultValue stays null
            // and the declared type is used.
            TryGetLiteralValue(variable.Default, out var defaultValue);
            variableInfo = new VariableInfo(
                variable.Name,
                defaultValue,
                defaultValue?.GetType() ?? variable.Type,
                VariableType.Variable,
                reference);

            return true;
        }

        private static bool TryConvertArgumentToVariableInfo(DynamicActivityProperty argument, object reference, out VariableInfo variableInfo)
        {
            variableInfo = null;

            if (argument is null)
            {
                return false;
            }

            TryGetInArgumentLiteralValue(argument.Value, out var defaultValue);
            // The type comes from the literal default first. Otherwise it is the first generic
            // argument of the declared type, so InArgument<string> gives string, and a non-generic
            // type leaves it null.
            var type = defaultValue?.GetType();
            if (type is null)
            {
                TryGetGenericType(argument.Type, out type);
            }

            // because it's a dynamic argument the type must be casted explicitly
            variableInfo = new VariableInfo(
                argument.Name,
                defaultValue,
                type,
                VariableType.InArgument,
                reference);

            return true;
        }

        private static bool TryGetInArgumentLiteralValue(object inArg, out object value)
        {
            value = null;

            try
            {
                // GetGenericTypeDefinition throws for non-generic types. The catch turns that into
                // false.
                if (inArg?.GetType()?.GetGenericTypeDefinition() != typeof(InArgument<>))
                {
                    return false;
                }

                // The Expression property is found by reflection because the argument's generic
                // type is only known at run time.
                return TryGetLiteralValue(inArg.GetType().GetProperties().FirstOrDefault(p => p.Name == InArgumentExpressionProperty)?.GetValue(inArg), out value);
            }
            catch
            {
                return false;
            }
        }

        private static bool TryConvertDelegateInArgumentToVariableInfo(DelegateInArgument argument, object reference, out VariableInfo variableInfo)
        {
            variableInfo = null;
            if (argument is null)
            {
                return false;
            }

            var type = argument.Type;
            if (type is null)
            {
                return false;
            }

            // A delegate argument is only reported when a default value can be produced for its
            // type. Otherwise the conversion fails.
            if (!type.TryGetDefaultValue(out var defaultValue))
            {
                return false;
            }

            variableInfo = new VariableInfo(
                argument.Name,
                defaultValue,
                type,
                VariableType.Variable,
                reference);

            return true;
        }

        private static bool TryGetLiteralValue(object literal, out object value)
        {
            value = null;
            try
            {
                // The default-browser form is tested first, on the expression text of any text
                // expression, before the Literal<> check.
                if (DefaultSystemBrowserExpressionParser.TryGet((literal as ITextExpression)?.ExpressionText, out var defaultBrowser))
                {
                    value = defaultBrowser;
                    return true;
                }

                var type = literal?.GetType();
                // A null input fails this test. A non-generic type throws here and the catch
                // returns false.
                if (type?.GetGenericTypeDefinition() != typeof(Literal<>))
                {
                    return false;
                }

                var property = type.GetProperty(LiteralValueProperty);
                value = property?.GetValue(literal);

                // True is returned even if the Value property is missing, in which case value
                // stays null.
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static bool TryGetGenericType(Type type, out Type genericType)
        {
            genericType = null;
            // Fails for null or non-generic types. Only the first generic argument is taken.
            if (type?.GenericTypeArguments?.Any() != true)
            {
                return false;
            }

            genericType = type.GenericTypeArguments[0];
            return true;
        }

        #endregion Private Methods
    }
}
