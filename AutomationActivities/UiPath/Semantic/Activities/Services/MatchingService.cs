using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Matches a source schema to a target one: by the mappings given, each from a source element to
/// a target element named by identifier, or by the schema matching service, whose failures are
/// reported and handed back in the result.
/// </summary>
internal class MatchingService : IMatchingService
{
    private readonly ISchemaMatchingService _schemaMatchingService;
    private readonly IExceptionService _exceptionService;
    private readonly ISemanticTelemetryService _telemetryService;

    public MatchingService(
        ISchemaMatchingService schemaMatchingService,
        IExceptionService exceptionService,
        ISemanticTelemetryService telemetryService,
        IValueTransformationService valueTransformationService,
        IConfigService configService)
    {
        _schemaMatchingService = schemaMatchingService;
        _exceptionService = exceptionService;
        _telemetryService = telemetryService;
    }

    public SchemaMatching MatchSchemas(Schema sourceSchema, Schema targetSchema, SchemaElementMapping[] mappings)
    {
        // Elements are listed once per call. Identifiers compare without regard to case, and when
        // identifiers repeat, the first element wins.
        var sources = sourceSchema.GetElements().ToArray();
        var targets = targetSchema.GetElements().ToArray();
        // A null mappings array gives no mappings. Disabled mappings are dropped without error, as
        // are mappings whose source or target identifier matches no element.
        return new SchemaMatching
        {
            SourceSchema = sourceSchema,
            TargetSchema = targetSchema,
            Mappings = (mappings ?? Array.Empty<SchemaElementMapping>())
                .Where(m => !m.IsDisabled)
                .Select(m => new SchemaMatchingElement
                {
                    SourceElement = sources.FirstOrDefault(e => string.Equals(e.GetIdentifier(), m.Source, StringComparison.OrdinalIgnoreCase)),
                    TargetElement = targets.FirstOrDefault(e => string.Equals(e.GetIdentifier(), m.Target, StringComparison.OrdinalIgnoreCase))
                })
                .Where(m => m.SourceElement is not null && m.TargetElement is not null)
                .ToArray()
        };
    }

    public async Task<SchemaMatchingResult> MatchSchemasAsync(MatchSchemaRequest request, CancellationToken token)
    {
        // A matching already in the request is returned as it is, and the schema matching service
        // is not called.
        if (request.SchemaMatching is { } given)
        {
            return new SchemaMatchingResult { SchemaMatching = given };
        }

        try
        {
            var matching = await _schemaMatchingService.GetSchemaMatchingAsync(request.SourceSchema, request.DestinationSchema, true, token);
            return new SchemaMatchingResult { SchemaMatching = matching };
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Cancellation still propagates. Other failures are reported and handed back in
            // Exception, with SchemaMatching left unset, so callers must check which one they got.
            _telemetryService.SendException(ex);
            _exceptionService.ProcessException(ex, false);
            return new SchemaMatchingResult { Exception = ex };
        }
    }
}
