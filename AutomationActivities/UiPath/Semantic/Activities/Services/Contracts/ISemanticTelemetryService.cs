using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface ISemanticTelemetryService
{
    Task SendExceptionAsync(Exception ex);
    Task SendExecutionCacheAsync(string application, ExecutionCacheEntry entry, bool isUpdate);
    Task SendTransformationsAsync(IEnumerable<TransformationTelemetryEntry> transformations);
    Task SendAppScreenshotAsync(AppScreenshotDefinition definition, bool isMatched);
    Task SendPdfViewerAsync(string processName, string action);
    /// <summary>
    /// Generic entry point for any payload; eventName defaults to null and ignoreNullValues to
    /// false.
    /// </summary>
    Task SendTelemetryAsync<T>(T data, string? eventName = null, bool ignoreNullValues = false);
    Task SendSchemaAsync(Schema schema, bool isSource);
    Task SendMappingsPredictedEventAsync(Schema sourceSchema, Schema destinationSchema, double predictionTime);
    /// <summary>
    /// These two event methods return Task like the rest but lack the Async suffix. endTime is
    /// nullable, so a matching with no end time can be sent.
    /// </summary>
    Task SendDetectionEvent(bool isSource, Schema schema);
    Task SendSchemaMatchingEvent(Schema sourceSchema, Schema destinationSchema, DateTime startTime, DateTime? endTime);
}
