/*
 * Extends the base target preview contract with the registration of context menu items.
 */
using System.ComponentModel;
using UiPath.Shared.Activities.Design.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts
{
    /// <summary>
    /// IBaseViewModel and INotifyPropertyChanged are already inherited through
    /// IBaseTargetPreviewViewModel, so listing them again changes nothing.
    /// </summary>
    internal interface ITargetPreviewViewModel : IBaseTargetPreviewViewModel, IBaseViewModel, INotifyPropertyChanged
    {
        void RegisterMenuItem(IContextMenuItemViewModel menuItem);
    }
}
