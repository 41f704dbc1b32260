/*
 * Produces a schema matching between a source and a target schema by trying several sources in a
 * fixed order. It first looks for a matching the user saved, then a matching inferred from the
 * schema kinds, then a direct key-based matching, and finally the server, which receives the
 * user's earlier corrections. When the user edits a predicted matching, the difference between the
 * two is saved so that later server requests can include it. Value transformations stored on
 * source elements are run through the transformation service, and the transformed elements replace
 * the originals in the matching's mappings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services
{
    internal class SchemaMatchingService : ISchemaMatchingService
    {
        private readonly IPersistenceService _persistenceService;

        private readonly IValueTransformationService _valueTransformationService;

        private readonly IServerSchemaMatchingClient _serverSchemaMatchingClient;

        private readonly ITaggedLogger _logger;

        public SchemaMatchingService(IPersistenceService persistenceService, IValueTransformationService valueTransformationService, ITaggedLoggerFactory loggerFactory, IServerSchemaMatchingClient serverSchemaMatchingClient)
        {
            _persistenceService = persistenceService;
            _valueTransformationService = valueTransformationService;
            _serverSchemaMatchingClient = serverSchemaMatchingClient;
            // The logger is stored only through TryCreate, and every log call below goes through
            // the null-conditional Info.
            loggerFactory.TryCreate("SchemaMatchingService", out _logger);
        }

        public Task SaveUserQueryMatchingAsync(SchemaMatching userMatching, CancellationToken token)
        {
            return _persistenceService.SaveUserQueryMatchingAsync(userMatching, token);
        }

        /// <summary>
        /// The steps run in order: saved user matching, then inferred, then direct key-based, then
        /// server. Origin is set only on the cached and server paths. Inferred and direct matchings
        /// are returned without transformations applied.
        /// </summary>
        public async Task<SchemaMatching> GetSchemaMatchingAsync(Schema source, Schema target, bool applyTransformations, CancellationToken token)
        {
            _logger.Info?.Write($"GetSchemaMatchingAsync ::: START");
            var userMatching = await _persistenceService.GetUserSchemaMatchingAsync(source, target, token);
            if (userMatching != null)
            {
                _logger.Info?.Write($"GetSchemaMatchingAsync ::: found in cache - OK");
                if (applyTransformations)
                {
                    await ApplyTransformationsAsync(userMatching, token);
                    _logger.Info?.Write($"GetSchemaMatchingAsync ::: applied transformations from server");
                }
                userMatching.Origin = SchemaMatchingOrigin.Cached;
                return userMatching;
            }

            if (TryInferSchemaMatching(source, target, out var inferredMatching))
            {
                _logger.Info?.Write($"GetSchemaMatchingAsync ::: inferred matching detected - OK");
                return inferredMatching;
            }

            var directMatching = SchemaMatching.TryCreateDirectMatchingKeyBased(source, target);
            if (directMatching != null)
            {
                _logger.Info?.Write($"GetSchemaMatchingAsync ::: direct matching detected - OK");
                return directMatching;
            }

            var userMappings = await _persistenceService.GetUserMappingsAsync(source, target);
            _logger.Info?.Write($"GetSchemaMatchingAsync ::: loaded user mappings");
            // The server result is saved before the transformation step below runs.
            var result = await GetSchemaMatchingFromServerAsync(source, target, userMappings, token);
            await _persistenceService.SaveServerSchemaMatchingAsync(result, token);
            _logger.Info?.Write($"GetSchemaMatchingAsync ::: got response from server");

            if (applyTransformations)
            {
                // Transformations are first filled in from disk, so ApplyTransformationsAsync has
                // Transformation values to act on.
                await _persistenceService.FillTransformationsBySimilarityAsync(result, token);
                _logger.Info?.Write($"GetSchemaMatchingAsync ::: loaded transformations from disk");

                await ApplyTransformationsAsync(result, token);
                _logger.Info?.Write($"GetSchemaMatchingAsync ::: applied transformations from server");
            }

            _logger.Info?.Write($"GetSchemaMatchingAsync ::: END");
            result.Origin = SchemaMatchingOrigin.Server;
            return result;
        }

        /// <summary>
        /// Uses the same lookup order as GetSchemaMatchingAsync but never calls the server, and
        /// returns null when no cached, inferred or direct matching exists. A cached matching here
        /// always gets its transformations applied.
        /// </summary>
        public async Task<SchemaMatching> GetSchemaMatchingQueryAsync(Schema source, Schema target,CancellationToken token)
        {
            _logger.Info?.Write($"GetSchemaMatchingQueryAsync ::: START");
            var userMatching = await _persistenceService.GetUserMatchingQueryAsync(source, target, token);
            if (userMatching != null)
            {
                _logger.Info?.Write($"GetSchemaMatchingQueryAsync ::: found in cache - OK");
                await ApplyTransformationsAsync(userMatching, token);
                userMatching.Origin = SchemaMatchingOrigin.Cached;
                return userMatching;
            }

            if (TryInferSchemaMatching(source, target, out var inferredMatching))
            {
                _logger.Info?.Write($"GetSchemaMatchingQueryAsync ::: inferred matching detected - OK");
                return inferredMatching;
            }

            var directMatching = SchemaMatching.TryCreateDirectMatchingKeyBased(source, target);
            if (directMatching != null)
            {
                _logger.Info?.Write($"GetSchemaMatchingQueryAsync ::: direct matching detected - OK");
                return directMatching;
            }
            _logger.Info?.Write($"GetSchemaMatchingQueryAsync ::: END");
            return null;
        }

        /// <summary>
        /// Compares the two matchings source by source, using the persistence identifier of each
        /// source element, and records every source whose target changed as a (Source, old Target,
        /// NewTarget) entry. For example, if predicted maps Name to FullName and the user maps Name
        /// to Customer, the entry is Name, FullName, Customer.
        /// </summary>
        public async Task SaveUserSchemaMatchingAsync(SchemaMatching predictedMatching, SchemaMatching userMatching, CancellationToken token)
        {
            var userMappings = new HashSet<SourceTargetUserMapping>();
            var isUniversalExtractor = predictedMatching.SourceSchema.Technology.IsUniversalExtractor();

            // This pass finds predicted sources that the user retargeted or dropped. A dropped
            // source leaves NewTarget null.
            foreach (var predicted in predictedMatching.Mappings)
            {
                var user = userMatching.Mappings.FirstOrDefault(u => u.SourceElement?.GetPersistenceIdentifier(isUniversalExtractor) == predicted.SourceElement?.GetPersistenceIdentifier(isUniversalExtractor));
                if (predicted.TargetIdentifier != user?.TargetIdentifier)
                {
                    userMappings.Add(new SourceTargetUserMapping
                    {
                        Source = predicted.SourceElement?.GetPersistenceIdentifier(isUniversalExtractor),
                        Target = predicted.TargetIdentifier,
                        NewTarget = user?.TargetIdentifier
                    });
                }
            }

            // This pass finds user sources that were not predicted, or whose target differs. A
            // source with no prediction gets a null Target.
            foreach (var user in userMatching.Mappings)
            {
                var predicted = predictedMatching.Mappings.FirstOrDefault(u => u.SourceElement?.GetPersistenceIdentifier(isUniversalExtractor) == user.SourceElement?.GetPersistenceIdentifier(isUniversalExtractor));
                if (predicted?.TargetIdentifier != user.TargetIdentifier)
                {
                    userMappings.Add(new SourceTargetUserMapping
                    {
                        Source = user.SourceElement?.GetPersistenceIdentifier(isUniversalExtractor),
                        Target = predicted?.TargetIdentifier,
                        NewTarget = user.TargetIdentifier
                    });
                }
            }

            // The user matching is always saved, while the differences are saved only when at
            // least one exists.
            await _persistenceService.SaveUserSchemaMatchingAsync(userMatching, token);
            if (userMappings.Count == 0)
            {
                return;
            }
            await _persistenceService.SaveUserMappingsAsync(userMappings);
        }

        private async Task<SchemaMatching> GetSchemaMatchingFromServerAsync(Schema source, Schema target, IEnumerable<SourceTargetUserMapping> userMappings, CancellationToken token)
        {
            // Null user mappings are treated as empty so the Where below can run.
            userMappings ??= Enumerable.Empty<SourceTargetUserMapping>();
            var perfLogger = _logger.GetPerformanceLogger(nameof(GetSchemaMatchingFromServerAsync));
            perfLogger.StepStart("CALL SERVER");

            var request = new ServerSchemaMatchingRequest
            {
                Source = source,
                Target = target,
                UserMappings = userMappings.Where(u => u.NewTarget != null),
            };
            var result = await _serverSchemaMatchingClient.Get(request, token);

            perfLogger.StepEnd("CALL SERVER");
            return result;
        }

        /// <summary>
        /// Gathers each mapping whose source element has a non-empty Transformation and sends all
        /// of them in one call. Each mapping's source element is then replaced when the returned
        /// dictionary holds a transformed version of it. When nothing needs transforming, the
        /// service is not called and the mappings stay unchanged.
        /// </summary>
        public async Task ApplyTransformationsAsync(SchemaMatching schema, CancellationToken token)
        {
            var transformedQueries = schema.Mappings
                .Where(f => !string.IsNullOrEmpty(f.SourceElement?.Transformation))
                .Select(f => new SchemaElementTransformation(f.SourceElement, f.SourceElement.Transformation))
                .ToArray();
            if (!transformedQueries.Any())
            {
                return;
            }

            var sourceTransformedElements = await _valueTransformationService.TransformElementsAsync(transformedQueries, token);
            foreach (var mapping in schema.Mappings.Where(m => m.SourceElement != null))
            {
                if (sourceTransformedElements.TryGetValue(mapping.SourceElement, out var transformedElement))
                {
                    mapping.SourceElement = transformedElement;
                }
            }
        }

        /// <summary>
        /// Returns true only when a matching can be built without the server, and that matching is
        /// always an empty one created by CreateEmptyMatching. A null schema or an unstructured
        /// source never yields a matching.
        /// </summary>
        public bool TryInferSchemaMatching(Schema sourceSchema, Schema destinationSchema, out SchemaMatching matching)
        {
            matching = null;
            if (sourceSchema == null || destinationSchema == null)
            {
                return false;
            }

            if (sourceSchema.IsUnstructured())
            {
                return false;
            }

            // An empty Excel or Google Sheet destination with a non-empty source gets an empty
            // matching, so no key matching is attempted. An empty source falls through to the
            // unstructured-destination check.
            if (destinationSchema.Technology == DetectionType.Excel 
                && destinationSchema.IsEmpty 
                && !sourceSchema.IsEmptySchema(isSource: true))
            {
                matching = SchemaMatching.CreateEmptyMatching(sourceSchema, destinationSchema);
            }
            else if (destinationSchema.Technology == DetectionType.GoogleSheet
                     && destinationSchema.IsEmpty 
                     && !sourceSchema.IsEmptySchema(isSource: true))
            {
                matching = SchemaMatching.CreateEmptyMatching(sourceSchema, destinationSchema);
            }
            else if (destinationSchema.IsUnstructured())
            {
                matching = SchemaMatching.CreateEmptyMatching(sourceSchema, destinationSchema);
            }

            return matching != null;
        }
    }
}
