using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Services.GoogleSheets.Helpers;
using UiPath.Semantic.Activities.Services.GoogleSheets.Models;
using UiPath.Semantic.Activities.Services.GoogleSheets.Services;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Detectors;

internal interface IGoogleSheetsDetectorFactory
{
    /// <summary>
    /// Returns a detector paired with a flag. GoogleSheetsService builds a new factory for every
    /// read, bound to that read's API service.
    /// </summary>
    Task<Tuple<IGoogleSheetsTableDetector, bool>> GetDetector(CellRange range, Operation operation, CancellationToken token);
}
