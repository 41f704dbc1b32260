/*
 * Looks up UI automation scopes around a model item: the design scopes context, the attached
 * scope, the closest scope, or a scope by guid. It also converts between scope design info and
 * scope data. scopeIdentityKey defaults to null.
 */
using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Activities.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IUIAutomationScopeProviderService : IService
{
    UIAutomationDesignScopesContext GetDesignScopesContext(ModelItem modelItem, string scopeIdentityKey = null);
    IUIAutomationScopeData GetAttachedScope(ModelItem modelItem, string scopeIdentityKey = null);
    IUIAutomationScopeData GetClosestScope(ModelItem modelItem);
    IUIAutomationScopeData GetScopeByGuid(ModelItem modelItem, string guid);
    IUIAutomationScopeData ToScopeData(IUIAutomationScopeDesignInfo info);
    IUIAutomationScopeDesignInfo ToDesignInfo(ModelItem modelItem);
}
