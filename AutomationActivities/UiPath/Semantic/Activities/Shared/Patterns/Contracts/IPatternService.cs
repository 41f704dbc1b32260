/*
 * Contract for applying patterns asynchronously to a cached DOM with options; the root element
 * defaults to null, so callers may leave it out.
 */
using System.Threading.Tasks;

using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Js;

namespace UiPath.Semantic.Activities.Shared.Patterns.Contracts
{
    internal interface IPatternService
    {
        Task ApplyAsync(DOMCache domCache, ApplyPatternsOptions options, WebElementData rootElement = null);
    }
}
