/*
 * Resolves the Type of a named variable or argument as seen from a model item. Separate
 * initializers set up the variable and argument services with the workflow design API.
 */
using System;
using System.Activities.Presentation.Model;

using UiPath.Studio.Activities.Api;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IVariableTypeProvider
    {
        void InitializeVariableService(IWorkflowDesignApi workflowDesignApi);

        void InitializeArgumentService(IWorkflowDesignApi workflowDesignApi);

        Type GetVariableOrArgumentType(ModelItem modelItem, string variableName);
    }
}
