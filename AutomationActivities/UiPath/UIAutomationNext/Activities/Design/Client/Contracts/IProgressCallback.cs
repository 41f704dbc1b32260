/*
 * Async notifications that extraction started on a given UI node and that it stopped.
 */
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design.Client.Contracts
{
    public interface IProgressCallback
    {
        Task NotifyExtractionStarted(UiPath.UIAutomationNext.Contracts.IUiNodeX node);

        Task NotifyExtractionStopped();
    }
}
