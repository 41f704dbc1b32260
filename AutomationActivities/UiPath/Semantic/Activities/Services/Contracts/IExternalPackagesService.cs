/*
 * Reports whether optional external packages such as Excel, Google Sheets, Word, PowerPoint and
 * PDF are available, with an IsInitialized flag, initialization from a workflow runtime or a
 * collection of assembly strings, and an EnableAll switch.
 */
using UiPath.Activities.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IExternalPackagesService
{
    bool IsInitialized { get; }

    bool IsGoogleSheetsAvailable { get; }

    bool IsExcelAvailable { get; }

    bool IsRobotClientAvailable { get; }

    bool IsOidcClientAvailable { get; }

    bool IsWordAvailable { get; }

    bool IsPowerPointAvailable { get; }

    bool IsPdfLibraryAvailable { get; }

    bool IsDriverExtensionsAvailable { get; }

    void EnableAll();

    void Initialize(IWorkflowRuntime workflowRuntime);

    void Initialize(IReadOnlyCollection<string> assemblies);
}
