/*
 * Uploads a file as an attachment of the running test case execution. AttachDocument first calls
 * InitializeAsync, which resolves the server URL, reads the API version once from a metadata
 * response header, clears the REST client and adds folder or organization unit headers taken from
 * the workflow settings. It then checks the connection again, skips servers reporting a version
 * below 12.0, and posts a multipart form holding the file and a JSON message with the job id and
 * tags. A 404 from the upload is logged as skipped and treated as handled.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using UiPath.Activities.Contracts;
using UiPath.Robot.Activities.Api;
using UiPath.Shared.Testing.Orchestrator.Interfaces;
using UiPath.Shared.Testing.Orchestrator.Localization;
using UiPath.Shared.Testing.Orchestrator.Rest;
using System.IO;
using System.Net.Http;

namespace UiPath.Shared.Testing.Orchestrator;

/// <remarks>
/// It utilizes exceptions to communicate with testing activities
/// </remarks>
public class SharedOrchestratorService : ISharedOrchestratorService
{
    private readonly IWorkflowRuntime _workflowRuntime;
    private readonly IExecutorRuntime _executorRuntime;
    private readonly IRunningJobInformation _runningJobInformation;
    private readonly IHttpClientRestApi _httpClientRestApi;
    private string? _folderPath;

    public string? OrchestratorUrl { get; private set; }

    /// <summary>
    /// Stays null until a metadata response carries a parsable version; a null version passes
    /// ValidateVersion.
    /// </summary>
    public Version? ApiVersion { get; private set; }

    private static Version OrchestratorProtocolVersion_V21_4 => Version.Parse("12.0");

    public SharedOrchestratorService(
        IWorkflowRuntime workflowRuntime,
        IExecutorRuntime executorRuntime,
        IRunningJobInformation runningJobInformation,
        IHttpClientRestApi? httpClientRestApi = null)
    {
        _workflowRuntime = workflowRuntime;
        _executorRuntime = executorRuntime;
        _runningJobInformation = runningJobInformation;
        _httpClientRestApi = httpClientRestApi ?? new HttpClientRestApi(_executorRuntime.AccessProvider, Scopes.Orchestrator);
    }

    public async Task AttachDocument(string filePath, IEnumerable<string>? tags, CancellationToken cancellationToken)
    {
        // Passing true makes connection and header problems trace and return instead of throwing,
        // so the upload can be skipped quietly.
        await InitializeAsync(shouldExitIfNotConnected: true);

        var logMessage = new LogMessage
        {
            EventType = System.Diagnostics.TraceEventType.Information,
            Message = AttachDocumentSharedStrings.Instance.AttachDocumentSkipped
        };

        // InitializeAsync reports no result when told to exit quietly, so the URL lookup is
        // repeated here; on failure the skipped message is logged and nothing is sent.
        if (!await IsOrchestratorConnected())
        {
            _executorRuntime.LogMessage(logMessage);
            return;
        }

        // Only a known version below 12.0 stops the upload, e.g. 11.0 logs a warning and returns;
        // an unknown version continues.
        if (!ValidateVersion(OrchestratorProtocolVersion_V21_4))
            return;

        var uploadEndpoint = OrchestratorUrl + OrchestratorEndpoints.TestAutomation_UploadTestCaseExecutionAttachment;

        // Null tags become an empty list, so the serialized message holds [] rather than null.
        var testCaseExecutionAttachmentRequestMessage = new TestCaseExecutionAttachmentRequestMessage
                                                        {
                                                            JobKey = _runningJobInformation.JobId,
                                                            Tags = tags?.ToList() ?? Enumerable.Empty<string>().ToList()
                                                        };

        // The stream stays open until the method ends, which covers the awaited upload that reads
        // it; a missing file throws here.
        using var fs = File.OpenRead(filePath);

        var multipartFormDataContent = CreateFormData(
            new KeyValuePair<string, FileStream>("file", fs),
            new KeyValuePair<string, object>("testCaseExecutionAttachmentRequestMessage", testCaseExecutionAttachmentRequestMessage));

        // The callback receives the failed response: for 404 it logs the skipped message and
        // returns true to mark it handled; any other status returns false and is left to
        // PostFileAsync.
        await _httpClientRestApi.PostFileAsync(uploadEndpoint, multipartFormDataContent,
                                               e =>
                                               {
                                                   if (e.StatusCode == HttpStatusCode.NotFound)
                                                   {
                                                       _executorRuntime.LogMessage(logMessage);
                                                       return true;
                                                   }

                                                   return false;
                                               }, cancellationToken);
    }

    private async Task<bool> IsOrchestratorConnected()
    {
        try
        {
            // Any exception from the lookup counts as not connected; on success slashes are
            // trimmed from both ends, e.g. '/a/b/' becomes 'a/b', so endpoint paths starting with
            // '/' can be appended.
            OrchestratorUrl = (await _executorRuntime.AccessProvider.GetResourceUrl(Scopes.Orchestrator)).Trim('/');
            return true;
        }
        catch
        {
            return false;
        }
    }

    public async Task InitializeAsync(bool shouldExitIfNotConnected = false)
    {
        var isOrchestratorConnected = await IsOrchestratorConnected();
        // The version is fetched at most once per instance; a missing or unparsable header leaves
        // it null, so a later call tries again.
        if (isOrchestratorConnected && ApiVersion == null)
        {
            var endpoint = OrchestratorUrl + OrchestratorEndpoints.OdataMetadataUrl;
            _httpClientRestApi.Clear();
            var response = await _httpClientRestApi.GetRequestAsync(endpoint, e => false);
            // A missing header leaves the version unknown; only the first listed version is parsed.
            if (response.Headers.TryGetValues("api-supported-versions", out var versions)
                && Version.TryParse(versions.FirstOrDefault(), out var version))
                ApiVersion = version;
        }

        _httpClientRestApi.Clear();
        // Not awaited because the method is synchronous despite its name; its exceptions reach the
        // caller directly.
        ValidateConnectionAsync(isOrchestratorConnected, _folderPath, shouldExitIfNotConnected);
    }

    /// <summary>
    /// Builds an octet-stream file part named by the key and carrying the stream's file name, plus
    /// a UTF-8 JSON part for the object; a null value leaves its part out.
    /// </summary>
    private MultipartFormDataContent CreateFormData(KeyValuePair<string, FileStream?> streamKvp,
                                                    KeyValuePair<string, object?> kvp,
                                                    Func<string, string>? alterSerializedObject = null)
    {
        var multipartFormDataContent = new MultipartFormDataContent();
        if (streamKvp.Value != null)
        {
            var fileStreamContent = new StreamContent(streamKvp.Value);
            fileStreamContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            fileStreamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                                                           {
                                                               Name = streamKvp.Key,
                                                               FileName = streamKvp.Value.Name
                                                           };

            multipartFormDataContent.Add(fileStreamContent, streamKvp.Key);
        }

        if (kvp.Value != null)
        {
            var valueSerialized = Newtonsoft.Json.JsonConvert.SerializeObject(kvp.Value);
            if (alterSerializedObject != null)
                valueSerialized = alterSerializedObject(valueSerialized);
            multipartFormDataContent.Add(new StringContent(valueSerialized, Encoding.UTF8), kvp.Key);
        }

        return multipartFormDataContent;
    }

    private bool ValidateVersion(Version version)
    {
        if (ApiVersion != null && ApiVersion < version)
        {
            _executorRuntime.LogMessage(new LogMessage
                                        {
                                            EventType = System.Diagnostics.TraceEventType.Warning,
                                            Message = AttachDocumentSharedStrings.Instance.LogOrchestratorNotSupportedException
                                        });
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks the connection first, then the scoping headers; with shouldExitIfNotConnected either
    /// failure only traces and returns without adding headers, otherwise it throws.
    /// </summary>
    private void ValidateConnectionAsync(bool isOrchestratorConnected, string? folderPath = null, bool shouldExitIfNotConnected = false)
    {
        if (!isOrchestratorConnected)
        {
            System.Diagnostics.Trace.TraceError(AttachDocumentSharedStrings.Instance.RobotNotConnectedToOrchestrator);
            if (shouldExitIfNotConnected)
                return;
            throw new Exception(AttachDocumentSharedStrings.Instance.RobotNotConnectedToOrchestrator);
        }

        if (!HasFolderOrOrganizationUnit(out var headers))
        {
            System.Diagnostics.Trace.TraceWarning(AttachDocumentSharedStrings.Instance.NoFolderOrganizationUnitHeadersException);
            if (shouldExitIfNotConnected)
                return;
            throw new Exception(AttachDocumentSharedStrings.Instance.NoFolderOrganizationUnitHeadersException);
        }

        if (folderPath != null)
        {
            headers.Remove(OrchestratorConstants.FolderPathHeaderName);
            headers.Add(OrchestratorConstants.FolderPathEncodedHeaderName, ToBase64Header(folderPath));
        }

        _httpClientRestApi.AddHeaders(headers);
    }

    private bool HasFolderOrOrganizationUnit(out IDictionary<string, string> headers)
    {
        // The headers are copied into a new dictionary, so later edits leave the workflow settings
        // untouched; duplicate keys would make ToDictionary throw.
        headers = _workflowRuntime.OrchestratorSettings.GetHeaders().ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        return headers.ContainsKey(OrchestratorConstants.OrganizationUnitIdHeaderName)
            || headers.ContainsKey(OrchestratorConstants.FolderPathHeaderName);
    }

    private static string ToBase64Header(string value)
    {
        // Encoding.Unicode gives UTF-16 little-endian bytes before Base64, e.g. "A" becomes bytes
        // 41 00 and then "QQA="; null encodes as an empty string.
        return Convert.ToBase64String(Encoding.Unicode.GetBytes(value ?? string.Empty));
    }
}
