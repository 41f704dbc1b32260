using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Analyzer.Models
{
    /// <summary>
    /// WorkflowArguments are empty when the activity lies in the entry point workflow.
    /// </summary>
    public interface IActivityContext
    {
        /// <summary>
        /// Get the variables defined in the current scope of the activity context.
        /// </summary>
        IReadOnlyCollection<IVariableModel> Variables { get; }

        /// <summary>
        /// Get the arguments defined in the entry point workflow.
        /// </summary>
        /// <remarks>
        /// If the activity is in the entry point workflow, the workflow arguments are empty.
        /// If the InvokeWorkflowFile activity has a filename argument and the argument has a valid value, the workflow arguments of this file are returned.
        /// If the Delegate argument is assigned in the current project, the workflow arguments of the target file are returned.
        /// </remarks>
        IReadOnlyCollection<IArgumentModel> WorkflowArguments { get; }

        /// <summary>
        /// DelegateArguments exist only from WorkflowAnalyzerV4.
        /// </summary>
        [FeatureRequirement(FeaturesSupport.WorkflowAnalyzerV4)]
        IReadOnlyCollection<IArgumentModel> DelegateArguments { get; }

        /// <summary>
        /// The active project information.
        /// </summary>
        IProjectSummary Project { get; }
    }
}
