/*
 * A designer view model for the ALV tree expand activity that fills its Path argument from the
 * node the user indicates. Connect attaches a handler to a target preview. Each TargetIndicated
 * event then reads the node path and stores it, or shows an error when no path is available.
 */
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.SAP;

internal class SAPExpandALVTreeViewModel : ActivityViewModel
{
    private IBaseTargetPreviewViewModel _targetPreviewViewModel;
    private readonly IWindowService _windowService;

    public SAPExpandALVTreeViewModel() : this(ServiceResolver.Instance)
    {
    }

    internal SAPExpandALVTreeViewModel(IServiceResolver serviceResolver)
    {
        _windowService = serviceResolver.Get<IWindowService>();
    }

    /// <summary>
    /// Swaps the subscription from the old preview to the new one, and passing null just detaches.
    /// </summary>
    internal void Connect(IBaseTargetPreviewViewModel targetPreviewViewModel)
    {
        if (_targetPreviewViewModel != null)
        {
            _targetPreviewViewModel.TargetIndicated -= TargetPreviewViewModelTargetIndicated;
        }

        _targetPreviewViewModel = targetPreviewViewModel;

        if (_targetPreviewViewModel != null)
        {
            _targetPreviewViewModel.TargetIndicated += TargetPreviewViewModelTargetIndicated;
        }
    }

    private void TargetPreviewViewModelTargetIndicated(object sender, TargetIndicatedEventArgs e)
    {
        var newPath = e.TargetDescriptorElement.ALVTreeNodeInfo?.Path;

        // Missing node info and an empty path both take this branch, which leaves the existing
        // Path untouched.
        if (string.IsNullOrEmpty(newPath))
        {
            _windowService.ShowError(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.SAPCouldNotGetALVNodePath);
            return;
        }

        ModelItem.SetValue(nameof(NSAPExpandALVTree.Path), System.Activities.InArgument<string>.FromValue(newPath));
    }
}
