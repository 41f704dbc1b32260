/*
 * Lists the distinct raw identifiers of a document's schema elements, for schemas whose classifier
 * detection type is a universal extractor. When the schema's technology is not a universal
 * extractor, or full extraction is requested, detection is run again on the indicated element to
 * get a fresh source schema. The schema is then loaded lazily with an empty query list, and the
 * identifiers of its elements are collected. Null stands for every unsuccessful outcome:
 * cancellation before starting, an unsupported detection type, failed detection, or any exception.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Models.LoadLazySchemaRequests;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services
{
    internal class DocumentIdentifierProvider : IDocumentIdentifierProvider
    {
        private readonly ISchemaDetectionService _schemaDetectionService;

        public DocumentIdentifierProvider(ISchemaDetectionService schemaDetectionService)
        {
            _schemaDetectionService = schemaDetectionService;
        }

        public async Task<string[]> GetDocumentIdentifiersAsync(DocumentIdentifiersRequest request, CancellationToken token)
        {
            var schema = request.Schema;

            // The token is checked only here; later it is just passed down, and whatever those
            // calls throw is caught and turned into null.
            if (token.IsCancellationRequested)
                return null;


            if (!schema.IndicateElementData.ClassifierSourceType.DetectionType.IsUniversalExtractor())
                return null;

            try
            {
                if (!schema.Technology.IsUniversalExtractor() || request.IsFullExtractionRequired)
                {
                    var detectSchemarequest = new DetectSchemaRequest
                    {
                        DetectionTypeData = schema.IndicateElementData.ClassifierSourceType,
                        IndicateElement = schema.IndicateElementData,
                        IsSource = true
                    };

                    var detectionResult = await _schemaDetectionService.RunDetectionAsync(detectSchemarequest, token);
                    // A detection result carrying an exception is treated like no result.
                    if (detectionResult == null || detectionResult.Exception is not null)
                        return null;

                    schema = detectionResult.Schema;
                }

                var lazyRequest = new LoadLazySchemaFromQueriesRequest
                {
                    LazySchema = schema,
                    Queries = Array.Empty<string>()
                };

                var lazyResult = await _schemaDetectionService.LoadLazySchemaAsync(lazyRequest, token);

                // Distinct keeps the first occurrence of each identifier, in element order.
                return lazyResult?.Schema?.GetElements().Select(e => e.GetRawIdentifier()).Distinct().ToArray();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
