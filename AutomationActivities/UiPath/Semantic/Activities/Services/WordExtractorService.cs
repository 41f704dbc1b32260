/*
 * Supplies the schema step of BaseExtractor by passing the request's Node and the token to the
 * word service and returning the schema it gives for that selection.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services;

internal class WordExtractorService : BaseExtractor<WordExtractSchemaRequest>, IWordExtractorService
{
    private readonly IWordService _wordService;


    public WordExtractorService(IWordService wordService)
    {
        _wordService = wordService;
    }

    protected override async Task<Schema> GetSchemaInternalAsync(WordExtractSchemaRequest request, CancellationToken token) =>
        await _wordService.GetSchemaBySelectionAsync(request.Node, token);
}
