/*
 * Opens a selector editing dialog for a workflow activity, from the property grid or from code,
 * and writes the resulting selector argument back to the model. Every path runs through
 * ShowDialogInternal, which initializes the driver and then picks either the graphical selector
 * editor or the selector expression editor. Per-activity behaviour comes from customizers:
 * RegisterCustomizer maps an activity type to a customizer type, and GetCustomizer creates one
 * instance per customizer type and reuses it. That instance supplies the selection type,
 * loose-variable mode, parent selector, trigger flag and purpose. The static maps are shared by
 * all editor instances.
 */
using System;
using System.Activities;
using System.Activities.Presentation.Converters;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.PropertyEditing;
using System.Collections.Generic;

using System.Windows;
using UiPath.Core;
using UiPath.Core.Activities.Attributes;
using UiPath.Core.Activities.Design.Editors;
using UiPath.Core.Activities.Design.Services;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.Shared.Activities;

namespace UiPath.Core.Activities.Design
{
    internal class SelectorEditor : DialogPropertyValueEditor
    {
        /// <summary>
        /// Both services are resolved on first use and then shared by every call.
        /// </summary>
        private static readonly Lazy<IArgumentStringViewService> s_viewService = new Lazy<IArgumentStringViewService>(() => ServiceResolver.Instance.Get<IArgumentStringViewService>());
        private static readonly Lazy<IDriverInitializationService> s_driverInitializationService = new Lazy<IDriverInitializationService>(() => ServiceResolver.Instance.Get<IDriverInitializationService>());

        /// <summary>
        /// Maps an activity type to a customizer type and is filled by RegisterCustomizer;
        /// registering the same activity type again replaces the earlier entry.
        /// </summary>
        private static readonly IDictionary<Type, Type> s_customizerByTypes = new Dictionary<Type, Type>();
        /// <summary>
        /// Holds one customizer instance per customizer type, created lazily by GetCustomizer.
        /// </summary>
        private static readonly IDictionary<Type, ISelectorEditorCustomizer> s_customizerInstanceCache = new Dictionary<Type, ISelectorEditorCustomizer>();

        public SelectorEditor()
        {
            InlineEditorTemplate = (DataTemplate)EditorResources.GetResources()["SelectorTool"];
        }
        #region Overrides
        public override void ShowDialog(PropertyValue propertyValue, IInputElement commandSource)
        {
            // The converter is called twice, with its parameter true and then false. The second
            // result becomes SelectorPropertyParentModelItem, which TryGetCustomizer prefers over
            // ModelItem when looking up a customizer.
            ModelItem modelItem = new ModelPropertyEntryToOwnerActivityConverter().Convert(
                propertyValue.ParentProperty,
                typeof(ModelItem),
                true,
                null) as ModelItem;

            ModelItem refModelItem = new ModelPropertyEntryToOwnerActivityConverter().Convert(
                propertyValue.ParentProperty,
                typeof(ModelItem),
                false,
                null) as ModelItem;

            OpenSelectorEditorRequest request = new OpenSelectorEditorRequest
            {
                ModelItem = modelItem,
                SelectorPropertyParentModelItem = refModelItem,
                SelectorArgument = propertyValue.Value as InArgument<string>,
                SelectorPropertyName = propertyValue.ParentProperty.PropertyName
            };

            if (TryGetCustomizer(request, out var customizer, out var refMi))
            {
                request.UseLooseVariables = customizer.UseLooseVariables(refMi, request.SelectorPropertyName);
                // Only the customizer's Anchor value maps to SelectionType.Anchor; any other value
                // becomes Element.
                request.SelectionType = customizer.GetSelectionType(refMi, request.SelectorPropertyName) == SelectorSelectionType.Anchor ? SelectionType.Anchor : SelectionType.Element;
            }

            IOpenSelectorEditorResponse response = ShowDialogInternal(request);
            // Null means the edit was cancelled or failed. An expression-editor edit has already
            // been committed through its edit scope. In both cases the property is not overwritten
            // here.
            if (response == null || response.IsEditedInExpressionEditor)
            {
                return;
            }

            propertyValue.Value = response.Selector;
        }

        #endregion

        public void ShowDialog(ModelItem modelItem)
        {
            ShowDialog(modelItem, false);
        }

