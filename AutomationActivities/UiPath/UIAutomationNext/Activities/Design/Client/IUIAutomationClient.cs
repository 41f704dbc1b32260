/*
 * Client that runs data extraction asynchronously from a request, reporting progress through a
 * callback and taking a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Client.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Client
{
    public interface IUIAutomationClient
    {
        Task<IExtractDataResponse> ExtractDataAsync(IExtractDataRequest request, IProgressCallback callback, CancellationToken token);
    }
}
