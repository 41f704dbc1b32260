/*
 * Asynchronous UI actions on an element picked by a DOM plus an integer element id. Each action
 * has an overload that adds an options object. A screenshot of a node comes back as a string, and
 * every call takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Contracts.Services;

public interface IExecutionService
{
    Task ClickAsync(DOM dom, int elementId, CancellationToken token);
    Task ClickAsync(DOM dom, int elementId, ClickOptions options, CancellationToken token);
    Task SetValueAsync(DOM dom, int elementId, string value, CancellationToken token);
    Task SetValueAsync(DOM dom, int elementId, string value, SetValueOptions options, CancellationToken token);
    Task<string> GetScreenshotAsync(IUiNodeX node, CancellationToken token);
}