        /// <summary>
        /// Edits the property named Selector directly, and returns true only when the graphical
        /// selector editor produced a value that was written back.
        /// </summary>
        internal bool ShowDialog(ModelItem modelItem, bool forceSelectorEditor)
        {
            IOpenSelectorEditorResponse response = ShowDialogInternal(new OpenSelectorEditorRequest
            {
                ModelItem = modelItem,
                SelectorArgument = modelItem.Properties["Selector"]?.ComputedValue as InArgument<string>,
                SelectorPropertyName = "Selector",
                ForceSelectorEditor = forceSelectorEditor
            });

            if (response == null || response.IsEditedInExpressionEditor)
            {
                return false;
            }

            modelItem.Properties["Selector"]?.SetValue(response.Selector);
            return true;
        }

        /// <summary>
        /// GetCustomizer looks up the exact ItemType, so a derived activity type needs its own
        /// registration.
        /// </summary>
        public static void RegisterCustomizer(Type type, Type providerType)
        {
            s_customizerByTypes[type] = providerType;
        }

        public static IOpenSelectorEditorResponse ShowDialogInternal(IOpenSelectorEditorRequest request)
        {
            ModelItem modelItem = request.ModelItem;

            // Without a model item, or when the driver cannot be initialized, no editor opens and
            // null is returned.
            if (modelItem == null)
            {
                return null;
            }

            bool driverReady = s_driverInitializationService.Value.Initialize();
            if (!driverReady)
            {
                return null;
            }

            // An activity counts as anchor-based when its parent is an anchor action. Such
            // activities go to the expression editor unless ForceSelectorEditor is set.
            bool isAnchorBased = TargetHelper.IsAnchorAction(modelItem.Parent) || TargetHelper.IsAnchor2Action(modelItem.Parent);

            // If the argument yields no value directly and loose variables are off, its string
            // view is used instead, and it counts as a value only when it is not blank. With loose
            // variables on, a failed read leaves hasSelectorArgVal false.
            bool hasSelectorArgVal = request.SelectorArgument.TryGetInArgumentValue(out string selectorArgVal);
            if (!hasSelectorArgVal && !request.UseLooseVariables)
            {
                selectorArgVal = s_viewService.Value.ArgumentToStringView(request.SelectorArgument);
                hasSelectorArgVal = !string.IsNullOrWhiteSpace(selectorArgVal);
            }

            // Example: a non-anchor activity with selector text opens the selector editor. If that
            // throws, the exception is traced and control falls through to the expression editor,
            // as it also does when the selector is empty.
            try
            {
                // Open Selector Editor if forced, or if there is a selector value and no Anchor is present.
                if (request.ForceSelectorEditor || !isAnchorBased && hasSelectorArgVal)
                {
                    return OpenSelectorEditor(request, selectorArgVal);
                }
            }
            catch (CoreAPIException ex)
            {
                // Log
                ex.Trace(System.Diagnostics.TraceEventType.Error);
            }
            catch (Exception ex)
            {
                // Log
                ex.Trace(System.Diagnostics.TraceEventType.Error);
            }

            // We were not able to open the Selector Editor. We open the Expression Editor.
            return OpenSelectorExpressionEditor(modelItem, request.SelectorPropertyName, isAnchorBased);
        }

        private static IOpenSelectorEditorResponse OpenSelectorEditor(IOpenSelectorEditorRequest request, string selector)
        {
            ModelItem modelItem = request.ModelItem;

            // Get Selection Type
            SelectionType selectionType = SelectionType.Element;
            // An explicit selection type from the request wins; otherwise container activities
            // select an anchor and everything else selects an element.
            if (request.SelectionType.HasValue)
            {
                selectionType = request.SelectionType.Value;
            }
            else
            {
                if (TargetHelper.IsContainerActivity(modelItem))
                {
                    selectionType = SelectionType.Anchor;
                }
            }

            SelectorEditorOptions options = new SelectorEditorOptions(
                selector,
                GetParentSelector(request),
                modelItem.GetEditingContext(),
                selectionType,
                IsTriggerSelector(request),
                TargetHelper.IsImageActivity(request.ModelItem),
                GetSelectionPurpose(request)
            );
            

            // A variables provider supplied by the caller is used as is; otherwise one is built
            // over the model item.
            IVariablesProvider variablesProvider = request.VariablesProvider ?? new UIADesignVariablesProvider(modelItem);

            using (var dialog = new SelectorEditorDialog(options, variablesProvider))
            {
                // Cancel returns null before any variable or anchor changes are saved.
                if (!dialog.ShowOkCancel())
                {
                    return null;
                }

                string newSelector = dialog.SelectorOnSingleLine;
                variablesProvider.SaveChanges(saveChanges: true);

                // Update Anchor Scope if it exists.
                AnchorUtils.UpdateAnchorScope(modelItem, dialog.ElementPosition);

                InArgument<string> selectorArgument;
                // Normally the single-line text is converted back through the view service, with
                // unique variable names reset. With loose variables it becomes a literal argument,
                // or null when blank, which clears the selector.
                if (!request.UseLooseVariables)
                {
                    selectorArgument = s_viewService.Value.StringViewToArgument(newSelector, resetUniqueVariableNames: true);
                }
                else
                {
                    selectorArgument = string.IsNullOrWhiteSpace(newSelector) ? null : InArgument<string>.FromValue(newSelector);
                }

                return new OpenSelectorEditorResponse
                {
                    IsUpdatedInSelectorEditor = true,
                    Selector = selectorArgument 
                };
            }
        }

