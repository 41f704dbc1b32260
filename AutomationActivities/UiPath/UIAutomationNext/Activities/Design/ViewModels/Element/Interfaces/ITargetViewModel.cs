/*
 * Declares the view model for one selected element. It holds the selection control and target
 * descriptor, and exposes scope, strict and fuzzy selector view models with fuzzy accuracy and
 * image validation status. It also takes selection updates, applies changes asynchronously and
 * unloads.
 */
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.UIAutomationNext.Models;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Element.Interfaces
{
    internal interface ITargetViewModel : IService
    {
        ISelectionControl Control { get; set; }
        ITargetDescriptorElement TargetDescriptor { get; set; }
        SelectionActivityType SelectionActivityType { get; set; }
        ArgumentSelectorViewModel ScopeSelector { get;}
        ArgumentSelectorViewModel Selector { get; }
        FuzzyArgumentSelectorViewModel FuzzySelector { get; }
        double FuzzySelectorAccuracy { get; }
        /// <summary>
        /// EnableAutoApplyChanges is read-only here, so this contract offers no way to switch it.
        /// </summary>
        bool EnableAutoApplyChanges { get; }
        bool IsTarget { get; }
        int AnchorIndex { get; }
        ValidationStatus ImageStatus { get; }
        void SelectionUpdated(ISelectionContext selectionContext, ISelectionCustomData customData);
        void RefreshFuzzyChecks();
        /// <summary>
        /// The bool result tells the caller how applying went, and the call must be awaited.
        /// </summary>
        System.Threading.Tasks.Task<bool> ApplyChanges();
        void Unload();
    }
}
