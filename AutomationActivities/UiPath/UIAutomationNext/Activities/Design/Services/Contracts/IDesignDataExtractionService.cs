/*
 * Runs a data extraction request asynchronously at design time, reporting through an
 * IProgressCallback and taking a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Client.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IDesignDataExtractionService: IService
    {
        Task<IExtractDataResponse> ExtractDataAsync(IExtractDataRequest request, IProgressCallback callback, CancellationToken token);
    }
}
