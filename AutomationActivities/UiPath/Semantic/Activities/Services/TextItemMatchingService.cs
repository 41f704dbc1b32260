/*
 * Resolves a request's value to one of its options, first by a local non-semantic lookup and only
 * then, if that finds nothing and semantic matching is enabled, by the value matching service.
 */
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services;

internal class TextItemMatchingService : ITextItemMatchingService
{
    private readonly IValueMatchingService _valueMatchingService;
    private readonly ITaggedLogger _logger;

    public TextItemMatchingService(IValueMatchingService valueMatchingService, ITaggedLoggerFactory loggerFactory)
    {
        _valueMatchingService = valueMatchingService;
        _logger = loggerFactory.Create<TextItemMatchingService>();
    }

    /// <summary>
    /// Method for getting semantic match of the value using value matching service
    /// </summary>
    public async Task<string> GetSemanticMatchAsync(ValueMatchingRequest request, CancellationToken token)
    {
        var nonSemanticMatch = request.Options.GetMatchingItem(request.Value);
        _logger.Debug?.Write($"non-semantic match: {nonSemanticMatch}");
        // A local match always wins without a remote call; with no local match and semantic
        // matching off, the result is null.
        if (nonSemanticMatch != null || !request.IsSemanticValueMatchingEnabled)
            return nonSemanticMatch;
        
        var semanticMatch = await _valueMatchingService.GetAsync(request, token);
        // Whatever the value matching service returns, including null, is passed back unchanged.
        _logger.Debug?.Write($"semantic match: {semanticMatch}");
        return semanticMatch;
    }
}
