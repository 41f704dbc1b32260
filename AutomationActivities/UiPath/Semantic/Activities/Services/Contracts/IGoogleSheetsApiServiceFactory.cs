using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Services.GoogleSheets.Services;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IGoogleSheetsApiServiceFactory
{
    /// <summary>
    /// The target browser may be null, and so may the result, so callers must check it.
    /// </summary>
    Task<IGoogleSheetsApiService?> Create(string url, IUiNodeX? targetBrowser, CancellationToken token);
}
