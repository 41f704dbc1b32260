/*
 * Reads, creates and saves variables for a model item, and checks identifier names per variable
 * type. The variable and argument services each have their own initializer that takes the workflow
 * design API.
 */
using System.Activities.Presentation.Model;

using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.Locations;
using VariableInfo = UiPath.UIAutomationNext.Models.VariableInfo;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IVariableManagementProvider
    {
        IEnumerable<VariableInfo> GetVariables(ModelItem modelItem);

        VariableInfo CreateVariable<T>(CreateVariableArgs args);

        /// <summary>
        /// forceRefresh is passed along with every save, so callers must choose it explicitly.
        /// </summary>
        void SaveVariables(ModelItem modelItem, IEnumerable<VariableInfo> entries, bool forceRefresh);

        bool IsValidIdentifier(string name, VariableType variableType);

        void InitializeVariableService(IWorkflowDesignApi workflowDesignApi);

        void InitializeArgumentService(IWorkflowDesignApi workflowDesignApi);
    }
}
