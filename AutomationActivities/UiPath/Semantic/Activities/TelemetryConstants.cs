/*
 * String constants used as telemetry names, keys and values, kept in one place so every caller
 * uses identical spelling. Dotted values read as Category.Action names, and single PascalCase
 * words read as property keys or plain values. Nothing here fixes which reader expects which
 * string, so editing a value changes what every caller sends under that name. Being const, each
 * value is fixed at build time for its users in this assembly.
 */
namespace UiPath.Semantic.Activities;

internal static class TelemetryConstants
{
    public const string AppName = "ApplicationName";
    /// <summary>
    /// This value is not the same string as SemanticConsumers.ClipboardAI ("CLIPBOARD-AI"), so the
    /// two constants cannot stand in for each other.
    /// </summary>
    public const string ClipboardAI = "UiPath.ClipboardAI";
    public const string Indicate = "Indicate";
    public const string Source = "Source";
    public const string Destination = "Destination";
    public const string Target = "Target";
    /// <summary>
    /// Yes, No and Canceled are answer values rather than keys, and they are written as plain
    /// capitalized words.
    /// </summary>
    public const string Yes = "Yes";
    public const string No = "No";
    public const string Canceled = "Canceled";
    /// <summary>
    /// The dotted constants from here through MarketingConsent share a Category.Action form; some
    /// differ from their identifiers, e.g. PdfViewer is "PdfViewer.Indicate".
    /// </summary>
    public const string SchemaMatchingPredicted = "SchemaMatching.Predicted";
    public const string SchemaMatchingExecuted = "SchemaMatching.Executed";
    public const string DetectionSourceType = "Detection.SourceType";
    public const string ProductInstall = "Product.Install";
    public const string ExtensionInstall = "Extension.Install";
    public const string ExecutionCache = "ExecutionCache";
    public const string TransformationPerformed = "Transformation.Performed";
    public const string AppScreenshotDefinition = "ApplicationScreenshot.Definition";
    public const string PdfViewer = "PdfViewer.Indicate";
    public const string OperationExecute = "Operation.Execute";
    public const string SchemaEvents = "Schema.Events";
    public const string MappingsPredicted = "Mappings.Predicted";
    public const string AggregationAnalysis = "Aggregation.Analysis";
    public const string TutorialProgress = "Tutorial.Progress";
    public const string TutorialReset = "Tutorial.Reset";
    public const string SchemaExtractors = "Schema.Extractors";
    public const string UserMappingChanges = "User.MappingChanges";
    public const string MarketingConsent = "Marketing.Consent";
    /// <summary>
    /// From here on, values are single PascalCase words that mostly match their identifiers, except
    /// where noted.
    /// </summary>
    public const string OperationType = "OperationType";
    public const string MapperRequested = "MapperRequested";
    public const string App = "App";
    public const string TableSize = "TableSize";
    public const string ImageSize = "ImageSize";
    public const string ClippingRegion = "ClippingRegion";
    public const string Form = "Form";
    public const string SingleInput = "SingleInput";
    public const string PasteType = "PasteType";
    public const string IsFromHistory = "IsFromHistory";
    public const string UserChoice = "UserChoice";
    public const string Classifier = "Classifier";
    public const string NA = "NA";
    public const string FirstInstall = "FirstInstall";
    public const string InstallationId = "InstallationId";
    public const string Name = "Name";
    public const string Success = "Success";
    public const string IsUpgrade = "IsUpgrade";
    public const string Updated = "Updated";
    public const string Added = "Added";
    public const string Application = "Application";
    public const string EntryType = "EntryType";
    public const string EntryKey = "EntryKey";
    public const string EntryTrace = "EntryTrace";
    public const string Results = "Results";
    public const string AppDefinition = "AppDefinition";
    public const string ProcessName = "ProcessName";
    public const string Action = "Action";
    public const string EventType = "EventType";
    public const string Schema = "Schema";
    /// <summary>
    /// Empty holds the literal "_Empty", not an empty string; the leading underscore keeps it
    /// distinct from every other value here.
    /// </summary>
    public const string Empty = "_Empty";
    public const string DetectionType = "DetectionType";
    public const string Elements = "Elements";
    public const string Length = "Length";
    /// <summary>
    /// The Time-suffixed keys, such as PredictionTime, AnalysisTime and TotalTime, name durations;
    /// no unit is fixed by these constants.
    /// </summary>
    public const string PredictionTime = "PredictionTime";
    public const string AnalysisTime = "AnalysisTime";
    public const string SourceClassificationCompletionTime = "SourceClassificationCompletionTime";
    public const string SourceUserClassificationTime = "SourceUserClassificationTime";
    public const string SourceLazySchemaCompletionTime = "SourceLazySchemaCompletionTime";
    public const string IsBackground = "IsBackground";
    public const string IndicateElementTime = "IndicateElementTime";
    public const string DetectionCompletionTime = "DetectionCompletionTime";
    public const string TotalTime = "TotalTime";
    public const string CustomModelIdentifier = "CustomModelIdentifier";
    public const string Browser = "Browser";
    public const string Domain = "Domain";
    public const string ExtendedURL = "ExtendedURL";
    public const string PageTitle = "PageTitle";
    public const string BrowserType = "BrowserType";
    public const string DetectionTime = "DetectionTime";
    public const string IsAutoHideRibbonEnabled = "IsAutoHideRibbonEnabled";
    public const string IsMapperEnforced = "IsMapperEnforced";
    public const string Mappings = "Mappings";
    public const string SourceTransformations = "SourceTransformations";
    public const string Origin = "Origin";
    public const string Payload = "Payload";
    public const string OSVersion = "OSVersion";
    public const string ProductLanguage = "ProductLanguage";
    public const string SystemLanguage = "SystemLanguage";
    public const string UserCountry = "UserCountry";
    public const string DeviceType = "DeviceType";
    /// <summary>
    /// Screen and window sizes use separate Width and Height keys, four in all.
    /// </summary>
    public const string ScreenWidth = "ScreenWidth";
    public const string ScreenHeight = "ScreenHeight";
    public const string WindowWidth = "WindowWidth";
    public const string WindowHeight = "WindowHeight";
    /// <summary>
    /// Desktop and Laptop are value words, like Yes and No, rather than key names.
    /// </summary>
    public const string Desktop = "Desktop";
    public const string Laptop = "Laptop";
}
