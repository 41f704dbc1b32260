/*
 * Builds scope records whose Id is a new random GUID on each call, while Guid is copied from the
 * scope.
 */
using UiPath.UIAutomationNext.Activities.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Models;

internal record ScopeInfo(string Id, string Label, string Guid)
{
    public static ScopeInfo FromUiScopeInfo(IUIAutomationScopeDesignInfo scope)
        => new ScopeInfo(System.Guid.NewGuid().ToString(), scope.DisplayName, scope.ScopeGuid);
};
