/*
 * Relative endpoint names for the proxy service, held as compile-time constants. None begins with
 * a slash. Values that contain a slash, such as consumption/display, add a sub-path under another
 * name.
 */
namespace UiPath.Semantic.Activities.Services;

internal static class ProxyEndpoints
{
    public const string ComputerVision = "processCV";
    public const string OCR = "processOCR";
    public const string DocumentUnderstanding = "processDU";
    public const string AWS = "processAWS";
    public const string GPT = "processGPT";
    public const string TransformValue = "transformations";
    public const string ValueMatching = "valueMatching";
    public const string SchemaMatching = "schemaMatching";
    public const string ServiceVersion = "serviceVersion";
    public const string ClientVersion = "clientVersion";
    public const string Feedback = "feedback";
    public const string Newsfeed = "newsfeed";
    public const string Telemetry = "telemetry";
    public const string Exception = "exception";
    public const string DataCollection = "dataCollection";
    public const string DomRelations = "domRelations";
    public const string QuestionAnswer = "processQA";
    public const string SourceType = "sourceType";
    public const string Configuration = "configuration";
    public const string Patterns = "patterns";


    /// <summary>
    /// Consumption and ConsumptionDisplay share the consumption segment, with display one level
    /// below it.
    /// </summary>
    public const string Consumption = "consumption";
    public const string ConsumptionDisplay = "consumption/display";
    public const string ExecutionDataCollection = "execution/collection";

    /// <summary>
    /// RegistrationNotification nests loginNotification under registration.
    /// </summary>
    public const string Registration = "registration";
    public const string RegistrationNotification = "registration/loginNotification";

    public const string AccountConfiguration = "accountConfiguration";

    /// <summary>
    /// The universal extractor names are the bare words prepare and extract, with no shared prefix.
    /// </summary>
    public const string UniversalExtractorPrepare = "prepare";
    public const string UniversalExtractorExtract = "extract";

    /// <summary>
    /// ProcessCV has the same value as ComputerVision, so both names address processCV.
    /// </summary>
    public const string ProcessCV = "processCV";

    /// <summary>
    /// The operation endpoints share the operation/ prefix: start, consume and check.
    /// </summary>
    public const string StartOperation = "operation/start";
    public const string ConsumeOperation = "operation/consume";

    public const string CheckOperation = "operation/check";

}
