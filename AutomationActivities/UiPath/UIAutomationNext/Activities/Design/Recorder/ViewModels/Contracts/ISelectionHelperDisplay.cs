/*
 * Shows the selection helper synchronously but hides it asynchronously, so hiding must be awaited.
 */
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts
{
    internal interface ISelectionHelperDisplay
    {
        void ShowSelectionHelper();
        Task HideSelectionHelperAsync();
    }
}
