using System.Threading;
using System.Threading.Tasks;

using UiPath.Semantic.Activities.Contracts.Models;

namespace UiPath.Semantic.Activities.Contracts.Services;

/// <summary>
/// Service provides extract api
/// </summary>
public interface ICopyPasteService
{
    /// <summary>
    /// Extracts the schema from ui element
    /// </summary>
    /// <param name="extractRequest">request with ui element and operation type</param>
    /// <returns>Node and observations</returns>
    Task<ExtractResponse> ExtractAsync(ExtractFromNodeRequest extractRequest, CancellationToken token);
    /// <summary>
    /// These overloads differ only in request type. The compile-time type of the argument decides
    /// which one is called, so passing a base-typed variable may not pick the intended overload.
    /// Each overload takes its own cancellation token and returns an ExtractResponse.
    /// </summary>
    Task<ExtractResponse> ExtractAsync(ExtractFromFilePathRequest extractRequest, CancellationToken token);
    Task<ExtractResponse> ExtractAsync(ExtractFromTextRequest extractRequest, CancellationToken token);
    Task<ExtractResponse> ExtractAsync(ExtractFromBase64 extractRequest, CancellationToken token);
    /// <summary>
    /// Pastes data
    /// </summary>
    /// <param name="request">Contains the data to be pasted and the UI element</param>
    /// <returns>Change observation</returns>
    Task<PasteSchemaResponse> PasteToAsync(PasteSchemaRequest request, CancellationToken token);
    /// <summary>
    /// Opens the ribbon enabling the user to paste data on an input
    /// </summary>
    /// <param name="request">Request</param>
    /// <returns>Chosen schema</returns>
    Task<OpenResponse> OpenRibbonAsync(OpenRequest request, CancellationToken token);
}
