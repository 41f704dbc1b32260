/*
 * Declares per-framework DOM extractors that update elements and extract tables on a DOMCache and
 * inherit field validation, plus a service that selects one by DOMFrameworkType or by
 * ServerConfigurationPatternsKey.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDOMExtractorFramework : IDOMElementValidation
{
    Task UpdateElementsAsync(DOMCache cache, DOMExtractorOptions options, CancellationToken token);

    Task ExtractTablesAsync(DOMCache cache, bool isSource, CancellationToken token);
}

internal interface IDOMExtractorFrameworkService
{
    IDOMExtractorFramework GetExtractorService(DOMFrameworkType frameworkType);

    IDOMExtractorFramework GetExtractorService(ServerConfigurationPatternsKey patternsKey);
}
