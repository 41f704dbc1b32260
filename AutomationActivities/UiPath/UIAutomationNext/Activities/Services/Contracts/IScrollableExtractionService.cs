using System.Data;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Models;

namespace UiPath.UIAutomationNext.Activities.Services.Contracts
{
    /// <summary>
    /// Extracts the content of an element that scrolls, screen by screen.
    /// </summary>
    internal interface IScrollableExtractionService
    {
        Task<string> ExtractContentAsync(ExtractContentRequest request, CancellationToken cancellationToken);

        Task<DataTable> ExtractTableAsync(ExtractContentRequest request, CancellationToken cancellationToken);
    }
}
