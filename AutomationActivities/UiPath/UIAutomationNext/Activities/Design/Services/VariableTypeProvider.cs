using System;
using System.Activities.Presentation.Model;
using System.Linq;
using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.Locations;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The type of a variable or argument of the workflow, by its name; a variable hides an argument
/// of the same name, as in the workflow's scopes.
/// </summary>
internal class VariableTypeProvider : IVariableTypeProvider
{
    private IVariableService _variableService;
    private IArgumentService _argumentService;

    public void InitializeVariableService(IWorkflowDesignApi workflowDesignApi)
    {
        _variableService = workflowDesignApi?.VariableService;
    }

    public void InitializeArgumentService(IWorkflowDesignApi workflowDesignApi)
    {
        _argumentService = workflowDesignApi?.ArgumentService;
    }

    public Type GetVariableOrArgumentType(ModelItem modelItem, string variableName)
    {
        return _variableService?.GetVariables().FirstOrDefault(v => v.Name == variableName)?.Type
               ?? _argumentService?.GetArguments().FirstOrDefault(a => a.Name == variableName)?.Type;
    }
}
