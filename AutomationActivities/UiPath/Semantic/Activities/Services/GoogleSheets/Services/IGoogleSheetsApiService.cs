using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Sheets.v4.Data;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.GoogleSheets.Helpers;
using UiPath.Semantic.Activities.Services.GoogleSheets.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Services;

/// <summary>
/// Contract for reading and updating one spreadsheet. It extends IDisposable, so the code that
/// creates an implementation also disposes it.
/// </summary>
internal interface IGoogleSheetsApiService : IDisposable
{
    string SpreadSheetId { get; }
    /// <summary>
    /// SheetName can be changed after creation, while SpreadSheetId and SheetId are read-only.
    /// </summary>
    string? SheetName { get; set; }
    int SheetId { get; }
    CellRange ResolveRange(string toResolveRange);
    Task<Sheet?> GetDataAsync(IEnumerable<CellRange>? ranges, bool includeGridData, CancellationToken token);
    Task UpdateSheetAsync(BatchUpdateSpreadsheetRequest request, CancellationToken token);
    Task UpdateDataAsync(BatchUpdateValuesRequest request, CancellationToken token);
    Task<bool> Initialize(CancellationToken token);
}
