/*
 * Relative endpoint paths that are appended to the trimmed server base URL, plus scope names, one
 * of which is used to resolve that URL and to build the HTTP client.
 */
namespace UiPath.Shared.Testing.Orchestrator;

internal class OrchestratorEndpoints
{
    public static string OdataMetadataUrl => "/odata/$metadata";

    public static string TestAutomation_UploadTestCaseExecutionAttachment => "/api/TestAutomation/UploadTestCaseExecutionAttachment";
}

internal class Scopes
{
    public const string Orchestrator = "Orchestrator";
    public const string DataService = "DataService";
    public const string TestManagerHub = "testmanagerapi";
}
