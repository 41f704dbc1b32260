// Stand-in for the design host's workflow builder service (got through IDesignServices): it
// generates activities from a prompt into a container of the workflow. The generation runs in the
// host, not here.
using System.Activities.Presentation.Model;

namespace System.Activities.ViewModels.Interfaces;

public interface IWorkflowBuilderService
{
    Task GenerateActivitiesAsync(ModelItem container, string prompt, string url, string screenshotName,
        string[] expectedInputs, string[] expectedOutputs, CancellationToken cancellationToken);
}
