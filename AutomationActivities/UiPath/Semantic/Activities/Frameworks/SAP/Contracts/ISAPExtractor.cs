/*
 * Contract for SAP extraction over a DOMCache. It holds a settable SapConfiguration, updates web
 * element data using match data and extractor options, and extracts tables, with isSource marking
 * the source side.
 */
using UiPath.Semantic.Activities.Frameworks.SAP.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Contracts;

internal interface ISAPExtractor
{
    SapConfiguration Configuration { get; set; }
    Task UpdateElementsAsync(DOMCache cache, WebElementData[] elements, SapMatchData matchData, DOMExtractorOptions options, CancellationToken token);
    Task ExtractTablesAsync(DOMCache cache, WebElementData[] elKvpValue, bool isSource, SapMatchData matchData, CancellationToken token);
}
