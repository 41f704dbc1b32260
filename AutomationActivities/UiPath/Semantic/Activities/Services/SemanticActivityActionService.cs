/*
 * Runs the semantic UI activities: extracting fields from text, a file or a UI element through a
 * GPT service; reading values out of a web form; filling a web form from a data object; and
 * writing a single cached field. The two form flows share a pipeline. They check that the node is
 * a web page, send telemetry, then retry within the timeout budget: screenshot the page, extract
 * its DOM schema, and match it against a source or target schema. The fill flow then executes the
 * matching, and the extract flow turns it into an object. When consumption is required, an
 * operation is started in a context scope before any work and consumed only after the matching
 * (extract) or the execution (fill) has succeeded. Cancellation mostly ends a flow quietly with a
 * default or null result rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Core;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Models.LoadLazySchemaRequests;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Utils;
using IScreenshotService = UiPath.Semantic.Activities.Services.Contracts.IScreenshotService;

namespace UiPath.Semantic.Activities.Services;

internal partial class SemanticActivityActionService : ISemanticActivityActionService
{
    /// <summary>
    /// Carries the node whose URL is reported and the callback that receives the domain, for
    /// SendApplicationTelemetry.
    /// </summary>
    private record ApplicationTelemetryRequest(IUiNodeX NodeX, Action<string, object> TelemetryCallback);

    /// <summary>
    /// Input for GetFormSchemaAsync and GetFormDataAsync; a BrowserType other than None makes the
    /// screenshot be taken as a browser capture.
    /// </summary>
    private record FormSchemaRequest(IUiNodeX NodeX, NBrowserType BrowserType, Action<string, object> TelemetryCallback);

    /// <summary>
    /// The two schemas are passed to the matching service in this order. The extract flow passes
    /// the page's form schema as the source and the requested field list as the destination.
    /// </summary>
    private record MatchSchemasRequest(Schema SourceSchema, Schema DestinationSchema);

    /// <summary>
    /// Keys under which values are reported to the activity's telemetry callback.
    /// </summary>
    private const string BaseUrlTelemetryKey = "BaseUrl";
    private const string SourceSchemaTelemetryKey = "SourceSchema";
    private const string DestinationSchemaTelemetryKey = "DestinationSchema";
    private const string DataSourceTypeTelemetryKey = "DataSourceType";
    private const string DataSourceObjectTypeTelemetryKey = "DataSourceObjectType";
    private const string DefaultSchemaElementKey = "Element";
    private const string FieldsTelemetryKey = "Fields";

    /// <summary>
    /// Backoff settings shared by the fill and extract retry loops below.
    /// </summary>
    private static readonly DelayOptions s_delayOptions = new DelayOptions
    {
        BackOffRate = 3,
        DelayBetweenRetries = 333,
        MaxMultiplier = 3
    };

    private readonly IGPTService _gptService;
    private readonly IObjectSchemaExtractorService _objectExtractorService;
    private readonly ISchemaMatchingService _schemaMatchingService;
    private readonly IExecuteSchemaWithDriverService _executeSchemaWithDriverService;
    private readonly IDOMExtractorService _domExtractorService;
    private readonly IBrowserDebuggerScopeFactory _browserDebuggerScopeFactory;
    private readonly IDriverService _driverService;
    private readonly IDomainParserService _domainParserService;
    private readonly IScreenshotService _screenshotService;
    private readonly ITaggedLogger _logger;
    private readonly ISchemaDetectionService _schemaDetectionService;
    private readonly ISemanticActivityConsumptionService _consumptionService;
    private readonly IOperationContextService _contextService;

    public SemanticActivityActionService(
        IGPTService gptService,
        IObjectSchemaExtractorService objectExtractorService,
        ISchemaMatchingService schemaMatchingService,
        IExecuteSchemaWithDriverService executeSchemaWithDriverService,
        IDOMExtractorService domExtractorService,
        IBrowserDebuggerScopeFactory browserDebuggerScopeFactory,
        IDriverService driverService,
        IDomainParserService domainParserService,
        IScreenshotService screenshotService,
        ITaggedLoggerFactory loggerFactory,
        ISchemaDetectionService schemaDetectionService,
        ISemanticActivityConsumptionService consumptionService,
        IOperationContextService contextService)
    {
        _gptService = gptService;
        _objectExtractorService = objectExtractorService;
        _schemaMatchingService = schemaMatchingService;
        _executeSchemaWithDriverService = executeSchemaWithDriverService;
        _domExtractorService = domExtractorService;
        _browserDebuggerScopeFactory = browserDebuggerScopeFactory;
        _driverService = driverService;
        _domainParserService = domainParserService;
        _screenshotService = screenshotService;
        _schemaDetectionService = schemaDetectionService;
        _consumptionService = consumptionService;
        _contextService = contextService;
        // The logger is created from the factory for this type rather than injected directly.
        _logger = loggerFactory.Create<SemanticActivityActionService>();
    }

    /// <summary>
    /// Builds a GPT-backed schema for the input, then loads it lazily with the requested field
    /// names as queries. Text input is wrapped directly. File and UIElement inputs are first sent
    /// to the GPT service; any other input type sends an empty IndicateElementData.
    /// </summary>
    public async Task<UIExtractedData> ExtractUnstructuredDataAsync(IExtractUnstructuredDataData data, CancellationToken token)
    {
        Schema schema;
        if (data.InputType == ExtractUnstructuredDataInputType.Text)
        {
            schema = new Schema(DetectionType.GPT)
            {
                DetectionData = new GPTDetectionData
                {
                    Document = new DocumentText(data.Text)
                }
            };
        }
        else
        {
            var indicateData = new IndicateElementData();
            if (data.InputType == ExtractUnstructuredDataInputType.File)
            {
                indicateData.FilePath = data.FilePath;
            }
            else if (data.InputType == ExtractUnstructuredDataInputType.UIElement)
            {
                indicateData.Node = data.Node;
            }
            schema = await _gptService.GetSchemaAsync(new GPTExtractSchemaRequest { Data = indicateData }, token);
            token.ThrowIfCancellationRequested();
            // A null schema or one without detection data means nothing could be read from the
            // file or element, so it fails with the input type in the message.
            if (schema?.DetectionData is null)
                throw new UiAutomationException(string.Format(UiPath_UIAutomationNext.ExceptionNoTextExtracted, data.InputType));
        }

        var fields = data.Schema;
        // An explicit field list wins. Only when it is null or empty are the names taken from the
        // first CSV row, each trimmed; for example, a header row "Name, Email" yields Name and
        // Email.
        if (fields.IsNullOrEmpty())
        {
            // fill using a schema specified as a CSV string
            fields = CsvData.ReadFromString(data.SchemaAsCsvString)?.Lines.FirstOrDefault()?.Select(e => e?.Trim()).ToArray();
        }

        var request = new LoadLazySchemaFromQueriesRequest()
        {
            LazySchema = schema,
            Queries = fields
        };
        // The second GPT call resolves the lazy schema into values for exactly the queried fields.
        var extraJsonSchema = await _gptService.GetSchemaAsync(request, token);
        token.ThrowIfCancellationRequested();

        if (data.DelayAfter > 0)
        {
            // DelayAfter is passed to Thread.Sleep as milliseconds, so this blocks the calling
            // thread instead of awaiting.
            Thread.Sleep(data.DelayAfter);
        }

        // The comparison with false is true when the schema is null, when GetElements returns
        // null, or when it yields no elements.
        if (extraJsonSchema?.GetElements()?.ToArray().IsNullOrEmpty() != false)
        {
            // With no extracted elements, every requested field is returned with an empty value.
            // Duplicate field names make ToDictionary throw.
            return new UIExtractedData((fields ?? Array.Empty<string>()).ToDictionary(s => s, _ => string.Empty));
        }

        return new UIExtractedData(extraJsonSchema);
    }

    /// <summary>
    /// Reads values from a web form and returns them as T. FieldMappings maps each form label used
    /// for matching to the output property name.
    /// </summary>
    public async Task<T> ExtractFormDataAsync<T>(IExtractFormData data, TimeoutToken token)
    {
        // The scope lives until the method returns, so the consumption operation id set in it
        // stays available to the consume call below.
        using var operationScope = _contextService.CreateScope();

        if (data.IsOperationConsumptionRequired)
        {
            await StartOperationAsync(operationScope, SemanticFeature.ExtractFormData, token.CancellationToken);
            // A cancellation during operation start returns default before any browser work or
            // telemetry.
            if (token.IsCancellationRequested)
                return default;
        }

        var browserType = EnsureValidBrowser(data.NodeX, UiPath_UIAutomationNext.ActivityNameSemanticSetValue);

        Action<string, object> telemetryCallback = data.TelemetryCallback ?? DefaultTelemetryCallback;
        // Reports the requested field labels before matching starts.
        telemetryCallback(FieldsTelemetryKey, data.FieldMappings.Keys);
        SendApplicationTelemetry(new ApplicationTelemetryRequest(data.NodeX, telemetryCallback));

        var matching = await GetExtractSchemaMatchingAsync(data, browserType, telemetryCallback, token);
        if (token.IsCancellationRequested) return default;
        // The helper returns null on cancellation, which is handled above, or when no attempt
        // produced mappings; here that second case becomes NoMatchingException.
        if (matching == null || matching.Mappings.IsNullOrEmpty()) throw new NoMatchingException();

        if (data.IsOperationConsumptionRequired)
        {
            // Consumption is recorded once a matching exists, before the values are built.
            await _consumptionService.ConsumeAsync(token.CancellationToken);
        }

        // An empty JSON object is the fallback, so T is still created without values.
        var values = "{}";
        if (matching.Mappings != null && matching.Mappings.Any())
        {
            // Mappings missing either side are dropped. The target key is translated through
            // FieldMappings, so a key absent from it throws, and two keys mapped to the same name
            // throw on duplicate. Example: FieldMappings {"First name" → "FirstName"} with a
            // mapping whose target is "First name" and source value "Ann" gives
            // {"FirstName":"Ann"}.
            values = (matching.Mappings.Where(m => m.SourceElement != null && m.TargetElement != null)
                .ToDictionary(e => data.FieldMappings[e.TargetElement.Key], e => e.SourceElement.Value) ?? new Dictionary<string, string>()).ToJson();
        }
        return values.ToObject<T>();
    }

    /// <summary>
    /// Turns the fill data source into a source schema, then repeatedly reads the page's form
    /// schema and matches it until mappings appear, the token is cancelled, or time runs out.
    /// </summary>
    private async Task<SchemaMatching> GetFillFormSchemaMatchingAsync(IFillFormData data, NBrowserType browserType, Action<string, object> telemetryCallback,
        TimeoutToken token)
    {
        SchemaMatching matching = null;
        Schema destinationSchema = null;

        Schema sourceSchema = GetSourceSchema(data.DataSource);
        // An empty schema is accepted only when it is lazy, because a lazy schema is filled in
        // later from the destination field names.
        if (sourceSchema is null || (sourceSchema.IsEmpty && !sourceSchema.IsLazy))
            throw new DataSourceParseFailedException();

        telemetryCallback(DataSourceTypeTelemetryKey, GetSourceSchemaDataSourceType(sourceSchema).GetDisplayName());
        telemetryCallback(SourceSchemaTelemetryKey, sourceSchema.GetElements().Select(e => e.GetDisplayName()).ToArray());

        var destinationSchemaRequest = new FormSchemaRequest(data.NodeX, browserType, telemetryCallback);

        // The budget is clamped to at least 1 ms, so the retry still runs once when the timeout is
        // already spent.
        var remainingMilliseconds = Math.Max(token.GetRemainingMilliseconds(), 1);
        // The delegate returns true once mappings exist or the token is cancelled; otherwise it
        // returns whether the timeout has elapsed.
        await Retry<bool>.DoAsync(async () =>
            {
                try
                {
                    destinationSchema = await GetFormSchemaAsync(destinationSchemaRequest, token);

                    if (destinationSchema is null || destinationSchema.IsEmpty)
                    {
                        // if destination schema is wrong, we don't want to continue
                        // return as operation result and analyze in case of retries
                        return token.IsTimedOut;
                    }

                    // The lazy source is loaded on each attempt with that attempt's destination
                    // field names as queries.
                    var loadedSourceSchema = await LoadLazySourceSchemaIfNeededAsync(sourceSchema, destinationSchema, token.CancellationToken);

                    if (token.IsCancellationRequested) return true;

                    matching = await MatchSchemasAsync(new MatchSchemasRequest(loadedSourceSchema, destinationSchema), token.CancellationToken);
                }
                catch (Exception e) when (e is not HttpServiceException)
                {
                    _logger?.Exception(e);
                }

                if (token.IsCancellationRequested) return true;

                if (matching?.Mappings is not null && matching.Mappings.Any()) return true;

                return token.IsTimedOut;
            },
            remainingMilliseconds,
            0,
            s_delayOptions
        );

        if (token.IsCancellationRequested) return null;

        // Only the last attempt's destination schema is checked. A missing form wins over a
        // missing matching, which the caller reports as NoMatchingException.
        if (destinationSchema is null || destinationSchema.IsEmpty) throw new NoDestinationFieldsException();

        return matching;
    }

    /// <summary>
    /// Mirrors the fill loop for extraction. The page's form schema is the value source, and the
    /// destination is built from the requested labels alone.
    /// </summary>
    private async Task<SchemaMatching> GetExtractSchemaMatchingAsync(IExtractFormData data, NBrowserType browserType, Action<string, object> telemetryCallback,
        TimeoutToken token)
    {
        Schema formSchema = null;
        SchemaMatching matching = null;

        // Key-only elements carry just the labels; the matching attaches the form's values to
        // them.
        var targetSchema = new Schema(DetectionType.Manual, data.FieldMappings.Keys.Select(key => SchemaElement.KeyOnly(key)), null, null);

        var formSchemaRequest = new FormSchemaRequest(data.NodeX, browserType, telemetryCallback);

        var remainingMilliseconds = Math.Max(token.GetRemainingMilliseconds(), 1);
        await Retry<bool>.DoAsync(async () =>
            {
                try
                {
                    formSchema = await GetFormSchemaAsync(formSchemaRequest, token);

                    if (token.IsCancellationRequested) return true;

                    if (formSchema is null || formSchema.IsEmpty)
                    {
                        return token.IsTimedOut;
                    }

                    matching = await MatchSchemasAsync(new MatchSchemasRequest(formSchema, targetSchema), token.CancellationToken);
                }
                catch (Exception e) when (e is not HttpServiceException)
                {
                    _logger?.Exception(e);
                }

                if (token.IsCancellationRequested) return true;

                if (matching?.Mappings is not null && matching.Mappings.Any()) return true;

                return token.IsTimedOut;
            },
            remainingMilliseconds,
            0,
            s_delayOptions
        );

        if (token.IsCancellationRequested) return null;

        // After the retries, a page that never yielded form fields is reported as
        // NoFormFieldsException rather than as a missing matching.
        if (formSchema is null || formSchema.IsEmpty) throw new NoFormFieldsException();

        return matching;
    }

    /// <summary>
    /// Fills a web form from a data object: it validates, starts consumption if required, matches
    /// the object to the page's fields, executes the matching, and then records consumption.
    /// </summary>
    public async Task FillFormAsync(IFillFormData data, TimeoutToken token)
    {
        // A null data object or data source fails before any scope is created or any operation is
        // started.
        if (data?.DataSource is null)
            throw new DatatSourceNotInitializedException();

        using var operationScope = _contextService.CreateScope();

        if (data.IsOperationConsumptionRequired)
        {
            await StartOperationAsync(operationScope, SemanticFeature.FillForm, token.CancellationToken);
            if (token.IsCancellationRequested)
                return;
        }

        var browserType = EnsureValidBrowser(data.NodeX, UiPath_UIAutomationNext.ActivityNameSemanticFillForm);
        var telemetryCallback = data.TelemetryCallback ?? DefaultTelemetryCallback;
        SendApplicationTelemetry(new ApplicationTelemetryRequest(data.NodeX, telemetryCallback));
        // Reports the runtime type of the data source object, not its contents.
        telemetryCallback(DataSourceObjectTypeTelemetryKey, data.DataSource.GetType().FullName);

        var matching = await GetFillFormSchemaMatchingAsync(data, browserType, telemetryCallback, token);
        if (token.IsCancellationRequested) return;
        if (matching == null || matching.Mappings.IsNullOrEmpty()) throw new NoMatchingException();

        // Consumption is recorded only after execution completes without cancellation.
        await ExecuteMatchingAsync(matching, data.InputMethod, data.EnableValidation, token.CancellationToken);
        if (token.IsCancellationRequested) return;

        if (data.IsOperationConsumptionRequired)
        {
            await _consumptionService.ConsumeAsync(token.CancellationToken);
        }
    }

    /// <summary>
    /// Writes one value into the semantic element found in the cache: a matching of that single
    /// field, executed as a form fill is. An element that the cached schema does not list is
    /// targeted through its own raw element.
    /// </summary>
    public async Task SetValueAsync(ISetValueData data, CancellationToken token)
    {
        var destinationSchema = data.Cache.GetSchema() ?? throw new NoDestinationFieldsException();
        // The target is found by reference identity of the raw element, not by key. Otherwise a
        // new element is created from the description and the same raw element.
        var targetElement = destinationSchema.GetElements().FirstOrDefault(e => ReferenceEquals(e.RawElement, data.Element.RawElement))
            ?? new SchemaElement(data.Element.Description ?? string.Empty) { RawElement = data.Element.RawElement };
        // The source element reuses the target's identifier as its key, so the single mapping
        // pairs the value with that field.
        var sourceElement = SchemaElement.KeyValue(targetElement.GetIdentifier(), data.Value);

        var matching = new SchemaMatching
        {
            SourceSchema = new Schema(DetectionType.Manual, new[] { sourceElement })
            {
                // The source side borrows the destination's node and browser type, falling back to
                // None when the cached schema has no indicate data.
                IndicateElementData = new()
                {
                    Node = destinationSchema.Node,
                    BrowserType = destinationSchema.IndicateElementData?.BrowserType ?? NBrowserType.None,
                },
            },
            TargetSchema = destinationSchema,
            Mappings = new[] { new SchemaMatchingElement { SourceElement = sourceElement, TargetElement = targetElement } },
            Origin = SchemaMatchingOrigin.None,
        };

        await ExecuteMatchingAsync(matching, data.InputMethod, data.EnableValidation, token);
    }

    /// <summary>
    /// Brings the window to the foreground, captures the page, and extracts its DOM schema without
    /// table detection. It returns null for an empty form and reports the field names otherwise.
    /// </summary>
    private async Task<Schema> GetFormSchemaAsync(FormSchemaRequest request, TimeoutToken token)
    {
        await _driverService.ToForeground(request.NodeX, token.GetRemainingMilliseconds(), token.CancellationToken);

        var indicateData = await GetFormDataAsync(request, token.CancellationToken);
        var destinationSchema = await _domExtractorService.GetSchemaAsync(new ExtractDOMRequest
        {
            IndicateData = indicateData,
            ExtractCVTables = false,
            ExtractFrameworkTables = false
        }, token.CancellationToken);

        if (destinationSchema is not null)
        {
            // The indicate data is attached before the empty check; ExecuteMatchingAsync later
            // reads the browser type from it.
            destinationSchema.IndicateElementData = indicateData;
        }

        if (destinationSchema is null || destinationSchema.IsEmpty) return null;

        request.TelemetryCallback(DestinationSchemaTelemetryKey, destinationSchema.GetElements().Select(e => e.GetDisplayName()).ToArray());

        return destinationSchema;
    }

    /// <summary>
    /// Collects the top-level app node, a screenshot, its area, and the page URL for DOM
    /// extraction. It returns null if cancellation arrives after the screenshot.
    /// </summary>
    private async Task<IndicateElementData> GetFormDataAsync(FormSchemaRequest request, CancellationToken token)
    {
        var appNodeX = _driverService.GetTopParent(request.NodeX);

        Rectangle screenshotArea;
        string base64;
        var screenshotResult = await _screenshotService.TakeScreenshotAsync(new TakeScreenshotRequest
        {
            IsBrowser = request.BrowserType != NBrowserType.None,
            Node = request.NodeX
        });

        try
        {
            // A missing screenshot becomes an empty area and an empty base64 image rather than an
            // error.
            screenshotArea = screenshotResult?.ScreenshotArea ?? Rectangle.Empty;

            base64 = screenshotResult?.Image?.ToBase64() ?? string.Empty;
            if (token.IsCancellationRequested) return null;

            var url = _driverService.GetAttribute<string>(request.NodeX, UiNodeAttribute.Url);

            return new IndicateElementData
            {
                AppNode = appNodeX,
                BrowserType = request.BrowserType,
                ImageArea = screenshotArea,
                ImageBase64 = base64,
                Url = url,
                Node = request.NodeX
            };
        }
        finally
        {
            // The screenshot result is disposed on every path, including the early cancellation
            // return.
            screenshotResult?.Dispose();
        }
    }

    /// <summary>
    /// Only web nodes are accepted; any other node throws with the activity name in the message.
    /// </summary>
    private UiPath.UIAutomationNext.Enums.NBrowserType EnsureValidBrowser(IUiNodeX node, string activityName)
    {
        if (!_driverService.IsWeb(node))
        {
            throw new UnsupportedBrowserException(activityName);
        }

        return _driverService.GetBrowserType(node);
    }

    /// <summary>
    /// Reports only the registrable domain (or a local-file marker) of the page URL. A blank URL
    /// sends nothing.
    /// </summary>
    private void SendApplicationTelemetry(ApplicationTelemetryRequest request)
    {
        string url = _driverService.GetAttribute<string>(request.NodeX, UiNodeAttribute.Url);
        if (!string.IsNullOrWhiteSpace(url))
        {
            request.TelemetryCallback(BaseUrlTelemetryKey, _domainParserService.GetRegistrableDomainOrLocalFile(url));
        }
    }

    /// <summary>
    /// A lazy source is loaded using the destination's plain element names as queries; a null
    /// context yields a null schema. A non-lazy source is returned unchanged.
    /// </summary>
    private async Task<Schema> LoadLazySourceSchemaIfNeededAsync(Schema sourceSchema, Schema destinationSchema, CancellationToken token)
    {
        if (sourceSchema.IsLazy)
        {
            var loadLazySchemaRequest = new LoadLazySchemaFromQueriesRequest()
            {
                LazySchema = sourceSchema,
                Queries = destinationSchema.PlainElements.Select(e => e.GetDisplayName()).ToArray()
            };
            var context = await _schemaDetectionService.LoadLazySchemaAsync(loadLazySchemaRequest, token);
            sourceSchema = context?.Schema;
        }
        return sourceSchema;
    }

    /// <summary>
    /// Normalizes a matching with null or empty mappings to null, so callers test a single
    /// condition.
    /// </summary>
    private async Task<SchemaMatching> MatchSchemasAsync(MatchSchemasRequest request, CancellationToken token)
    {
        var matching = await _schemaMatchingService.GetSchemaMatchingAsync(request.SourceSchema, request.DestinationSchema, false, token);
        if (matching is not null && !matching.Mappings.IsNullOrEmpty()) return matching;

        return null;
    }

    /// <summary>
    /// Executes a matching against the target page. The Debugger input method attaches a browser
    /// debugger scope, which is disposed when the method ends; other methods pass a null scope.
    /// </summary>
    private async Task ExecuteMatchingAsync(SchemaMatching matching, InputMethod inputMethod, bool enableValidation, CancellationToken token)
    {
        var destinationSchema = matching.TargetSchema;
        using var scope = inputMethod == InputMethod.Debugger ?
            await AttachToBrowserAsync(destinationSchema.Node, token) :
            null;

        if (token.IsCancellationRequested) return;
        try
        {
            // Validation is strict only when enabled, otherwise basic. Semantic value matching
            // follows the LLM feature flag.
            await _executeSchemaWithDriverService.ExecuteAsync(new ExecuteSchemaRequest
            {
                BrowserType = destinationSchema.IndicateElementData.BrowserType,
                DebuggerScope = scope,
                Callback = ExecutionCallbackNoImpl.Instance,
                Options = new SetValueOptions
                {
                    IsSemanticValueMatchingEnabled = Features.EnableLLMForSemanticActivities,
                    InputMethod = inputMethod.ToInteractionMode()
                },
                SchemaMatching = matching,
                ImageArea = destinationSchema.ImageArea,
                IndicateTargetData = destinationSchema.IndicateElementData,
                TargetApp = destinationSchema.Node,
                ValidationOptions = enableValidation ? ExecutionValidationOptions.Strict : ExecutionValidationOptions.Basic
            }, token);
        }
        catch (ExecutionValidationException e)
        {
            // Validation failures are rethrown as SemanticExecutionException, keeping only the
            // message.
            throw new SemanticExecutionException(e.Message);
        }
    }

    /// <summary>
    /// Returns an attached scope, and the caller owns its disposal.
    /// </summary>
    private async Task<IBrowserDebuggerScope> AttachToBrowserAsync(IUiNodeX node, CancellationToken token)
    {
        var scope = _browserDebuggerScopeFactory.CreateScope();
        await scope.AttachAsync(node, token);
        return scope;
    }

    /// <summary>
    /// Stores the feature and the operation id from the consumption service in the scope context
    /// before any work.
    /// </summary>
    private async Task StartOperationAsync(IOperationScope operationScope, SemanticFeature feature, CancellationToken token)
    {
        operationScope.Context.Feature = feature;
        operationScope.Context.OperationId = await _consumptionService.StartAsync(token);
    }

    /// <summary>
    /// Failures other than UiAutomationException are logged and wrapped as
    /// DataSourceParseUnexpectedException. UiAutomationException passes through unchanged.
    /// </summary>
    private Schema GetSourceSchema(object dataSource)
    {
        try
        {
            return _objectExtractorService.GetSchema(new ObjectSchemaExtractorRequest()
            {
                Source = dataSource,
                EnablePlainText = Features.EnableLLMForSemanticActivities
            });
        }
        catch (Exception exception) when (exception is not UiAutomationException)
        {
            _logger?.Exception(exception);

            throw new DataSourceParseUnexpectedException(exception);
        }
    }

    /// <summary>
    /// GPT detection means text input, object detection carries its own type, and anything else,
    /// including a null schema, maps to None.
    /// </summary>
    private static DataSourceType GetSourceSchemaDataSourceType(Schema schema)
    {
        return schema?.DetectionData switch
        {
            GPTDetectionData => DataSourceType.Text,
            ObjectDetectionData objectDetectionData => objectDetectionData.DataSourceType,
            _ => DataSourceType.None,
        };
    }

    /// <summary>
    /// No-op used when the activity supplies no telemetry callback, so the reporting calls need no
    /// null checks.
    /// </summary>
    private static void DefaultTelemetryCallback(string key, object value) { }
}
