using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Runs the advanced selector search, bounded by a timeout token, and checks whether a node is
/// visible.
/// </summary>
internal interface ISearchService
{
    Task<IAdvancedSearchResponse> GetAdvancedSelectorMatchesAsync(AdvancedSelectorSearchRequest request, TimeoutToken token);

    bool IsVisible(IUiNodeX node);
}
