/*
 * Picks the SAP table execution strategy for a matched element from the framework variant of its
 * DOM node, resolving Fiori, WebGUI or SuccessFactors implementations through the injected service
 * resolver.
 */
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Execution
{
    internal class SAPTableExecutionStrategyFactory
    {
        private readonly IServiceResolver _serviceProvider;

        public SAPTableExecutionStrategyFactory(IServiceResolver serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public ITableStrategy GetStrategy(SchemaMatchingElement element)
{
    // Null comes back when the target has no raw node, the node is not DOM-backed, its DOM element
    // is missing, or the variant is none of the three handled here.
    if (!element.TargetElement.TryGetRawUiNodeElement(out IRawUiNodeElement _rawUINode))
        return null;
    if (!(_rawUINode is DOMRawUiNodeElement _domRawUINode) || _domRawUINode.DOMElement is null)
        return null;

    return _domRawUINode.DOMElement.FrameworkVariant switch
    {
        FrameworkVariant.SAP_Fiori => _serviceProvider.Get<SAPFioriTableExecution>(),
        FrameworkVariant.SAP_WebGUI => _serviceProvider.Get<SAPWebGuiTableExecution>(),
        FrameworkVariant.SAP_SuccessFactor => _serviceProvider.Get<SAPSuccessFactorsTableExecution>(),
        _ => default
    };
}
    }
}
