using UiPath.Semantic.Activities.Models.Contracts;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Models.LoadLazySchemaRequests;
using UiPath.UIAutomationCore;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface ISchemaDetectionService
{
    Task<ISchemaContext> RunDetectionAsync(IDetectSchemaRequest request, CancellationToken token);
    /// <summary>
    /// Two overloads load a lazy schema, one from a schema and one from queries.
    /// </summary>
    Task<ISchemaContext> LoadLazySchemaAsync( LoadLazySchemaFromSchemaRequest request, CancellationToken token);
    Task<ISchemaContext> LoadLazySchemaAsync(LoadLazySchemaFromQueriesRequest request, CancellationToken token);
    /// <summary>
    /// Prerequisites are checked for one indicated data and detection type, and the result is
    /// reported in a response.
    /// </summary>
    Task<PrerequisitesResponse> EnsureDetectionPrerequisitesAsync(IIndicatedData indicatedData, DetectionType detectionType, CancellationToken token);
}
