using System.Activities.Presentation.Model;
using System.Activities.Presentation.View;
using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.ExpressionEditor;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Makes Studio's expression editor for model items outside the workflow, when the host has one.
/// </summary>
internal class SimpleExpressionEditorFactory : ISimpleExpressionEditorFactory
{
    private IExpressionEditorServiceFactory _factory;

    public bool IsSupported => _factory != null;

    public void Initialize(IWorkflowDesignApi workflowDesignApi)
    {
        // Only a host that reports ExpressionEditorV1 supplies a factory. Otherwise IsSupported
        // stays false.
        if (workflowDesignApi != null && workflowDesignApi.HasFeature("ExpressionEditorV1"))
        {
            _factory = workflowDesignApi.ExpressionEditorServiceFactory;
        }
    }

    /// <summary>
    /// Returns null until Initialize has found a factory.
    /// </summary>
    public IExpressionEditorService Create(ModelItem modelItem) => _factory?.Create(new CreateArgs { ModelItem = modelItem });
}
