/*
 * Builds a schema for an indicated UI element, file or sheet by picking an extractor from the
 * requested detection type, then prepares the result for callers. RunDetectionAsync is the entry
 * point. It fills in PDF info for live indications, calls DetectSchemaAsync, stamps the schema
 * with indication data and timing, saves it, sends telemetry, trims destination schemas,
 * validates, and may open the saved detection. DetectSchemaAsync first reuses an already extracted
 * or history schema; otherwise it dispatches by type, and the Auto and ComputerVision cases can
 * fall through to other cases. Lazy schemas load in a second step: queries come from the
 * destination schema or from persisted user matches, and the lazy schema's own technology answers
 * them.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Models.Contracts;
using UiPath.Semantic.Activities.Models.LoadLazySchemaRequests;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Enums;
using UiPath.UIAutomationCore;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Properties;
using UiPath.Shared.Recorder.Design.Services.Contracts;

namespace UiPath.Semantic.Activities.Services
{
    internal partial class SchemaDetectionService : ISchemaDetectionService
    {
        /// <summary>
        /// One extractor per detection technology; the constructor only stores them and
        /// DetectSchemaAsync chooses among them per request.
        /// </summary>
        private readonly IDOMExtractorService _domExtractorService;
        private readonly IDocumentUnderstandingService _documentUnderstandingService;
        private readonly ICVExtractorService _cvExtractorService;
        private readonly IAmazonTextractService _amazonTextractService;
        private readonly IGPTService _gptService;
        private readonly IPdfExtractorService _pdfExtractorService;
        private readonly IQuestionAnswerService _questionAnswerService;
        private readonly IDocumentUnderstandingProjectService _duProjectService;
        private readonly ISemanticTelemetryService _telemetryService;
        private readonly IProcessService _processService;
        private readonly IPersistenceService _persistenceService;
        private readonly ISchemaValidationService _schemaValidationService;
        private readonly IGoogleSheetsService _googleSheetsService;
        private readonly IExcelExtractorService _excelExtractorService;
        private readonly IWordExtractorService _wordExtractorService;
        private readonly IPowerPointExtractorService _powerPointExtractorService;
        private readonly IUniversalExtractorService _universalExtractorService;
        private readonly IIndicatedDataService _indicatedDataService;
        private readonly IHistoryExtractorService _historyExtractorService;
        private readonly UiPath.UIAutomationNext.Logger.ITaggedLogger _logger;
        /// <summary>
        /// Read once in the constructor through IConfigService.Get; only Settings.AutoOpenDetection
        /// is consulted in this class.
        /// </summary>
        private readonly Config _config;

        public SchemaDetectionService(
            IDOMExtractorService domExtractorService,
            IDocumentUnderstandingService documentUnderstandingService,
            ICVExtractorService cvExtractorService,
            IAmazonTextractService amazonTextractService,
            IGPTService gptService,
            IPdfExtractorService pdfExtractorService,
            IQuestionAnswerService questionAnswerService,
            IDocumentUnderstandingProjectService duProjectService,
            ISemanticTelemetryService telemetryService,
            IProcessService processService,
            IPersistenceService persistenceService,
            ISchemaValidationService schemaValidationService,
            IConfigService configService,
            IGoogleSheetsService googleSheetsService,
            IExcelExtractorService excelExtractorService,
            IWordExtractorService wordExtractorService,
            IPowerPointExtractorService powerPointExtractorService,
            IUniversalExtractorService universalExtractorService,
            IHistoryExtractorService historyExtractorService,
            UiPath.UIAutomationNext.Logger.ITaggedLoggerFactory loggerFactory,
            IIndicatedDataService indicatedDataService)
        {
            _domExtractorService = domExtractorService;
            _documentUnderstandingService = documentUnderstandingService;
            _cvExtractorService = cvExtractorService;
            _amazonTextractService = amazonTextractService;
            _gptService = gptService;
            _pdfExtractorService = pdfExtractorService;
            _questionAnswerService = questionAnswerService;
            _duProjectService = duProjectService;
            _telemetryService = telemetryService;
            _processService = processService;
            _persistenceService = persistenceService;
            _schemaValidationService = schemaValidationService;
            _config = configService.Get();
            _googleSheetsService = googleSheetsService;
            _excelExtractorService = excelExtractorService;
            _wordExtractorService = wordExtractorService;
            _powerPointExtractorService = powerPointExtractorService;
            _universalExtractorService = universalExtractorService;
            _indicatedDataService = indicatedDataService;
            _historyExtractorService = historyExtractorService;
            // Logger tagged with this class; RunDetectionAsync also derives a performance logger
            // from it to time each step.
            _logger = loggerFactory.Create<SchemaDetectionService>();
        }

        /// <summary>
        /// Runs the full detection pipeline and always returns a context, even when no schema was
        /// found, so that validation results reach the caller; only cancellation or thrown errors
        /// end it early.
        /// </summary>
        public async Task<ISchemaContext> RunDetectionAsync(IDetectSchemaRequest request, CancellationToken token)
        {
            // IndicateElement is dereferenced unconditionally further down, so both checks must
            // stay ahead of any other work.
            if (request == null) throw new ArgumentNullException(nameof(request));
            if (request.IndicateElement == null) throw new System.ArgumentNullException(nameof(request.IndicateElement));

            var perfLogger = _logger.GetPerformanceLogger();

            _logger.Info?.Write(
                $"RunDetectionAsync with DetectionType={request.DetectionTypeData?.DetectionType}, {GetIndicateDataAsString(request.IndicateElement)}");

            // Taken before the PDF info lookup, so the recorded detection time includes that
            // lookup as well as extraction.
            var startTime = DateTime.UtcNow;

            perfLogger.StepStart(nameof(DetectSchemaAsync));

            // Indications replayed from history keep their stored data, so the PDF lookup is
            // skipped and PdfInfo is left as it was.
            if (!request.IndicateElement.IsFromHistory)
            {
                var pdfInfo = await _indicatedDataService.GetPdfInfoAsync(request.IndicateElement, token);

                // Stored on the element so that the KeyValue and UniversalExtractor branches of
                // DetectSchemaAsync can pass it on.
                request.IndicateElement.PdfInfo = pdfInfo;
            }

            var schema = await DetectSchemaAsync(request, token);
            perfLogger.StepEnd(nameof(DetectSchemaAsync));

            // Checked after detection so that a cancelled run neither saves the schema nor sends
            // telemetry.
            token.ThrowIfCancellationRequested();

            string detection = null;
            if (schema != null)
            {
                // The indication data, node and image are copied onto the schema before saving, so
                // the persisted record carries them.
                schema.IndicateElementData = request.IndicateElement;
                schema.DetectionStartTime = startTime;
                schema.DetectionEndTime = DateTime.UtcNow;
                schema.Node = request.IndicateElement.Node;
                schema.ImageBase64 = request.IndicateElement.ImageBase64;
                schema.ImageArea = request.IndicateElement.ImageArea;

                perfLogger.StepStart(nameof(_persistenceService.SaveSchemaAsync));

                // The returned value is later passed to LaunchProcess; it stays null whenever no
                // schema was produced, which disables auto-open.
                detection = await _persistenceService.SaveSchemaAsync(schema);

                perfLogger.StepEnd(nameof(_persistenceService.SaveSchemaAsync));

                // The telemetry call is not awaited, so sending the event does not hold up the
                // rest of the pipeline.
                _telemetryService.SendDetectionEvent(request.IsSource, schema).DoNotAwait();

                // Destination schemas are trimmed only after saving, so the saved copy keeps every
                // element while the returned context gets the filtered one.
                if (!request.IsSource)
                {
                    schema = ProcessDestinationSchema(schema);
                }
            }

            token.ThrowIfCancellationRequested();

            // Built even when schema is null, so validation and the caller always receive the
            // indicated element.
            var context = SchemaContext.From(request.IndicateElement, schema);

            perfLogger.StepStart("ValidateSchemaAsync");
            // Validation runs before the empty check, so null or empty schemas are still validated
            // for source or destination use.
            await _schemaValidationService.ValidateAsync(context, request.IsSource);
            perfLogger.StepEnd("ValidateSchemaAsync");

            token.ThrowIfCancellationRequested();

            // Empty or missing schemas return here, skipping auto-open.
            if (schema == null || schema.IsEmpty)
            {
                return context;
            }

            // Auto-open needs both the setting and a saved detection; a null detection means
            // nothing was saved.
            if (_config.Settings.AutoOpenDetection && detection != null)
            {
                _processService.LaunchProcess(detection);
            }

            return context;
        }

        /// <summary>
        /// Builds the query list from the destination schema, then delegates to the overload that
        /// takes queries. Returns null for a missing or non-lazy schema, or when cancellation was
        /// already requested.
        /// </summary>
        public async Task<ISchemaContext> LoadLazySchemaAsync(
            LoadLazySchemaFromSchemaRequest request,
            CancellationToken token)
        {
            var lazySchema = request.LazySchema;
            if (lazySchema == null || !lazySchema.IsLazy || token.IsCancellationRequested) return null;

            // The lazy schema is checked above first, because GetQueriesAsync reads its Technology
            // without a null check.
            var queries = await GetQueriesAsync(request, token);

            var queriesRequest = new LoadLazySchemaFromQueriesRequest
                { LazySchema = lazySchema, Queries = queries };
            return await LoadLazySchemaAsync(queriesRequest, token);
        }

        /// <summary>
        /// The lazy schema's own extractor answers the queries; the loaded schema keeps the
        /// indicated element of the lazy one. Technologies that load nothing lazily give null.
        /// </summary>
        public async Task<ISchemaContext> LoadLazySchemaAsync(
            LoadLazySchemaFromQueriesRequest request,
            CancellationToken token)
        {
            var lazySchema = request.LazySchema;
            // Repeated here because this overload is public and can be called directly, not only
            // from the schema-based overload.
            if (lazySchema == null || !lazySchema.IsLazy || token.IsCancellationRequested) return null;

            // Only GPT and QuestionAnswer can load lazily; every other technology maps to null and
            // the method returns null.
            var schema = lazySchema.Technology switch
            {
                DetectionType.GPT => await _gptService.GetSchemaAsync(request, token),
                DetectionType.QuestionAnswer => await _questionAnswerService.GetSchemaAsync(request, token),
                _ => null
            };
            if (schema == null) return null;

            // ??= keeps indicate data the extractor already set and only fills it in when missing.
            schema.IndicateElementData ??= lazySchema.IndicateElementData;
            return SchemaContext.From(lazySchema.IndicateElementData, schema);
        }

        /// <summary>
        /// Only GoogleSheet has a prerequisite, an authenticated sign-in; every other detection
        /// type succeeds at once without any call.
        /// </summary>
        public async Task<PrerequisitesResponse> EnsureDetectionPrerequisitesAsync(IIndicatedData indicatedData, DetectionType detectionType, CancellationToken token)
        {
            if (detectionType == DetectionType.GoogleSheet)
            {
                var isSignedIn = await _googleSheetsService.AuthenticateAsync(indicatedData, token);

                if (!isSignedIn)
                {
                    // The failure carries the localized sign-in failure message for the caller to
                    // show.
                    return PrerequisitesResponse.Fail(UiPath_UIAutomationNext.SignInFailed);
                }
            }

            return PrerequisitesResponse.Success;
        }


        /// <summary>
        /// Picks the extractor for one request. A schema already attached to the indication wins
        /// over everything, then history, then the detection type.
        /// </summary>
        private async Task<Schema> DetectSchemaAsync(IDetectSchemaRequest request, CancellationToken token)
        {
            if (request.IndicateElement?.ExtractedSchema != null)
            {
                return request.IndicateElement?.ExtractedSchema;
            }

            var element = request.IndicateElement;

            // History indications go to the history extractor whatever detection type was
            // requested.
            if (element.IsFromHistory)
            {
	            return await _historyExtractorService.GetSchemaAsync(new HistoryExtractorSchemaRequest
	            {
		            IndicateData = element
	            }, token);
            }

            switch (request.DetectionTypeData.DetectionType)
            {
                case DetectionType.ComputerVision:
                    // && binds tighter than ||, so the DOM path is taken for any PDF file, or for
                    // a browser element whose URL fails the IsImageFile check. For example, a
                    // browser page showing an image URL goes to the CV extractor below.
                    if (element.FilePath.IsPdfFile() || element.BrowserType != NBrowserType.None && !element.Url.IsImageFile())
                    {
                        // Source requests also extract CV tables; destination requests enable
                        // session history instead.
                        var domSchema = await _domExtractorService.GetSchemaAsync(new ExtractDOMRequest
                        {
                            IndicateData = element,
                            ExtractCVTables = request.IsSource,
                            EnableSessionHistory = !request.IsSource
                        }, token);
                        // A PDF that yields no DOM schema falls through to the universal extractor
                        // with the same request; a browser page with no DOM schema returns null.
                        if (domSchema == null && element.FilePath.IsPdfFile())
                            goto case DetectionType.UniversalExtractor;
                        return domSchema;
                    }
                    // Driver collection is split by role: sources collect input boxes and
                    // text-based targets, destinations collect drop-downs.
                    return await _cvExtractorService.GetSchemaAsync(new ComputerVisionRequest
                    {
	                    IndicateElement = element,
                        CollectInputBoxWithDriver = request.IsSource,
                        CollectDropDownWithDriver = !request.IsSource,
                        EnableTextBasedTargets = request.IsSource
                    }, token);
                case DetectionType.Pdf:
                    return await _pdfExtractorService.GetSchemaAsync(new PdfExtractSchemaRequest
                    {
	                    FilePath = element.FilePath,
                        RootNode = element.Node
                    }, token);
                // Passes the page range and the PdfInfo that RunDetectionAsync gathered, along
                // with the image and its size.
                case DetectionType.KeyValue:
                    return await _amazonTextractService.GetSchemaAsync(new AmazonTextractRequest
                    {
	                    Node = element.Node,
                        BrowserType = element.BrowserType,
                        FilePath = element.FilePath,
                        FilePageRange = element.FilePageRange,
                        PdfInfo = element.PdfInfo,
                        ImageBase64 = element.ImageBase64,
                        ImageSize = element.ImageSize
                    }, token);
                case DetectionType.GPT:
                    return await _gptService.GetSchemaAsync(new GPTExtractSchemaRequest { Data = element }, token);
                case DetectionType.QuestionAnswer:
                    // A fresh IndicatedData carries only these six fields, so Url, Application,
                    // Text and PdfInfo are not passed to this extractor.
                    return await _questionAnswerService.GetSchemaAsync(new QuestionAnswerRequest
                    {
                        IndicatedData = new IndicatedData
                        {
                            Node = element.Node,
                            BrowserType = element.BrowserType,
                            FilePath = element.FilePath,
                            ImageBase64 = element.ImageBase64,
                            ImageSize = element.ImageSize,
                            FilePageRange = element.FilePageRange
                        }
                    }, token);
                case DetectionType.UniversalExtractor:
                    // Unlike QuestionAnswer, this request also passes Application, Text and
                    // PdfInfo, plus the current project id from the project service.
                    return await _universalExtractorService.GetSchemaAsync(new UniversalExtractorRequest
                    {
                        IndicatedData = new IndicatedData
                        {
                            Application = element.Application,
                            Node = element.Node,
                            BrowserType = element.BrowserType,
                            FilePath = element.FilePath,
                            ImageBase64 = element.ImageBase64,
                            ImageSize = element.ImageSize,
                            FilePageRange = element.FilePageRange,
                            Text = element.Text
                        },
                        PdfInfo = element.PdfInfo,
                        Type = request.DetectionTypeData.UniversalExtractorType,
                        DUProjectId = _duProjectService.GetProject()
                    }, token);
                // Example trace: a PDF whose PDF extraction is empty and which is not a text box
                // gets null here, so control moves to ComputerVision, then to the DOM extractor,
                // and on a null DOM schema to UniversalExtractor.
                case DetectionType.Auto:
                    var schema = await GetAutoSchemaAsync(request, token);
                    if (schema != null) return schema;
                    if (!token.IsCancellationRequested)
                        goto case DetectionType.ComputerVision;
                    // A cancelled Auto run stops here instead of trying computer vision.
                    return null;
                case DetectionType.GoogleSheet:
                    return await _googleSheetsService.GetSchemaAsync(new GoogleSheetsRequest
                    {
                        Operation = request.IsSource ? Operation.Get : Operation.Set,
                        Node = element.Node,
                        Url = element.Url,
                        SelectedRange = element.GoogleSheetsRange
                    }, token);
                case DetectionType.Excel:
                    // Order matters: CSV file path, then Excel file path, then inline CSV content,
                    // and only then the live Excel node with its range address.
                    if (element.FilePath.IsCsvFile())
                    {
                        return _excelExtractorService.GetSchemaFromCsvFilePath(element.FilePath, element.ExcelRangeAddress);
                    }
                    else if (element.FilePath.IsExcelFile())
                    {
                        return await _excelExtractorService.GetSchemaFromFilePathAsync(
                            element.FilePath,
                            element.ExcelRangeAddress,
                            token);
                    }
                    else if (!string.IsNullOrWhiteSpace(element.CsvBase64))
                    {
                        return _excelExtractorService.GetSchemaFromCsvBase64(element.CsvBase64, element.ExcelRangeAddress);
                    }

                    return await _excelExtractorService.GetSchemaAsync(new ExcelExtractSchemaRequest
                    {
                        Node = element.Node,
                        RangeAddress = element.ExcelRangeAddress,
                        Operation = request.IsSource ? Operation.Get : Operation.Set
                    }, token);
                case DetectionType.Word:
                    return await _wordExtractorService.GetSchemaAsync(new WordExtractSchemaRequest { Node = element.Node }, token);
                case DetectionType.PowerPoint:
                    return await _powerPointExtractorService.GetSchemaAsync(new PowerPointExtractSchemaRequest { Node = element.Node }, token);
                // Any type not listed above goes to document understanding, which receives the
                // whole DetectionTypeData instead of just the enum.
                default:
                    return await _documentUnderstandingService.GetSchemaAsync(new DocumentUnderstandingRequest
                    {
                        IndicatedData = new IndicatedData
                        {
                            Node = element.Node,
                            BrowserType = element.BrowserType,
                            ImageBase64 = element.ImageBase64,
                            ImageSize = element.ImageSize,
                            FilePath = element.FilePath,
                            FilePageRange = element.FilePageRange
                        },
                        Type = request.DetectionTypeData
                    }, token);
            }
        }

        /// <summary>
        /// Cheap checks for Auto mode: first PDF extraction, then a single-input schema for text
        /// boxes. Null tells the caller to fall back to computer vision.
        /// </summary>
        private async Task<Schema> GetAutoSchemaAsync(IDetectSchemaRequest request, CancellationToken token)
        {
            var indicate = request.IndicateElement;

            if (indicate.FilePath.IsPdfFile())
            {
                var pdfSchema = await _pdfExtractorService.GetSchemaAsync(new PdfExtractSchemaRequest
                {
                    FilePath = indicate.FilePath,
                    RootNode = indicate.Node
                }, token);

                // A null or empty PDF result is discarded, so control moves on to the text box
                // check.
                if (!pdfSchema.IsNullOrEmpty()) return pdfSchema;
            }

            if (indicate.IsTextBox)
            {
                return GetSingleInputSchema(request.IndicateElement.Node);
            }

            return null;
        }

        /// <summary>
        /// Collects the distinct queries that a lazy schema's extractor must answer for the
        /// destination schema.
        /// </summary>
        private async Task<string[]> GetQueriesAsync(LoadLazySchemaFromSchemaRequest request, CancellationToken token)
        {
            var lazySchema = request.LazySchema;
            var destSchema = request.DestinationSchema;

            // For technologies that allow cached queries, distinct queries come from GetElements.
            // A persisted user match replaces them entirely, but only when it has at least one
            // query.
            if (lazySchema.Technology.CanUseCachedQueries())
            {
                var queries = destSchema.GetElements().Select(e => e.GetQuery()).Distinct().ToArray();

                var persistenceResult =
                    await _persistenceService.GetPersistenceUserMatchingQueryAsync(lazySchema, destSchema, token);

                if (persistenceResult != null && persistenceResult.Queries.Any())
                {
                    queries = persistenceResult.Queries;
                }

                return queries;
            }
            else
            {
                // Other technologies only use the destination's PlainElements, without consulting
                // persistence.
                return destSchema.PlainElements.Select(e => e.GetQuery()).Distinct().ToArray();
            }
        }

        /// <summary>
        /// Schema for a lone text box: no schema elements, null for the third argument, and a
        /// single raw UI node marked as the target.
        /// </summary>
        private static Schema GetSingleInputSchema(IUiNodeX node)
        {
            return new Schema(
                DetectionType.SingleInput,
                Array.Empty<SchemaElement>(),
                null,
                new IRawElement[]
                {
                    new RawUiNodeElement()
                        { Node = node, ElementType = UIElementType.Target }
                });
        }

        /// <summary>
        /// Returns a clone of the schema that keeps only the elements which have a UI node. If the technology
        /// does not require UI nodes, the schema will be returned unchanged.
        /// </summary>
        private static Schema ProcessDestinationSchema(Schema schema)
        {
            if (schema == null)
            {
                return null;
            }

            if (!schema.Technology.RequiresUiNode())
            {
                return schema;
            }

            // An element is kept only if it wraps a raw UI node element whose Node is not null.
            var plainElements = schema.PlainElements.Where(element
                    => element.TryGetRawUiNodeElement(out var uiNodeElement) && uiNodeElement.Node != null)
                .ToArray();
            // Clones only when something was dropped; e.g. 5 plain elements with 2 lacking a node
            // give a clone holding 3, while 5 of 5 return the same instance.
            return plainElements.Length != schema.PlainElements.Length ? schema.Clone(plainElements, null) : schema;
        }

        /// <summary>
        /// Formats the indication for the log line in RunDetectionAsync; it handles null, though
        /// that caller has already rejected a null element.
        /// </summary>
        private static string GetIndicateDataAsString(IndicateElementData data)
        {
            if (data == null) return "IndicateElementData = NULL";

            return
                $"App={data.Application}, BrowserType={data.BrowserType}, IsTextBox={data.IsTextBox}, FilePath={data.FilePath}, FilePageRange={data.FilePageRange}";
        }
    }
}
