/*
 * Request header names, built at compile time from constant interpolated strings. Most start with
 * HeaderPrefix; for example, UserId expands to X-UIPATH-SEMANTIC-USER-ID. The later groups are
 * full literal names. HTTP header names are case-insensitive, so the mixed-case and lower-case
 * values still match.
 */
namespace UiPath.Semantic.Activities.Services;

internal static class SemanticHeaders
{
    /// <summary>
    /// Kept private so only the expanded names leave the class. Changing it renames every prefixed
    /// header at once.
    /// </summary>
    private const string HeaderPrefix = "X-UIPATH-SEMANTIC";
    public const string UserId = $"{HeaderPrefix}-USER-ID";
    public const string WindowsUser = $"{HeaderPrefix}-WUSER";
    public const string Version = $"{HeaderPrefix}-VERSION";
    public const string BuildVersion = $"{HeaderPrefix}_BUILD-VERSION";
    public const string SessionId = $"{HeaderPrefix}-SESSION-ID";
    public const string OperationId = $"{HeaderPrefix}-OPERATION-ID";
    public const string DestinationId = $"{HeaderPrefix}-DESTINATION-ID";
    public const string Megapixels = $"{HeaderPrefix}-MP";
    public const string Tokens = $"{HeaderPrefix}-TOKENS";
    public const string DetectionType = $"{HeaderPrefix}-DETECTION-TYPE";
    public const string MatchingVersion = $"{HeaderPrefix}-MATCHING-VERSION";
    public const string QuestionAnswerType = $"{HeaderPrefix}-QA-TYPE";
    public const string UniversalExtractorTypeType = $"{HeaderPrefix}-UE-TYPE";
    public const string UniversalExtractorQueryType = $"{HeaderPrefix}-UE-QUERY-TYPE";
    public const string Consumer = $"{HeaderPrefix}-CONSUMER";
    public const string Feature = $"{HeaderPrefix}-FEATURE";

    /// <summary>
    /// Runtime context headers: job, process name, target framework, folder and initiator.
    /// </summary>
    public const string RuntimeJobId = $"{HeaderPrefix}-JOB-ID";
    public const string RuntimeProcessName = $"{HeaderPrefix}-PROCESS-NAME";
    public const string RuntimeTargetFramework = $"{HeaderPrefix}-TARGET-FRAMEWORK";
    public const string RuntimeFolderId = $"{HeaderPrefix}-FOLDER-ID";
    public const string RuntimeInitiatedBy = $"{HeaderPrefix}-INITIATED-BY";

    /// <summary>
    /// These keep mixed case after the prefix, giving for example
    /// X-UIPATH-SEMANTIC-AuthenticationType.
    /// </summary>
    public const string AuthenticationType = $"{HeaderPrefix}-AuthenticationType";
    public const string CvApiKey = $"{HeaderPrefix}-CvApiKey";

    public const string DuProjectId = $"{HeaderPrefix}-DU-PROJECT-ID";
    public const string DuDigitizeFeatureFlag = $"{HeaderPrefix}-DU-DIGITIZE-FEATURE-FLAG";
    /// <summary>
    /// From here on the names are literal and do not use HeaderPrefix.
    /// </summary>
    public const string SchemaDiscovery = $"X-UIPATH-FEATURE-FLAG-SCHEMA-DISCOVERY";
    public const string DuPageRange = "X-UIPATH-PAGE-RANGE";
    public const string ApiVersion = "X-UIPATH-API-VERSION";
    public const string Metadata = "X-UIPATH-Metadata";
    public const string DocType = "X-UIPATH-Doctype";

    /// <summary>
    /// License, version and tenant headers use the shorter X-UIPATH root.
    /// </summary>
    public const string License = "X-UIPATH-License";
    public const string ResourceVersion = "X-UIPATH-RESOURCE-VERSION";
    public const string UIPathVersion = "X-UIPATH-Version";
    public const string UIPathTenantGlobalId = "x-uipath-tenantglobalid";

}
