using System.Activities;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    /// <summary>
    /// Finds the UI automation scopes that hold an activity in the workflow (closest first) and the
    /// one its target is attached to by the scope guid it stores.
    /// </summary>
    internal class UIAutomationScopeProviderService : IUIAutomationScopeProviderService
    {
        /// <summary>
        /// These names must match the scope activity's property names, because they are looked up
        /// by string on its model item.
        /// </summary>
        private const string ScopeGuidPropertyName = "ScopeGuid";
        private const string DisplayNamePropertyName = "DisplayName";

        private readonly IUIAutomationScopeInfoService _scopeInfoService;

        public UIAutomationScopeProviderService(IUIAutomationScopeInfoService scopeInfoService, IDriverService driverService, IActivityFactoryService activityFactoryService)
        {
            _scopeInfoService = scopeInfoService;
        }

        public UIAutomationDesignScopesContext GetDesignScopesContext(ModelItem modelItem, string scopeIdentityKey = null)
        {
            // Every enclosing scope is listed, closest first, and at most one of them is marked
            // selected.
            var scopes = GetScopes(modelItem).Select(ToDesignInfo).ToList();
            var scopeGuid = GetAttachedScopeGuid(modelItem, scopeIdentityKey);
            // No stored guid, or one that matches none of the enclosing scopes, leaves nothing
            // attached. When guids repeat, the closest scope wins.
            var attached = scopeGuid == null ? null : scopes.FirstOrDefault(s => s.ScopeGuid == scopeGuid);
            if (attached != null)
            {
                attached.IsSelected = true;
            }
            return new UIAutomationDesignScopesContext(scopes, attached);
        }

        public IUIAutomationScopeData GetAttachedScope(ModelItem modelItem, string scopeIdentityKey = null)
        {
            var scopeGuid = GetAttachedScopeGuid(modelItem, scopeIdentityKey);
            // A target whose stored scope is no longer among its ancestors gets null.
            return scopeGuid == null ? null : GetScopeByGuid(modelItem, scopeGuid);
        }

        public IUIAutomationScopeData GetClosestScope(ModelItem modelItem)
        {
            var scope = GetScopes(modelItem).FirstOrDefault();
            return scope == null ? null : new UIAutomationScopeData(scope);
        }

        public IUIAutomationScopeData GetScopeByGuid(ModelItem modelItem, string guid)
        {
            // Scopes without an identifier compare as a null guid. A null guid would match the
            // first of them, but GetAttachedScope never passes null.
            var scope = GetScopes(modelItem).FirstOrDefault(s => GetIdentifier(s)?.ScopeGuid == guid);
            return scope == null ? null : new UIAutomationScopeData(scope);
        }

        public IUIAutomationScopeData ToScopeData(IUIAutomationScopeDesignInfo info) =>
            info?.ScopeModelItem == null ? null : new UIAutomationScopeData(info.ScopeModelItem);

        /// <summary>
        /// Properties missing on the item leave DisplayName, ScopeGuid and GuidPropertyModelItem
        /// null. Selector is set only when the item's value is an NApplicationCard.
        /// </summary>
        public IUIAutomationScopeDesignInfo ToDesignInfo(ModelItem modelItem) => new UIAutomationScopeDesignInfo
        {
            DisplayName = modelItem.Properties[DisplayNamePropertyName]?.ComputedValue as string,
            ScopeGuid = GetIdentifier(modelItem)?.ScopeGuid,
            ScopeModelItem = modelItem,
            GuidPropertyModelItem = modelItem.Properties[ScopeGuidPropertyName]?.Value,
            Selector = (modelItem.GetCurrentValue() as NApplicationCard)?.TargetApp?.Selector,
        };

        /// <summary>
        /// The ancestors of the item that are UI automation scopes, the closest first.
        /// </summary>
        private IEnumerable<ModelItem> GetScopes(ModelItem modelItem)
        {
            // The walk starts at the parent, so the item itself is never returned even if it is a
            // scope. It runs lazily up to the root.
            for (var parent = modelItem?.Parent; parent != null; parent = parent.Parent)
            {
                if (_scopeInfoService.IsUIAutomationScope(parent.ItemType))
                {
                    yield return parent;
                }
            }
        }

        private IUIAutomationScopeIdentifier GetIdentifier(ModelItem scope) =>
            scope.GetCurrentValue() is Activity activity ? _scopeInfoService.GetIdentifier(activity) : null;

        /// <summary>
        /// Null when the item is not a target or holds no identity under the key.
        /// </summary>
        private static string GetAttachedScopeGuid(ModelItem modelItem, string scopeIdentityKey) =>
            modelItem?.GetCurrentValue() is ITargetBase target ? target.GetScopeIdentityByKey(scopeIdentityKey)?.ScopeIdentifier : null;
    }
}
