/*
 * Base class for the semantic telemetry services. Each public method builds a TelemetryEvent
 * tagged with AppName, fills in key/value pairs and hands it to SendAsync. SendAsync serializes
 * the event to JSON and posts it to a relative endpoint, "telemetry" or "exception". Subclasses
 * decide through CanSendTelemetry whether anything is posted at all, and through CanCollectPII
 * whether transformation values and errors are included. Posting failures are traced and
 * swallowed, so sending never throws to callers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services;

internal abstract class SemanticTelemetryServiceBase : ISemanticTelemetryService
{
    protected readonly string AppName;
    protected readonly ITaggedLogger Logger;
    private readonly IHttpClient _httpClient;

    protected SemanticTelemetryServiceBase(string appName, IHttpClient httpClient, ITaggedLoggerFactory loggerFactory)
    {
        AppName = appName;
        _httpClient = httpClient;
        // The logger is named after the concrete subclass, because GetType() returns the runtime
        // type.
        loggerFactory.TryCreate(GetType().Name, out Logger);
    }

    protected abstract bool CanCollectPII();

    protected abstract bool CanSendTelemetry();

    public async Task SendExceptionAsync(Exception ex)
    {
        // Cancellations, including subclasses such as TaskCanceledException, and empty-schema
        // errors are neither logged nor sent.
        switch (ex)
        {
            case OperationCanceledException _:
            case EmptySchemaException _:
                return;
        }

        Logger.Exception(ex);

        var telemetryException = ex.ToTelemetryException();
        // The application name is a fixed string here rather than AppName.
        telemetryException.ApplicationName = "Clipboard AI";

        await SendAsync(telemetryException, "exception");
    }

    public async Task SendExecutionCacheAsync(string application, ExecutionCacheEntry entry, bool isUpdate)
    {
        // Gives the event name ExecutionCache.Updated or ExecutionCache.Added.
        var operation = isUpdate ? "Updated" : "Added";
        var telemetryEvent = new TelemetryEvent(AppName)
        {
            Name = $"ExecutionCache.{operation}"
        };

        telemetryEvent.Add("Application", application);
        telemetryEvent.Add("EntryKey", entry.Key);
        telemetryEvent.Add("EntryType", entry.Type.ToString());
        telemetryEvent.Add("EntryTrace", string.Join(", ", entry.Trace));

        await SendAsync(telemetryEvent, "telemetry");
    }

    public async Task SendTransformationsAsync(IEnumerable<TransformationTelemetryEntry> transformations)
    {
        // Read once, so every entry in the batch follows the same PII decision. ToArray runs the
        // projection immediately.
        var canCollectPII = CanCollectPII();
        var telemetryEvent = new TelemetryEvent(AppName)
        {
            Name = "Transformation.Performed"
        };

        // Source and Command are always sent. Destination and Error are null unless PII may be
        // collected, and a whitespace-only error is also sent as null.
        telemetryEvent.Add("Results", transformations
            .Select(t => new
            {
                Source = t.Key,
                Destination = canCollectPII ? t.Value : null,
                t.Command,
                Error = canCollectPII && !string.IsNullOrWhiteSpace(t.Error) ? t.Error : null
            })
            .ToArray()
            .ToJson(Formatting.None, false, true));

        await SendAsync(telemetryEvent, "telemetry");
    }

    public async Task SendAppScreenshotAsync(AppScreenshotDefinition definition, bool isMatched)
    {
        var telemetryEvent = new TelemetryEvent(AppName)
        {
            Name = "ApplicationScreenshot.Definition"
        };

        telemetryEvent.Add("App", definition.App);
        telemetryEvent.Add("AppDefinition", definition.Name);
        telemetryEvent.Add("Success", isMatched ? "Yes" : "No");

        await SendAsync(telemetryEvent, "telemetry");
    }

    public async Task SendPdfViewerAsync(string processName, string action)
    {
        var telemetryEvent = new TelemetryEvent(AppName)
        {
            Name = "PdfViewer.Indicate"
        };

        telemetryEvent.Add("ProcessName", processName);
        telemetryEvent.Add("Action", action);

        await SendAsync(telemetryEvent, "telemetry");
    }

    public Task SendTelemetryAsync<T>(T data, string? eventName = null, bool ignoreNullValues = false)
    {
        var telemetryEvent = new TelemetryEvent(AppName)
        {
            Name = eventName ?? typeof(T).Name.RemoveSuffix("Event")
        };

        // Reads every public instance property of T by reflection, so the event's keys follow the
        // property names.
        foreach (var prop in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty))
        {
            var value = prop.GetValue(data);

            if (value == null && ignoreNullValues)
            {
                continue;
            }

            // Non-string reference values, arrays included, are embedded as JSON strings. Strings
            // and value types are added as they are. Nulls are added unless ignoreNullValues is
            // set.
            if (value != null && prop.PropertyType.IsClass && prop.PropertyType != typeof(string))
            {
                value = value.ToJson(Formatting.None, true, false);
            }

            telemetryEvent.Add(prop.Name, value);
        }

        return SendAsync(telemetryEvent, "telemetry");
    }

    public virtual Task SendSchemaAsync(Schema schema, bool isSource)
    {
        var telemetryEvent = CreateSchemaTelemetryEvent(schema, isSource);

        return SendAsync(telemetryEvent, "telemetry");
    }

    public Task SendMappingsPredictedEventAsync(Schema sourceSchema, Schema destinationSchema, double predictionTime)
    {
        var telemetryEvent = new TelemetryEvent(AppName)
        {
            Name = "Mappings.Predicted"
        };

        telemetryEvent.Add("SourceDetectionType", sourceSchema.DetectionTypeData.DetectionType);
        telemetryEvent.Add("SourceLength", sourceSchema.GetElements().Count());
        telemetryEvent.Add("DestinationDetectionType", destinationSchema.DetectionTypeData.DetectionType);
        telemetryEvent.Add("DestinationLength", destinationSchema.GetElements().Count());
        telemetryEvent.Add("PredictionTime", predictionTime);

        return SendAsync(telemetryEvent, "telemetry");
    }

    /// <summary>
    /// Only reorders the arguments for SendSchemaAsync.
    /// </summary>
    public virtual Task SendDetectionEvent(bool isSource, Schema schema) => SendSchemaAsync(schema, isSource);

    public virtual Task SendSchemaMatchingEvent(Schema sourceSchema, Schema destinationSchema, DateTime startTime, DateTime? endTime)
    {
        // A missing end time reports a duration of 0. Otherwise the difference is in milliseconds,
        // for example 1.25 s apart gives 1250.
        var duration = endTime == null
            ? 0
            : (endTime.Value - startTime).TotalMilliseconds;

        return SendMappingsPredictedEventAsync(sourceSchema, destinationSchema, duration);
    }

    protected TelemetryEvent CreateSchemaTelemetryEvent(Schema schema, bool isSource)
    {
        var telemetryEvent = new TelemetryEvent(AppName)
        {
            Name = "Schema.Events"
        };

        // Example: a source schema with no elements gives "SchemaSource_Empty", and a destination
        // schema with elements gives "SchemaDestination".
        telemetryEvent.Add("EventType", $"Schema{(isSource ? "Source" : "Destination")}{(schema.GetElements().IsNullOrEmpty() ? "_Empty" : "")}");

        AddSchema(telemetryEvent, schema);

        return telemetryEvent;
    }

    protected virtual async Task SendAsync<T>(T toSend, string endpoint = "telemetry")
    {
        // Checked on every send, so the subclass can switch telemetry on or off at runtime.
        if (!CanSendTelemetry())
        {
            return;
        }

        try
        {
            // Serialization sits inside the try as well, so a serialization error is traced just
            // like a failed post.
            var telemetryStr = toSend.ToJson(Formatting.None, true, false);

            // Uses CancellationToken.None, so a post already started cannot be cancelled by the
            // caller.
            await _httpClient.PostJsonAsync(telemetryStr, endpoint, CancellationToken.None);
        }
        catch (Exception ex)
        {
            ex.Trace();
        }
    }

    protected static void AddSchema(TelemetryEvent telemetryEvent, Schema schema, string? prefix = null, bool skipAutoType = false)
    {
        // The prefix lets several schemas share one event under distinct keys.
        prefix ??= "";

        // DetectionType is left out only when skipAutoType is set and the technology is Auto.
        if (!skipAutoType || schema.Technology != DetectionType.Auto)
        {
            telemetryEvent.Add(prefix + "DetectionType", schema.Technology);
        }

        telemetryEvent.Add(prefix + "DetectionTime", schema.DetectionTime);
        telemetryEvent.Add(prefix + "IsFromHistory", schema.IndicateElementData.IsFromHistory);

        // GetElements may return null, in which case Length is 0 and no Elements key is added.
        var elements = schema.GetElements()?.ToArray();
        telemetryEvent.Add(prefix + "Length", elements?.Length ?? 0);

        if (elements != null)
        {
            telemetryEvent.Add(prefix + "Elements", ToValue(elements));
        }
    }

    private static string ToValue(IReadOnlyCollection<ISchemaElement> elements)
    {
        // Only the element identifiers are sent, serialized as a single JSON array string.
        return elements
            .Select(e => e.GetIdentifier())
            .ToArray()
            .ToJson(Formatting.None, false, true);
    }
}
