/*
 * OCR contract within the IService family that scrapes an Image asynchronously into a
 * ScrapeResultModel and can be cancelled through the token.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Models;
using System.Drawing;

namespace UiPath.UIAutomationNext.Contracts
{
    internal interface IOcrService : IService
    {
        Task<ScrapeResultModel> ScrapeAsync(Image image, CancellationToken token);
    }
}
