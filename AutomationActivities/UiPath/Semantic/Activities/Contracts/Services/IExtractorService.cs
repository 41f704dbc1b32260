using System.Threading;
using System.Threading.Tasks;

using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Contracts.Services;

/// <summary>
/// DOM Extractor
/// </summary>
public interface IExtractorService
{
    /// <summary>
    /// Takes a live node instead of a selector string. Both overloads take ExtractOptions and
    /// return a DOM.
    /// </summary>
    Task<DOM> ExtractDOMAsync(IUiNodeX node, ExtractOptions options, CancellationToken token);
    /// <summary>
    /// Extract The DOM for a specific ui element
    /// </summary>
    /// <param name="selector">The ui element</param>
    /// <returns>DOM</returns>
    Task<DOM> ExtractDOMAsync(string selector, ExtractOptions options, CancellationToken token);
}
