/*
 * Declares an editor view model exposing a target descriptor and activity type, with SelectElement
 * taking a reason from SelectElementReason. That enum has no access modifier, so it is internal,
 * and DefaultSelection is its zero default.
 */
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts
{
    enum SelectElementReason
    {
        DefaultSelection,
        HighlightSelected
    }

    internal interface ITargetAnchorableEditorViewModel : ISelectionEditorViewModel, IControlViewModel
    {
        bool HasScopeSelector { get; }
        ITargetDescriptorElement TargetDescriptor { get; }
        SelectionActivityType SelectionActivityType { get; set; }
        void SelectElement(ITargetDescriptorElement element, SelectElementReason reason);
        void ConvertToTextChangeResilient(ITargetDescriptorElement element);
    }
}
