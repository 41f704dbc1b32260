/*
 * Turns four kinds of input (a UI node, a file path, plain text or base64 content) into a detected
 * schema, and forwards paste and open requests for such schemas to the runtime UI automation
 * client. Each public ExtractAsync overload validates its own input, picks a range type, and hands
 * a deferred selector to ExtractInternalAsync. ExtractInternalAsync runs the selection, range
 * parsing, classification, prerequisite check, detection and optional lazy-schema loading inside
 * one operation scope. It reports every outcome as a status code and message instead of throwing.
 * The only exception that escapes is ArgumentNullException for a null request.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.API.Enums;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Extensions;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.Semantic.Activities.Contracts.Services
{
    /// <summary>
    /// Each operation turns expected failures into status codes; apart from the explicit
    /// null-argument checks, callers get a response object rather than an exception.
    /// </summary>
    internal class CopyPasteService : ICopyPasteService
    {
        /// <summary>
        /// Dependencies are supplied once through the constructor and only read afterwards.
        /// </summary>
        private readonly IOperationContextService _contextService;
        private readonly IIndicateElementDataService _elementDataService;
        private readonly IClassifierService _classifierService;
        private readonly ISchemaDetectionService _schemaDetectionService;
        private readonly IRuntimeUIAutomationClientService _runtimeUIAutomationClientService;

        public Task<ExtractResponse> ExtractAsync(ExtractFromNodeRequest extractRequest, CancellationToken token)
        {
            // A null request throws synchronously because this method is not async, so the
            // exception reaches the caller before any task exists.
            if (extractRequest == null)
            {
                throw new ArgumentNullException(nameof(extractRequest), string.Format(Resources.ExceptionRequiredArgument, nameof(extractRequest)));
            }

            var node = extractRequest.Node;
            if (node == null)
            {
                // A missing node is an input error reported as a completed task rather than an
                // exception.
                return Task.FromResult(new ExtractResponse
                {
                    Status = ExtractOperationStatusCode.InvalidInput,
                    StatusMessage = string.Format(Resources.ExceptionRequiredArgument, nameof(extractRequest.Node))
                });
            }

            // The selector is passed as a lambda so that it runs inside the operation scope and
            // try block of ExtractInternalAsync, where its exceptions become status codes.
            return ExtractInternalAsync(extractRequest, () => SelectFromNodeAsync(node, token), Enums.RangeType.Page, token);
        }

        public Task<ExtractResponse> ExtractAsync(ExtractFromFilePathRequest extractRequest, CancellationToken token)
        {
            if (extractRequest == null)
            {
                throw new ArgumentNullException(nameof(extractRequest), string.Format(Resources.ExceptionRequiredArgument, nameof(extractRequest)));
            }

            var filePath = extractRequest.FilePath;
            if (filePath.IsNullOrWhiteSpace())
            {
                return Task.FromResult(new ExtractResponse
                {
                    Status = ExtractOperationStatusCode.InvalidInput,
                    StatusMessage = string.Format(Resources.ExceptionRequiredArgument, nameof(extractRequest.FilePath))
                });
            }

            // Table-based files get Excel ranges such as sheet addresses; every other file type
            // uses page ranges.
            var rangeType = extractRequest.FilePath.IsTableBasedFile() ? Enums.RangeType.Excel : Enums.RangeType.Page;
            return ExtractInternalAsync(extractRequest, () => SelectFromFilePathAsync(filePath, token), rangeType, token);
        }

        public Task<ExtractResponse> ExtractAsync(ExtractFromTextRequest extractRequest, CancellationToken token)
        {
            if (extractRequest == null)
            {
                throw new ArgumentNullException(nameof(extractRequest), string.Format(Resources.ExceptionRequiredArgument, nameof(extractRequest)));
            }

            var text = extractRequest.Text;
            if (text.IsNullOrWhiteSpace())
            {
                return Task.FromResult(new ExtractResponse
                {
                    Status = ExtractOperationStatusCode.InvalidInput,
                    StatusMessage = string.Format(Resources.ExceptionRequiredArgument, nameof(extractRequest.Text))
                });
            }

            // Text input has no pages or sheets, but Page is still chosen, so a non-blank Range is
            // parsed as a page range against the text's page count.
            return ExtractInternalAsync(extractRequest, () => SelectFromTextAsync(text, token), Enums.RangeType.Page, token);
        }

        public Task<ExtractResponse> ExtractAsync(ExtractFromBase64 extractRequest, CancellationToken token)
        {
            if (extractRequest == null)
            {
                throw new ArgumentNullException(nameof(extractRequest), string.Format(Resources.ExceptionRequiredArgument, nameof(extractRequest)));
            }

            var base64 = extractRequest.Base64;
            if (base64.IsNullOrWhiteSpace())
            {
                return Task.FromResult(new ExtractResponse
                {
                    Status = ExtractOperationStatusCode.InvalidInput,
                    StatusMessage = string.Format(Resources.ExceptionRequiredArgument, nameof(extractRequest.Base64))
                });
            }

            // Only Excel and Csv content uses sheet-address ranges; every other file type is
            // treated as paged.
            var rangeType = extractRequest.FileType is FileType.Excel or FileType.Csv ? Enums.RangeType.Excel : Enums.RangeType.Page;
            return ExtractInternalAsync(extractRequest, () => SelectFromBase64Async(base64, extractRequest.FileType, token), rangeType, token);
        }

        private async Task<ExtractResponse> ExtractInternalAsync(
            ExtractRequest extractRequest,
            Func<Task<(IndicateElementData? indicateElementData, ExtractOperationStatusCode status, string statusMessage)>> getIndicateElementDataFuncAsync,
            Enums.RangeType rangeType,
            CancellationToken token)
        {
            // The scope is disposed when the method returns, so everything awaited below runs
            // under the same operation context.
            using var operationScope = _contextService.CreateScope();
            // The consumer is set on the scope's context before any service call, so every call
            // made inside the scope reads this value.
            operationScope.Context.Consumer = "Jarvis";

            try
            {
                // Selectors catch only NotSupportedException and report it as NotSupported; any
                // other exception they raise is caught by the handlers at the end of this method.
                var (indicateElementData, status, statusMessage) = await getIndicateElementDataFuncAsync();
                // A selector failure is passed through unchanged with its own status and message.
                if (status != ExtractOperationStatusCode.Succeeded)
                {
                    return new ExtractResponse
                    {
                        Status = status,
                        StatusMessage = statusMessage
                    };
                }

                token.ThrowIfCancellationRequested();
                // A selector can report success and still return no data; that case counts as a
                // generic failure.
                if (indicateElementData is null)
                {
                    return new ExtractResponse
                    {
                        Status = ExtractOperationStatusCode.Failed,
                        StatusMessage = Resources.UnableToPerformOperation
                    };
                }

                // A blank Range means the whole source is used and skips the range parsing
                // entirely.
                if (!string.IsNullOrWhiteSpace(extractRequest.Range))
                {
                    if (rangeType is Enums.RangeType.Excel)
                    {
                        if (!SheetRangeAddress.TryParse(extractRequest.Range, out var excelRangeAddress))
                        {
                            return new ExtractResponse
                            {
                                Status = ExtractOperationStatusCode.InvalidRange,
                                StatusMessage = Resources.InvalidExcelRange
                            };
                        }

                        // The parsed address is stored on the element data, which later goes into
                        // the detection request and so limits it to that area.
                        indicateElementData.ExcelRangeAddress = excelRangeAddress;
                    }
                    else
                    {
                        if (!FilePageRange.TryParse(extractRequest.Range, out var filePageRange))
                        {
                            return new ExtractResponse
                            {
                                Status = ExtractOperationStatusCode.InvalidRange,
                                StatusMessage = Resources.RangeValidationMessage
                            };
                        }

                        // Pages are checked zero-based: with FilePageMaxCount 5, a range with
                        // StartPage 0 and EndPage 4 is accepted, while EndPage 5, StartPage -1 or
                        // StartPage 3 with EndPage 2 is rejected.
                        if (filePageRange.StartPage > filePageRange.EndPage || filePageRange.StartPage < 0 || filePageRange.EndPage > indicateElementData.FilePageMaxCount - 1)
                        {
                            return new ExtractResponse
                            {
                                Status = ExtractOperationStatusCode.InvalidRange,
                                StatusMessage = string.Format(Resources.InvalidPageRange, indicateElementData.FilePageMaxCount)
                            };
                        }

                        indicateElementData.FilePageRange = filePageRange;
                    }
                }

                // The initial extractor choice depends only on whether text was already obtained:
                // no text means OCR, existing text means the file extractor.
                var classifierSourceType = new ClassifierSourceType
                {
                    DetectionType = indicateElementData.InferredDetectionType,
                    UniversalExtractorType = indicateElementData.Text.IsNullOrWhiteSpace()
                        ? Enums.UniversalExtractorType.Ocr
                        : Enums.UniversalExtractorType.File
                };

                // For unstructured documents the classifier's result replaces the whole source
                // type, including the extractor choice made above.
                if (classifierSourceType.DetectionType is Enums.DetectionType.UnstructuredDoc)
                {
                    classifierSourceType = await _classifierService.GetCvBasedSourceTypeAsync(indicateElementData, token);
                }

                token.ThrowIfCancellationRequested();
                // Prerequisites are checked for the detection type that was finally chosen, so
                // they must be checked after classification.
                var prerequisitesResponse = await _schemaDetectionService.EnsureDetectionPrerequisitesAsync(indicateElementData, classifierSourceType.DetectionType, token);
                if (!prerequisitesResponse.IsSuccess)
                {
                    return new ExtractResponse
                    {
                        Status = ExtractOperationStatusCode.PrerequisitesNotMet,
                        StatusMessage = prerequisitesResponse.Message
                    };
                }

                token.ThrowIfCancellationRequested();
                // IsSource marks this detection as producing the copy source rather than a paste
                // target.
                var request = new Activities.Models.DetectSchemaRequest
                {
                    IndicateElement = indicateElementData,
                    DetectionTypeData = new Activities.Models.DetectionTypeData(classifierSourceType.DetectionType, classifierSourceType.UniversalExtractorType),
                    IsSource = true
                };

                var schemaContext = await _schemaDetectionService.RunDetectionAsync(request, token);
                token.ThrowIfCancellationRequested();
                // This first response is returned as is when detection failed, when the schema is
                // fully loaded, or when the caller asked for no extraction.
                var response = GetExtractResponseFromSchemaContextAsync(schemaContext);
                if (response.Status is not ExtractOperationStatusCode.Succeeded ||
                    schemaContext.Schema.IsLazy is not true ||
                    extractRequest.ExtractionMode is ExtractionMode.None)
                {
                    return response;
                }

                // Queries mode needs at least one query; the check runs only after detection and
                // only when the schema is lazy.
                if (extractRequest.ExtractionMode is ExtractionMode.Queries && extractRequest.Queries.IsNullOrEmpty())
                {
                    return new ExtractResponse { Status = ExtractOperationStatusCode.InvalidInput, StatusMessage = string.Format(Resources.ExceptionRequiredArgument, nameof(extractRequest.Queries)) };
                }

                var loadSchemaRequest = new Activities.Models.LoadLazySchemaRequests.LoadLazySchemaFromQueriesRequest
                {
                    LazySchema = schemaContext.Schema,
                    Queries = extractRequest.ExtractionMode is ExtractionMode.All ? Array.Empty<string>() : extractRequest.Queries
                };
                // The loaded context replaces the lazy one, so the final response is built from
                // the loaded schema.
                schemaContext = await _schemaDetectionService.LoadLazySchemaAsync(loadSchemaRequest, token);

                token.ThrowIfCancellationRequested();
                response = GetExtractResponseFromSchemaContextAsync(schemaContext);
                return response;
            }
            catch (OperationCanceledException)
            {
                return new ExtractResponse
                {
                    Status = ExtractOperationStatusCode.Canceled,
                    StatusMessage = Resources.OperationCanceled
                };
            }
            catch (Exception ex)
            {
                return new ExtractResponse
                {
                    Status = ExtractOperationStatusCode.Failed,
                    StatusMessage = ex.Message
                };
            }
        }

        /// <summary>
        /// Node selection has no failure status of its own; any exception it raises is handled by
        /// the caller's catch blocks.
        /// </summary>
        private async Task<(IndicateElementData? indicateElementData, ExtractOperationStatusCode status, string statusMessage)> SelectFromNodeAsync(IUiNodeX node, CancellationToken token)
        {
            // The same node is passed twice, once in each of the first two parameter positions,
            // with a Copy operation and no single-input type.
            var indicateElementData = await _elementDataService.SelectFromNodeAsync(node, node, Enums.SingleInputType.None, false, Enums.Operation.Copy, token);
            return (indicateElementData, ExtractOperationStatusCode.Succeeded, null);
        }

        /// <summary>
        /// An unsupported file type is turned into a NotSupported status with the exception
        /// message; other exceptions propagate.
        /// </summary>
        private async Task<(IndicateElementData? indicateElementData, ExtractOperationStatusCode status, string statusMessage)> SelectFromFilePathAsync(string filePath, CancellationToken token)
        {
            try
            {
                var indicateElementData = await _elementDataService.SelectFromFilePathAsync(filePath, token);
                return (indicateElementData, ExtractOperationStatusCode.Succeeded, null);
            }
            catch (NotSupportedException ex)
            {
                return (null, ExtractOperationStatusCode.NotSupported, ex.Message);
            }
        }

        /// <summary>
        /// The tuple is built synchronously and handed back as an already completed task.
        /// </summary>
        private Task<(IndicateElementData? indicateElementData, ExtractOperationStatusCode status, string statusMessage)> SelectFromTextAsync(string text, CancellationToken token)
        {
            var indicateElementData = _elementDataService.SelectFromTextAsync(text, token);
            return Task.FromResult((indicateElementData, ExtractOperationStatusCode.Succeeded, (string?)null));
        }

        /// <summary>
        /// Works like SelectFromFilePathAsync, with the file type passed along so the service can
        /// interpret the decoded content.
        /// </summary>
        private async Task<(IndicateElementData? indicateElementData, ExtractOperationStatusCode status, string statusMessage)> SelectFromBase64Async(string base64, FileType fileType, CancellationToken token)
        {
            try
            {
                var indicateElementData = await _elementDataService.SelectFromBase64Async(base64, fileType, token);
                return (indicateElementData, ExtractOperationStatusCode.Succeeded, null);
            }
            catch (NotSupportedException ex)
            {
                return (null, ExtractOperationStatusCode.NotSupported, ex.Message);
            }
        }

        /// <summary>
        /// Checks the three outcomes in order: no context means detection failed, a stored
        /// exception means extraction failed, otherwise the schema is wrapped for the caller.
        /// </summary>
        private ExtractResponse GetExtractResponseFromSchemaContextAsync(ISchemaContext schemaContext)
        {
            if (schemaContext == null)
            {
                return new ExtractResponse
                {
                    Status = ExtractOperationStatusCode.SchemaDetectionFailed,
                    StatusMessage = Resources.DetectionFailed
                };
            }
            else if (schemaContext.Exception is not null)
            {
                return new ExtractResponse
                {
                    Status = ExtractOperationStatusCode.ExtractionFailed,
                    StatusMessage = schemaContext.Exception.Message
                };
            }

            // A successful response carries an empty message rather than null.
            return new ExtractResponse
            {
                Status = ExtractOperationStatusCode.Succeeded,
                StatusMessage = string.Empty,
                SchemaData = new SchemaData(schemaContext.Schema)
            };
        }

        public CopyPasteService(
            IOperationContextService contextService,
            IIndicateElementDataService elementDataService,
            IClassifierService classifierService,
            ISchemaDetectionService schemaDetectionService,
            IRuntimeUIAutomationClientService runtimeUIAutomationClientService)
        {
            _contextService = contextService;
            _elementDataService = elementDataService;
            _classifierService = classifierService;
            _schemaDetectionService = schemaDetectionService;
            _runtimeUIAutomationClientService = runtimeUIAutomationClientService;
        }

        /// <summary>
        /// Returns null when the request is valid, otherwise the first problem found; only a null
        /// request itself throws.
        /// </summary>
        private (PasteOperationStatusCode Status, string StatusMessage)? GetPasteSchemaRequestValidationError(PasteSchemaRequest pasteRequest)
        {
            if (pasteRequest == null)
            {
                throw new ArgumentNullException(nameof(pasteRequest), string.Format(Resources.ExceptionRequiredArgument, nameof(pasteRequest)));
            }

            if (pasteRequest.Node is null)
            {
                return (PasteOperationStatusCode.InvalidInput, string.Format(Resources.ExceptionRequiredArgument, nameof(pasteRequest.Node)));
            }

            // Row index 0 is valid; only negative values are rejected.
            if (pasteRequest.RowIndex < 0)
            {
                return (PasteOperationStatusCode.InvalidRange, string.Format(Resources.ExceptionRequiredArgument, nameof(pasteRequest.RowIndex)));
            }

            if (pasteRequest.Source is null)
            {
                return (PasteOperationStatusCode.InvalidSource, string.Format(Resources.ExceptionRequiredArgument, nameof(pasteRequest.Source)));
            }

            // Source types not listed here pass validation without further checks.
            switch (pasteRequest.Source)
            {
                case SchemaData schemaData:
                    if (schemaData.RawSchema is null)
                    {
                        return (PasteOperationStatusCode.InvalidSource, string.Format(Resources.ExceptionRequiredArgument, nameof(schemaData.RawSchema)));
                    }
                    // An empty schema is accepted only while it is lazy, because its content can
                    // still be loaded later.
                    if (schemaData.RawSchema is { IsEmpty: true, IsLazy: false })
                    {
                        return (PasteOperationStatusCode.InvalidSource, schemaData.RawSchema.GetUnableToLoadMessage());
                    }
                    break;

                case FileSchemaData fileSchemaData:
                    if (fileSchemaData.FilePath.IsNullOrWhiteSpace())
                    {
                        return (PasteOperationStatusCode.InvalidSource, string.Format(Resources.ExceptionRequiredArgument, nameof(fileSchemaData.FilePath)));
                    }
                    break;

                case Base64SchemaData base64SchemaData:
                    if (base64SchemaData.Base64.IsNullOrWhiteSpace())
                    {
                        return (PasteOperationStatusCode.InvalidSource, string.Format(Resources.ExceptionRequiredArgument, nameof(base64SchemaData.Base64)));
                    }
                    break;

                case TextSchemaData textSchemaData:
                    if (textSchemaData.Text.IsNullOrWhiteSpace())
                    {
                        return (PasteOperationStatusCode.InvalidSource, string.Format(Resources.ExceptionRequiredArgument, nameof(textSchemaData.Text)));
                    }
                    break;
            }

            return null;
        }

        /// <summary>
        /// Because this method is async, the ArgumentNullException from validation for a null
        /// request surfaces through the returned task rather than synchronously.
        /// </summary>
        public async Task<PasteSchemaResponse> PasteToAsync(PasteSchemaRequest request, CancellationToken token)
        {
            var validationError = GetPasteSchemaRequestValidationError(request);
            if (validationError is not null)
            {
                return new PasteSchemaResponse
                {
                    Status = validationError.Value.Status,
                    StatusMessage = validationError.Value.StatusMessage
                };
            }

            // Validation failures never reach the runtime client; only requests that pass all
            // checks are sent.
            var response = await _runtimeUIAutomationClientService.PasteAsync(request, token);
            // The runtime's status, message and operation data are copied unchanged; each mapping
            // key/value pair becomes one SchemaElementMappingData entry.
            return new PasteSchemaResponse
            {
                Status = response.StatusCode,
                StatusMessage = response.StatusMessage,
                Metadata = new PasteSchemaMetadata
                {
                    OperationId = response.OperationId,
                    IsFullSchemaExecuted = response.IsFullSchemaExecuted,
                    Mappings = response.Mappings.Select(mapping => new SchemaElementMappingData(mapping.Key, mapping.Value)).ToArray()
                }
            };
        }

        /// <summary>
        /// Unlike the extract overloads, a null request throws here without a formatted resource
        /// message.
        /// </summary>
        public Task<OpenResponse> OpenRibbonAsync(OpenRequest request, CancellationToken token)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // A null RawSchema counts as empty and not lazy, so it is rejected together with
            // empty, fully loaded schemas; sources that are not SchemaData skip this check.
            if (request.Source is SchemaData schemaData && (schemaData.RawSchema?.IsEmpty ?? true) && schemaData.RawSchema?.IsLazy != true)
            {
                return Task.FromResult(new OpenResponse { StatusCode = OpenOperationStatusCode.InvalidSource, StatusMessage = schemaData.RawSchema.GetUnableToLoadMessage() });
            }

            // Valid requests are forwarded, and the client's task is returned directly without
            // being awaited here.
            return _runtimeUIAutomationClientService.OpenClipboardAIAsync(request, token);
        }
    }
}
