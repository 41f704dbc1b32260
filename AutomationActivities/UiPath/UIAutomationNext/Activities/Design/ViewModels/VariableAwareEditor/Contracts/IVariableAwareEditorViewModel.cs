/*
 * Declares an editor view model that receives left and right clicks on variable previews as
 * separate calls, each passing the clicked preview.
 */
using System.ComponentModel;
using UiPath.Shared.Activities.Design.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor.Contracts
{
    internal interface IVariableAwareEditorViewModel
        : INotifyPropertyChanged, IBaseViewModel
    {
        void VariableClicked(IVariablePreviewViewModel variable);
        void VariableRightClicked(IVariablePreviewViewModel variable);
    }
}
