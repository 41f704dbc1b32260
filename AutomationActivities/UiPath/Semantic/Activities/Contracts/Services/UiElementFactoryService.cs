/*
 * Builds UiElement objects from selector strings by asking the driver service to find the matching
 * node.
 */
using UiPath.Core;
using UiPath.Semantic.Activities.Contracts.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Contracts.Services;

internal class UiElementFactoryService: IUiElementFactoryService
{
    private readonly IDriverService _driverService;

    public UiElementFactoryService(IDriverService driverService)
    {
        _driverService = driverService;
    }

    public async Task<UiElement> FromSelectorAsync(string selector, int timeout, CancellationToken token)
    {
        // The search asks for a complete readiness wait and passes the timeout and token through
        // unchanged.
        var node = await _driverService.FindNodeAsync(new FindBySelectorRequest { Selector = selector, Timeout = timeout, WaitForReady = NWaitForReady.Complete}, token);

        // A node that is not found yields null rather than an exception, so callers must check the
        // result.
        return node is null ? null : UiElement.From(node);
    }
}
