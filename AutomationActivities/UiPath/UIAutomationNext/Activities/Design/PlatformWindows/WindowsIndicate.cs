/*
 * Lets a target activity's designer run an indicate step on Windows. It hands the step to the
 * activity's target preview view model and reports whether the user confirmed the selection.
 * Initialization and state restore do nothing here.
 */
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWindows
{
    internal class WindowsIndicate : IPortableIndicate
    {
        private readonly TargetActivityViewModel _activityViewModel;

        public WindowsIndicate(TargetActivityViewModel activityViewModel)
        {
            _activityViewModel = activityViewModel;
        }

        public async Task<bool> Indicate(IndicateMode mode = IndicateMode.Default)
        {
            // The cast throws InvalidCastException if the activity's preview view model does not
            // implement IBaseTargetPreviewViewModel.
            var actionResult = await ((IBaseTargetPreviewViewModel)_activityViewModel.TargetPreviewViewModel).IndicateAsync(mode);
            // Any selection result other than Confirm yields false.
            return actionResult.SelectionResult == IndicateSelectionResult.Confirm;
        }

        public Task Initialize()
        {
            return Task.CompletedTask;
        }

        public void RestoreState()
        {
        }
    }
}
