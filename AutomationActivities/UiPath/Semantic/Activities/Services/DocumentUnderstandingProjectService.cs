/*
 * Holds the current project id in memory. It is null until SetProject is called, and the last
 * value set wins.
 */
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services;

internal class DocumentUnderstandingProjectService : IDocumentUnderstandingProjectService
{
    private string? _projectId;

    public void SetProject(string projectId)
    {
        _projectId = projectId;
    }

    public string? GetProject()
    {
        return _projectId;
    }
}
