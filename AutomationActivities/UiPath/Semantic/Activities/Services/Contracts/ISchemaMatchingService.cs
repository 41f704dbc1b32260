using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface ISchemaMatchingService
{
    Task SaveUserQueryMatchingAsync(SchemaMatching userMatching, CancellationToken token);
    /// <summary>
    /// applyTransformations chooses whether transformations are applied to the matching returned.
    /// </summary>
    Task<SchemaMatching> GetSchemaMatchingAsync(Schema source, Schema target, bool applyTransformations, CancellationToken token);
    Task<SchemaMatching> GetSchemaMatchingQueryAsync(Schema source, Schema target,CancellationToken token);
    /// <summary>
    /// Takes both the predicted and the user matching.
    /// </summary>
    Task SaveUserSchemaMatchingAsync(SchemaMatching predictedMatching, SchemaMatching userMatching, CancellationToken token);
    Task ApplyTransformationsAsync(SchemaMatching schema, CancellationToken token);
    /// <summary>
    /// Synchronous try pattern; the matching is set through the out parameter.
    /// </summary>
    bool TryInferSchemaMatching(Schema sourceSchema, Schema destinationSchema, out SchemaMatching matching);
}
