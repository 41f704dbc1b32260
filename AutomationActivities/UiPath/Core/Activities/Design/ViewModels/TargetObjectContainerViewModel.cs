/*
 * Bridges a target selector control's Target property and the object repository.
 * GetObjectLibraryData converts the current Target, or an empty one, into an object reference.
 * SetObjectLibraryData converts a chosen reference back and hands it to the control, first adding
 * missing variables when the reference was dropped. UpdateMenuItems shows or hides the add, show
 * and unlink entries based on linked state and content. The static helpers build a throwaway
 * window-scope model so the selector editor can edit a stored target outside any workflow.
 */
using System;
using System.Collections.Generic;
using System.Activities.Presentation.Model;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using UiPath.Core.Activities.Design.Editors;
using UiPath.Core.Activities.ScopeActivities;
using System.Activities;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Extensions;
using UiPath.Core.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.Shared.ObjectLibrary;
namespace UiPath.Core.Activities.Design.ViewModels
{
    internal class TargetObjectContainerViewModel : LibraryObjectContainerViewModel
    {
        private readonly TargetSelectorControl _targetSelectorControl;
        /// <summary>
        /// Captured once at construction. UpdateMenuItems later overwrites the control's flag but
        /// never this field.
        /// </summary>
        private readonly bool _isObjectRepositoryEnabled;
        public TargetObjectContainerViewModel(TargetSelectorControl targetSelectorControl) : base(ObjectRepositoryActivityConfig.Default, targetSelectorControl.IsObjectRepositoryEnabled)
        {
            _targetSelectorControl = targetSelectorControl;
            _isObjectRepositoryEnabled = targetSelectorControl.IsObjectRepositoryEnabled;
        }
        public override IEnumerable<IObjectReference> GetObjectLibraryData()
        {
            // With no model item or Target, an empty Target still produces one reference.
            var target = GetTarget() ?? new Target();
            yield return target.ToObjectReference();
        }
        public override Task SetObjectLibraryData(IEnumerable<IObjectReference> objects, bool isDrop)
        {
            // Single throws unless exactly one reference is passed.
            var reference = objects.Single();
            if (isDrop)
            {
                // Only drops add variables, so the reference's variables exist in the activity's
                // scope before the target is set.
                _targetSelectorControl.ObjectRepositoryDropService.Value.AddMissingVariables(reference, ModelItem.GetVariablesProvider(), false);
            }
            // If the conversion yields something other than a Target, SetTarget receives null.
            var targetRef = reference.FromObjectReference() as Target;
            _targetSelectorControl.SetTarget(targetRef);
            return Task.CompletedTask;
        }
        public override bool HasContent() => GetTarget().HasObjectLibraryContent();
        public override void PrepareObjectLibraryDataForSave(IReadOnlyCollection<IObjectReference> toSave)
        {
            base.PrepareObjectLibraryDataForSave(toSave);
            // After base preparation, each repository data item records which variables it uses
            // from this activity's scope.
            toSave.OfType<ObjectRepositoryData>().ForEach(td => td.UpdateUsedVariables(ModelItem.GetVariablesProvider()));
        }
        public static InArgument<string> EditWithSelectorEditor(IObjectReference targetRef, IObjectReference parentRef, IVariablesProvider variablesProvider)
        {
            var target = targetRef.FromObjectReference() as Target;
            // The editor needs a model item with surrounding activities, so one is built from a
            // detached tree.
            var modelItem = GetModelItem(targetRef, parentRef);
            var selectorArgument = SelectorEditor.ShowDialogInternal(new OpenSelectorEditorRequest()
            {
                ModelItem = modelItem,
                SelectorArgument = target.Selector,
                UseLooseVariables = false,
                VariablesProvider = variablesProvider,
                SelectorPropertyName = nameof(Target.Selector)
            });
            // Null when the editor returns no result.
            return selectorArgument?.Selector;
        }
        private static ModelItem GetModelItem(IObjectReference targetRef, IObjectReference parentRef)
        {
            // When parentRef isn't screen data, the WindowScope gets a null selector.
            var scrRef = parentRef as ObjectRepositoryScreenData;
            var target = targetRef.FromObjectReference() as Target;
            var applicationScopeActivity = new WindowScope
            {
                Selector = scrRef?.TargetApp.Selector
            };
            // Placing the target under a Click inside the WindowScope gives it the screen's
            // selector as an ancestor in the loaded tree.
            applicationScopeActivity.Add(new Click()
            {
                Target = target
            });
            // A fresh editing context keeps this tree apart from any open workflow designer.
            ModelTreeManager modelTreeManager = new ModelTreeManager(new());
            modelTreeManager.Load(applicationScopeActivity);
            // Looks up the model item for the same Target instance placed in the Click, expanding
            // the tree as needed.
            return modelTreeManager.GetModelItem(target, true);
        }
        protected override (ModelItem ContainerContainerItem, IEnumerable<(Type, string)> ParentIdentifiers) GetParentInfo()
        {
            // NApplicationCard is the only parent paired with a property name (TargetApp). The
            // other scope types carry null.
            return (_targetSelectorControl.ModelItem, new[]
            {
                (typeof(WindowScope), null),
                (typeof(BrowserScope), null),
                (typeof(OpenApplication), null),
                (typeof(UiPath.UIAutomationNext.Activities.NApplicationCard), nameof(Click.TargetApp))
            }
            .AsEnumerable());
        }
        public override async Task<bool> AddToLibraryAsync(bool searchAndReuseExisting = true)
        {
            // An empty target can't match an existing library entry, so the user is asked to
            // indicate one first.
            if (!HasContent())
            {
                // No sense to reuse empty target
                searchAndReuseExisting = false;
                // Try indicating target and updating data if no object data was found
                var indicatedTarget = await _targetSelectorControl.IndicateAndUpdateTargetAsync();
                // If target still has no content just return
                if (!HasContent() || !indicatedTarget || (GetTarget()?.Reference != null))
                {
                    return false;
                }
            }
            // After a fresh indication, searchAndReuseExisting is false here, so a new entry is
            // added instead of reusing one.
            return await AddToLibraryInternalAsync(searchAndReuseExisting);
        }
        protected override void UpdateMenuItems()
        {
            if (_targetSelectorControl == null)
            {
                return;
            }
            if (!IsSupported())
            {
                // When unsupported, all three library entries are removed, not just hidden.
                _targetSelectorControl.RemoveMenuItem(SelectorCommands.AddToLibrary);
                _targetSelectorControl.RemoveMenuItem(SelectorCommands.ShowInLibrary);
                _targetSelectorControl.RemoveMenuItem(SelectorCommands.UnlinkFromLibrary);
                return;
            }

            var objectIsLinked = ObjectIsLinked;
            var addToLibraryMI = _targetSelectorControl.GetMenuItem(SelectorCommands.AddToLibrary);
            if (addToLibraryMI != null)
            {
                // Add shows only for an unlinked target that has content. A linked or empty target
                // hides it.
                addToLibraryMI.Visibility = (objectIsLinked || !HasContent()) ? Visibility.Collapsed : Visibility.Visible;
                addToLibraryMI.Header = TargetIsScreen ? UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.AddToLibrary_Screen : UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.AddToLibrary;
            }
            var showInLibraryMI = _targetSelectorControl.GetMenuItem(SelectorCommands.ShowInLibrary);
            if (showInLibraryMI != null)
            {
                // Show and unlink both show only while the target is linked.
                showInLibraryMI.Visibility = objectIsLinked ? Visibility.Visible : Visibility.Collapsed;
            }
            var unlinkFromLibraryMI = _targetSelectorControl.GetMenuItem(SelectorCommands.UnlinkFromLibrary);
            if (unlinkFromLibraryMI != null)
            {
                unlinkFromLibraryMI.Visibility = objectIsLinked ? Visibility.Visible : Visibility.Collapsed;
            }
            if (_isObjectRepositoryEnabled && ObjectViewModel != null)
            {
                // The non-short-circuit | evaluates every operand, and the result goes to both the
                // control's flag and the linked icon. For example, a target with a screenshot that
                // is unlinked and has add hidden gives false and turns off both.
                ObjectViewModel.EnableObjectLinkedIcon = _targetSelectorControl.IsObjectRepositoryEnabled = (GetTarget()?.InformativeScreenshot == null) | objectIsLinked | addToLibraryMI?.Visibility == Visibility.Visible;
            }
            // The separator hides when none of the three library entries is visible, so no stray
            // line is left in the menu.
            var addToLibrarySeparatorMI = _targetSelectorControl.GetMenuItemBefore<Separator>(SelectorCommands.AddToLibrary);
            if (addToLibrarySeparatorMI != null)
            {
                var anyObjectLibraryMIVisible = addToLibraryMI?.Visibility == Visibility.Visible || showInLibraryMI?.Visibility == Visibility.Visible || unlinkFromLibraryMI?.Visibility == Visibility.Visible;
                addToLibrarySeparatorMI.Visibility = anyObjectLibraryMIVisible ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Null when there is no model item, no Target property, no value, or a value that isn't a
        /// Target.
        /// </summary>
        protected Target GetTarget() => _targetSelectorControl.ModelItem?.Properties["Target"]?.Value?.GetCurrentValue() as Target;
    }
}
