/*
 * Declares building IndicateElementData from several sources: a file path, a UI node with its app
 * node and options or a SelectFromNodeRequest, plain text, or Base64 content of a given FileType.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.API.Enums;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IIndicateElementDataService
{
    Task<IndicateElementData> SelectFromFilePathAsync(
        string filePath,
        CancellationToken token);

    Task<IndicateElementData> SelectFromNodeAsync(
        IUiNodeX node, 
        IUiNodeX appNode,
        Enums.SingleInputType singleInputType,
        bool isRegionSelect,
        Enums.Operation operation,
        CancellationToken token);

    Task<IndicateElementData> SelectFromNodeAsync(SelectFromNodeRequest request, CancellationToken token);
    /// <summary>
    /// Returns IndicateElementData directly rather than a Task, so callers do not await it.
    /// </summary>
    IndicateElementData SelectFromTextAsync(string text, CancellationToken token);
    Task<IndicateElementData> SelectFromBase64Async(string base64, FileType fileType, CancellationToken token);
}
