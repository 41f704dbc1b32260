/*
 * Combines the lazy and plain GPT schema extractors and adds a synchronous schema build from text.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IGPTService : ILazyExtractor<GPTExtractSchemaRequest>, IExtractor<GPTExtractSchemaRequest>
{
    Schema GetSchema(string text);
}