        private static IOpenSelectorEditorResponse OpenSelectorExpressionEditor(ModelItem modelItem, string selectorPropertyName, bool isAnchorBased)
        {
            try
            {
                // The edit scope groups the expression editor's changes: OK completes them so they
                // stay in the model, and Cancel reverts them. The returned flag tells callers not
                // to write the property again.
                using (ModelEditingScope editScope = modelItem.BeginEdit())
                {
                    SelectorExpressionEditor selectorExpressionEditor = new SelectorExpressionEditor(modelItem, selectorPropertyName, isAnchorBased);
                    if (selectorExpressionEditor.ShowOkCancel())
                    {
                        editScope.Complete();
                        return new OpenSelectorEditorResponse { IsEditedInExpressionEditor = true };
                    }
                    else
                    {
                        editScope.Revert();
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Log
                ex.Trace(System.Diagnostics.TraceEventType.Error);
                // Any failure, including one while opening the edit scope, is traced and reported
                // as null, the same as Cancel.
                return null;
            }
        }

        private static string GetParentSelector(IOpenSelectorEditorRequest request)
        {
            // Without a customizer, the parent selector comes from TargetHelper; with one, the
            // customizer's top-level selector argument is turned into its string view.
            if (!TryGetCustomizer(request, out var customizer, out var refMi))
            {
                return TargetHelper.GetParentSelector(request.ModelItem);
            }

            var parentSelectorInArg = customizer.GetTopLevelSelector(refMi, request.SelectorPropertyName);
            return s_viewService.Value.ArgumentToStringView(parentSelectorInArg);
        }

        private static bool IsTriggerSelector(IOpenSelectorEditorRequest request)
        {
            if (!TryGetCustomizer(request, out var customizer, out var refMi))
            {
                return TargetHelper.IsTriggerActivity(request.ModelItem);
            }
            return customizer.IsTriggerSelector(refMi, request.SelectorPropertyName);
        }

        /// <summary>
        /// Follows the same fallback as the methods above: the customizer's answer if one is
        /// registered, otherwise the TargetPurpose attribute of the activity type.
        /// </summary>
        private static ElementPurpose GetSelectionPurpose(IOpenSelectorEditorRequest request)
        {
            if (!TryGetCustomizer(request, out var customizer, out var refMi))
            {
                return TargetPurposeAttribute.GetPurpose(request.ModelItem.ItemType);
            }
            return (ElementPurpose)customizer.GetSelectionPurpose(refMi, request.SelectorPropertyName);
        }

        private static bool TryGetCustomizer(IOpenSelectorEditorRequest request, out ISelectorEditorCustomizer customizer, out ModelItem refModelItem)
        {
            // The parent model item, when known, decides which customizer applies; a null item or
            // an unregistered type yields no customizer.
            refModelItem = request.SelectorPropertyParentModelItem ?? request.ModelItem;
            customizer = GetCustomizer(refModelItem?.ItemType);
            return customizer != null;
        }

        private static ISelectorEditorCustomizer GetCustomizer(Type type)
        {
            if (type == null || !s_customizerByTypes.TryGetValue(type, out var customizerProviderType))
            {
                return null;
            }

            // Activator needs a public parameterless constructor on the customizer type. The
            // instance is cached under that type, so activity types that share a customizer also
            // share its instance.
            if (!s_customizerInstanceCache.TryGetValue(customizerProviderType, out var customizer))
            {
                customizer = Activator.CreateInstance(customizerProviderType) as ISelectorEditorCustomizer;
                s_customizerInstanceCache[customizerProviderType] = customizer;
            }

            return customizer;
        }
    }
}
