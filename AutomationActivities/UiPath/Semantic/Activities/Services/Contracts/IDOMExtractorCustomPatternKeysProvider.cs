/*
 * Declares deriving a sequence of ServerConfigurationPatternsKey values from a DOMCache.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDOMExtractorCustomPatternKeysProvider
{
    IEnumerable<ServerConfigurationPatternsKey> GetPatternKeys(DOMCache cache);
}
