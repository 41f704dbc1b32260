/*
 * Declares asynchronous queries, given a viewer node and process name, for the open file as a
 * string and a page index.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IPdfViewerService
{
    Task<string> GetOpenFileAsync(IUiNodeX node, string processName, CancellationToken token);

    Task<int> GetPageIndexAsync(IUiNodeX node, string processName, CancellationToken token);
}
