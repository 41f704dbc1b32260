/*
 * Shared string constants: names of the headers that scope requests to an organization unit or
 * folder path, including an encoded folder variant, and tags for coverage files at test set and
 * test case level.
 */
namespace UiPath.Shared.Testing.Orchestrator;

internal static class OrchestratorConstants
{
    public static readonly string OrganizationUnitIdHeaderName = "X-UIPATH-OrganizationUnitId";
    public static readonly string FolderPathHeaderName = "X-UIPATH-FolderPath";
    public static readonly string FolderPathEncodedHeaderName = "X-UIPATH-FolderPath-Encoded";

    public static readonly string TestSetCoverageFilesTag = "Coverage-Full";
    public static readonly string TestSetCoverageFilesSummarizedTag = "Coverage";
    public static readonly string TestCaseCoverageFilesTag = "Coverage";
}
