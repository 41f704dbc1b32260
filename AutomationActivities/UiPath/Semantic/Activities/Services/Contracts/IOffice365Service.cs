/*
 * Declares Office 365 helpers: reading pane text from indicated data, a URL test for Office
 * sheets, and an asynchronous Outlook mail test.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;
using Rectangle = System.Drawing.Rectangle;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IOffice365Service
{
    Task<string> GetReadingPaneAsync(IIndicatedData data, CancellationToken token);
    bool IsOfficeSheets(string url);

    Task<bool> IsOutlookMailAsync(IUiNodeX node, string processName, string url, CancellationToken token);
}
