/*
 * Full project view: the entry point, the exception handler workflow, all workflows, the code
 * files and the skipped workflows.
 */
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Analyzer.Models
{
    public interface IProjectModel : IProjectSummary, IInspectionObject
    {
        /// <summary>
        /// EntryPoint and ExceptionHandlerWorkflow each name a single workflow, while Workflows
        /// holds the whole collection.
        /// </summary>
        IWorkflowModel EntryPoint { get; }

        IWorkflowModel ExceptionHandlerWorkflow { get; }

        IReadOnlyCollection<IWorkflowModel> Workflows { get; }

        [FeatureRequirement(FeaturesSupport.CodedWorkflowsV1)]
        IReadOnlyCollection<ICodeSourceFileModel> CodeSourceFiles { get; }

        [FeatureRequirement(FeaturesSupport.WorkflowAnalyzerV16)]
        IReadOnlyCollection<IWorkflowModel> SkippedWorkflows { get; }
    }
}
