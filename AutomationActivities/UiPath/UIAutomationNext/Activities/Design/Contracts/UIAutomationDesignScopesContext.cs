using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    /// <summary>
    /// The scopes that an activity can act in at design time (the cards that hold it, closest
    /// first) and the one it is attached to, if any.
    /// </summary>
    internal class UIAutomationDesignScopesContext
    {
        public UIAutomationDesignScopesContext(IReadOnlyList<IUIAutomationScopeDesignInfo> scopes, IUIAutomationScopeDesignInfo attachedScope)
        {
            Scopes = scopes ?? new List<IUIAutomationScopeDesignInfo>();
            AttachedScope = attachedScope;
        }

        public IReadOnlyList<IUIAutomationScopeDesignInfo> Scopes { get; }

        public IUIAutomationScopeDesignInfo AttachedScope { get; }
    }
}
