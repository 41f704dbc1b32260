using System;
using System.Activities;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Tells which scope activities the UI activities act in.
    /// </summary>
    internal interface IUIAutomationScopeInfoService
    {
        bool IsUIAutomationScope(Type activityType);

        /// <summary>
        /// What the scope tells of its application; null when it tells nothing.
        /// </summary>
        IUIAutomationScopeIdentifier GetIdentifier(Activity scope);
    }
}
