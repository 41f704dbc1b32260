using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Helpers;

/// <summary>
/// Instances come from IGoogleSheetsDetectorFactory.GetDetector for a range and an operation;
/// DetectTableAsync takes an operation again.
/// </summary>
internal interface IGoogleSheetsTableDetector
{
    global::UiPath.Semantic.Activities.Services.GoogleSheets.Models.CellRange Selection { get; }
    global::System.Threading.Tasks.Task<global::UiPath.Semantic.Activities.Services.GoogleSheets.Models.DetectedTableInfo> DetectTableAsync(global::UiPath.Semantic.Activities.Enums.Operation operation, global::System.Threading.CancellationToken token);
}
