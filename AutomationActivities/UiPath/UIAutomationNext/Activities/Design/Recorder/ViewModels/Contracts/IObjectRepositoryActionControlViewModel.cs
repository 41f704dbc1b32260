/*
 * Exposes the selected object-repository object and the same WaitForActionAsync, ConfirmAction and
 * CancelAction trio that IRecorderStep declares.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.ObjectLibrary;
using UiPath.Platform.ObjectLibrary;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts
{
    internal interface IObjectRepositoryActionControlViewModel
    {
        ObjectWithContent SelectedObject { get; }
        Task<bool> WaitForActionAsync(CancellationToken token);
        void ConfirmAction();
        void CancelAction();
    }
}
