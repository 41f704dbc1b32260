/*
 * Declares a setter and getter for a project identifier string.
 */
namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDocumentUnderstandingProjectService
{
    void SetProject(string projectId);

    string GetProject();
}
