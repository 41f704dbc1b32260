/*
 * Scope data: a model item, an application card, and whether the scope is external, with an error
 * string.
 */
using System.Activities.Presentation.Model;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface IUIAutomationScopeData
    {
        ModelItem ModelItem { get; }

        NApplicationCard ApplicationCard { get; }

        bool IsExternal { get; }

        string ExternalScopeError { get; }
    }
}
