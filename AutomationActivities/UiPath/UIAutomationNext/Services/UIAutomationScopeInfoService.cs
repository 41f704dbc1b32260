using System;
using System.Activities;
using UiPath.UIAutomationCore.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// A scope is one of the UI scopes (application cards and the other scopes whose children
    /// continue their selector) or a scope of another package that names its application.
    /// </summary>
    internal class UIAutomationScopeInfoService : IUIAutomationScopeInfoService
    {
        public bool IsUIAutomationScope(Type activityType) =>
            activityType != null
            && (typeof(IScopeActivityCore).IsAssignableFrom(activityType) || typeof(IUIAutomationScopeIdentifier).IsAssignableFrom(activityType));

        public IUIAutomationScopeIdentifier GetIdentifier(Activity scope) => scope as IUIAutomationScopeIdentifier;
    }
}
