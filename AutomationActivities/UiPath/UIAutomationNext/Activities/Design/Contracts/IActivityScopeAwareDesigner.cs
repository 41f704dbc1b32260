/*
 * Designer that lists its current scopes and is told when an attached scope's info is updated.
 */
using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface IActivityScopeAwareDesigner
    {
        IEnumerable<IUIAutomationScopeDesignInfo> CurrentScopes { get; }

        void AttachedScopeInfoUpdated(IUIAutomationScopeDesignInfo info);
    }
}
